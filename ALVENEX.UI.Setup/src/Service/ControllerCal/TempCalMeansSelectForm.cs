/*
 * Offers a choice between manual and automatic temperature calibration and runs the chosen path as
 * a chain of modal dialogs. The constructor stores the calibration item, role and save flag,
 * styles both list items, and routes their painting through a custom off-screen renderer. It then
 * hides or repositions the items by role, data type and whether electricity is enabled. Tapping an
 * item asks for setpoints, asks for confirmation, and opens a semi-automatic or a full correction
 * form. The restore button asks the controller to revert its calibration and clears the locally
 * stored calibration state.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;
using SelreFen.Formulae.Temperature;
using ALVENEX.Module.Electric;
using SelreFen.Conversion;
using ALVENEX.UI.Components;
using ALVENEX.Module.Power;
using ALVENEX.Core;
using ALVENEX.Communication;
using ALVENEX.Core.ControllerCalibration;
using SelreFen.Formulae;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    public partial class TempCalMeansSelectForm : ucForm
    {
        /// <summary>
        /// Records which list item was tapped, so GotoPVCalibration can pick the correction form.
        /// </summary>
        private enum CalMeansType
        {
            Auto,
            Manual
        }

        /// <summary>
        /// Replaced by the constructor argument before InitializeCalMeans reads it.
        /// </summary>
        private ALVENEX.Core.ControllerCalibration.DataType calItem = ALVENEX.Core.ControllerCalibration.DataType.SelfCalibration;

        /// <summary>
        /// Decides which list items are offered, the restore type code and prompt, and whether
        /// restore deletes stored data.
        /// </summary>
        private SelreFen.Application.Core.CalibrationRole _role = SelreFen.Application.Core.CalibrationRole.User;

        private bool tempCalEnable = true;

        /// <summary>
        /// Passed unchanged to whichever correction form is opened.
        /// </summary>
        private bool isSave = false;
        /// <summary>
        /// Initializes a new instance of the <see cref="TempCalMeansSelectForm"/> class.
        /// </summary>
        public TempCalMeansSelectForm(ALVENEX.Core.ControllerCalibration.DataType calItemType, SelreFen.Application.Core.CalibrationRole role, bool _isSave)
        {
            // Layout is suspended only after InitializeComponent, so the item styling and
            // visibility changes below happen in a single layout pass.
            this.InitializeComponent();
            this.SuspendLayout();
            // These fields must be set before InitializeCalMeans and before any tap handler reads
            // them.
            calItem = calItemType;
            isSave = _isSave;
            _role = role;
            liManualCal.TextFont = liAutoCal.TextFont = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
            liManualCal.ItemStyle = liAutoCal.ItemStyle = ListItemStyle.Next;
            liManualCal.TailText = StringsManager.GetString("ATC_Calibration_Temp_ManualCal_Description");
            liAutoCal.TailText = StringsManager.GetString("ATC_Calibration_Temp_AutoCal_Description");
            // Both items share one static renderer that paints the head text on the upper half and
            // the tail description on the lower half.
            liManualCal.OnDrawItem = new ucListItem.OnDrawItemHandler(OnliMeansItemDraw);
            liAutoCal.OnDrawItem = new ucListItem.OnDrawItemHandler(OnliMeansItemDraw);
            InitializeCalMeans(calItem, Electricity.Enabled, _role);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            // GotoPVCalibration copies this value onto every child dialog it opens.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Hides automatic calibration when electricity is disabled. For the drywell field and self
        /// calibration types, any role other than User gets only the automatic item, moved up to y
        /// = 60 where the manual item sat. This shows it even when electricity is off. A User keeps
        /// both items, minus automatic if electricity is off. Other data types follow only the
        /// electricity rule.
        /// </summary>
        private void InitializeCalMeans(ALVENEX.Core.ControllerCalibration.DataType dataType, bool elecEnable, SelreFen.Application.Core.CalibrationRole role)
        {
            if (!elecEnable)
                liAutoCal.Visible = false;
            int height = 60;
            switch (dataType)
            {
                case ALVENEX.Core.ControllerCalibration.DataType.DrywellFieldCalibration:
                    if (role != SelreFen.Application.Core.CalibrationRole.User)
                    {
                        liAutoCal.Visible = true;
                        liManualCal.Visible = false;
                        liAutoCal.Top = height;

                    }
                    break;
                case ALVENEX.Core.ControllerCalibration.DataType.SelfCalibration:
                    if (role != SelreFen.Application.Core.CalibrationRole.User)
                    {
                        liAutoCal.Visible = true;
                        liManualCal.Visible = false;
                        liAutoCal.Top = height;
                    }
                    break;
            }
        }

        /// <summary>
        /// Saves and reloads channel state, then reloads the RTD channel with its own parameters
        /// before reloading all channels.
        /// </summary>
        private void RunCacheCalibration()
        {
            Electricity.Entity.SaveLoadChannels(true, true, true);
            RTDChannel rtdChl = ElectricalChannel.CHA_RTD as RTDChannel;
            // The sensor name and serial values fall back to empty strings when no sensor is
            // attached.
            string sensor = rtdChl.Sensor != null ? rtdChl.Sensor.Name : String.Empty;
            string sn = rtdChl.Sensor != null ? rtdChl.Sensor.Sn : String.Empty;
            string extRefSensor = ExternalReferenceChannel.Entity.TemperatureParams != null ? ExternalReferenceChannel.Entity.TemperatureParams.SensorName : String.Empty;
            string extRefSn = ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null ? ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn : String.Empty;
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_RTD, ElectricalChannel.CHA_RTD.ChannelParams);
            Electricity.Entity.ReloadChannels();
            return;
        }
        #region Events

        /// <summary>
        /// Manual and automatic taps share one flow and differ only in the final correction form.
        /// </summary>
        private void liManualCal_Tapped(object sender, EventArgs e)
        {
            GotoPVCalibration(CalMeansType.Manual);
        }

        private void liAutoCal_Tapped(object sender, EventArgs e)
        {
            GotoPVCalibration(CalMeansType.Auto);
        }

        /// <summary>
        /// <para>引导用户进行自动标定</para>
        /// </summary>
        /// <param name="extChannel">外置温度通道</param>
        /// <param name="moveChannel">温度探针</param>
        private void GotoAutoCal(bool isSave, ALVENEX.Core.Module.IChannel extChannel, ALVENEX.Core.Module.IChannel moveChannel, float M_Opt, float heightOfTmAt0, float heightOfTmAt60, float[] setpoints)
        {
            // Shows the phase-one instruction with heightOfTmAt0 formatted into the localized
            // text; anything but OK ends the method.
            string title = string.Format("{0}",
                StringsManager.GetString("ATC_Calibration_TempField_Phase1"));
            using (SettingMessageForm frmMsg = new SettingMessageForm(title,
                String.Format(StringsManager.GetString("ATC_Calibration_TempField_AutoMessagePhaseOne"), heightOfTmAt0),
                ImagesManager.TemperatureFieldCalibration_PhaseOneMessage))
            {
                if (frmMsg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
        }
        /// <summary>
        /// <para>进入PV 校准方式选择窗口</para>
        /// </summary>
        private void GotoPVCalibration(CalMeansType meanType)
        {
            // Each step is a modal dialog inside a using block, so every dialog is disposed
            // whether the user continues or cancels.
            using (TempCalSetpointsCheckForm setpointsForm = new TempCalSetpointsCheckForm(_role, calItem))
            {
                string title = this.Title;
                setpointsForm.Title = title;
                // Cancelling the setpoints dialog ends the flow before any confirmation or
                // correction form appears.
                if (setpointsForm.ShowDialog() == DialogResult.OK)
                {
                    float[] setpoints = setpointsForm.Setpoints;
                    // Both enum values pass this test, so the self-calibration confirmation always
                    // comes before the correction form.
                    if (meanType == CalMeansType.Auto || meanType == CalMeansType.Manual)
                    {
                        using (SettingMessageForm frmMsg = new SettingMessageForm(title,
                        StringsManager.GetString("ATC_Calibration_AutoSelfCalMsg"),
                        ImagesManager.IntRefSelfCalMessage))
                        {
                            if (frmMsg.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                    // Manual opens the semi-automatic form. Auto opens ControllerPVCorrectForm
                    // with its auto flag set to true.
                    if (meanType == CalMeansType.Manual)
                    {
                        using (ControllerPVSemiAutoCorrectForm correctForm = new ControllerPVSemiAutoCorrectForm
                            (_role, setpoints, isSave))
                        {
                            correctForm.Title = title;
                            if (correctForm.ShowDialog() == DialogResult.OK)
                            {
                            }
                        }
                    }
                    else
                    {
                        using (ControllerPVCorrectForm correctForm = new ControllerPVCorrectForm(_role,
                            setpoints, meanType == CalMeansType.Auto, isSave))
                        {
                            correctForm.Title = title;
                            if (correctForm.ShowDialog() == DialogResult.OK)
                            {
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 检查是否能进行工厂标定
        /// </summary>
        /// <returns></returns>
        private bool CheckFacCalHistory()
        {
            // Always reports true.
            return true;
        }
        #endregion

        #region DrawList

        /// <summary>
        /// Draws the li item.
        /// </summary>
        /// <param name="listItem">The list item.</param>
        /// <param name="gli">The target graphics.</param>
        private static void OnliMeansItemDraw(ucListItem listItem, System.Drawing.Graphics gli)
        {
            // Painting into a bitmap and drawing it onto the target once avoids partial repaints
            // showing on the item.
            Bitmap bmp = new Bitmap(listItem.Width, listItem.Height);
            Graphics gImage = Graphics.FromImage(bmp);
            // Active items use the theme's highlight colour instead of their own background.
            gImage.Clear(listItem.Active ? ThemesManager.Theme.ListItemActivedBackClr : listItem.BackColor);
            if (listItem.Border)
            {
                Pen pen = new Pen(listItem.BorderColor, listItem.BorderWidth);
                if (listItem.TopBorder)
                {
                    // The (BorderWidth + 1) / 2 offset keeps a thick line inside the bitmap, e.g.
                    // BorderWidth 3 puts the top line at y = 2 and the bottom line at Height − 2.
                    // The bottom line is drawn whenever Border is set, the top line only with
                    // TopBorder.
                    gImage.DrawLine(pen, 0, (listItem.BorderWidth + 1) / 2, listItem.Width, (listItem.BorderWidth + 1) / 2);
                }
                gImage.DrawLine(pen, 0, listItem.Height - (listItem.BorderWidth + 1) / 2, listItem.Width, listItem.Height - (listItem.BorderWidth + 1) / 2);
                pen.Dispose();
            }

            OnDrawListHead(listItem, gImage);
            DrawListTail(listItem, gImage);
            gli.DrawImage(bmp, 0, 0);
            gImage.Dispose();
            bmp.Dispose();
        }
        private static void OnDrawListHead(ucListItem listItem, Graphics g)
        {

            int rowMarginLeft = 4;
            int rowTopY = 0;

            int MarginRight = 0;
            // The first-row width leaves room for the tail image plus 10 pixels, e.g. width 530
            // with a 40-pixel image gives 480.
            MarginRight = listItem.Width - listItem.TailImage.Width - 10;
            string textFirstRow = listItem.HeadText;
            SizeF sizeFirstRow = SizeF.Empty;
            int heightRowFirst = listItem.Height / 2;
            bool isHeadTextEmpty = string.IsNullOrEmpty(listItem.HeadText);
            sizeFirstRow = g.MeasureString(textFirstRow, listItem.Font);
            // The first row starts 4 pixels down and spans half the item height.
            rowTopY = 4;
            //first row
            Rectangle rectFirstRow = new Rectangle(rowMarginLeft, rowTopY,
               MarginRight, heightRowFirst);
            if (!string.IsNullOrEmpty(textFirstRow))
            {
                bool disposeFont = false;
                Font f;
                f = listItem.Font;
                StringFormat sFormat = new StringFormat();
                sFormat.Alignment = StringAlignment.Near;
                using (SolidBrush sBrush = new SolidBrush(listItem.ForeColor))
                {
                    g.DrawString(textFirstRow, f, sBrush, rectFirstRow, sFormat);
                }
                if (disposeFont)
                {
                    f.Dispose();
                    f = null;
                }
            }
            Brush brush = new SolidBrush(listItem.ForeColor);
            // A second head row, when present, is drawn without a bounding box at 4 + Height / 2.
            if (!string.IsNullOrEmpty(listItem.HeadSecondRowText))
            {
                rowTopY += listItem.Height / 2;
                g.DrawString(listItem.HeadSecondRowText, listItem.Font, brush, rowMarginLeft, rowTopY);
            }
        }
        private static void DrawListTail(ucListItem listItem, Graphics gImage)
        {
            bool hasTailText = !string.IsNullOrEmpty(listItem.TailText);
            int tailTextLeft = listItem.ClientRectangle.Left + 4;
            int xTextEnd = 0;
            if (listItem.TailImage != null)
            {
                // With a tail image, the text must end 7 pixels left of the image, which is
                // vertically centred against the right edge. E.g. width 530 and a 40-pixel image
                // give 489, then 482; without an image the text ends at width − 10.
                xTextEnd = listItem.ClientRectangle.Width - 1 - listItem.TailImage.Width;
                Rectangle destRect = new Rectangle(xTextEnd, (listItem.ClientRectangle.Height - listItem.TailImage.Height) / 2,
                    listItem.TailImage.Width, listItem.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(gImage, listItem.TailImage, destRect,
                    new Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
                xTextEnd -= (8 - 1);
            }
            else
            {
                xTextEnd = listItem.ClientRectangle.Width - 3 - 7;
            }
            if (!hasTailText)
                return;

            // The description occupies the lower half of the item, right-aligned towards xTextEnd.
            Rectangle drawRect = new Rectangle(tailTextLeft, listItem.ClientRectangle.Height / 2,
                xTextEnd - tailTextLeft, listItem.ClientRectangle.Height / 2);


            StringFormat f = new StringFormat();
            f.Alignment = StringAlignment.Far;
            f.LineAlignment = StringAlignment.Near;
            Brush brush = new SolidBrush(listItem.TailTextColor);

            if (hasTailText)
            {
                Font textFont = listItem.TextFont;
                bool isDisposeFont = false;
                Size textSize;
                textSize = SelreFen.OS.Native.MeasureString(gImage, listItem.TailText, drawRect, false, textFont);
                // Shrinks the font one point at a time while the text is wider than 95% of the
                // box, but never starts a step from below 15 points. A 16-point font can go to 15,
                // then to 14, then stops. The constructor's 14-point font is never shrunk here.
                while (textSize.Width > drawRect.Width * 0.95f)
                {
                    if (textFont.Size < 15)
                        break;
                    Font oldFont = textFont;
                    textFont = new Font(oldFont.Name, oldFont.Size - 1, FontStyle.Regular);
                    // Only fonts created in this loop are disposed; the item's own TextFont is
                    // left alone.
                    if (isDisposeFont)
                    {
                        oldFont.Dispose();
                        oldFont = null;
                    }
                    else
                    {
                        isDisposeFont = true;
                    }
                    textSize = SelreFen.OS.Native.MeasureString(gImage, listItem.TailText, drawRect, false, textFont);
                }
                string drawStr = listItem.TailText;



                // Text that still overflows is split into two lines at a space near the point
                // where it would fit.
                if (textSize.Width > drawRect.Width * 0.95f)//if cross
                {

                    string first = string.Empty;
                    // Estimates the character index at the 95% width mark by proportion. E.g. 40
                    // characters measuring 500 pixels in a 400-pixel box give 40 / 500 × 400 ×
                    // 0.95 = 30.4, rounded to 30. The loop then walks back to the nearest space.
                    int lastSpaceIndex = (int)Math.Round((decimal)drawStr.Length / (decimal)textSize.Width * (decimal)drawRect.Width * 0.95m);
                    for (int i = lastSpaceIndex; i > 0; i--)
                    {
                        if (drawStr[i].Equals(' '))
                        {
                            lastSpaceIndex = i;
                            break;
                        }
                    }


                    first += drawStr.Substring(0, lastSpaceIndex);
                    first += '\n';
                    // The space at the split index is dropped and replaced by the newline.
                    first += drawStr.Substring(lastSpaceIndex + 1, drawStr.Length - lastSpaceIndex - 1);
                    drawStr = first;
                }

                int format = 294912;
                format = format;
                SelreFen.OS.Native.DrawText(gImage, drawStr, textFont, listItem.TailTextColor, drawRect, format);
                // Disposes the last font only if this method created it.
                if (isDisposeFont)
                {
                    textFont.Dispose();
                    textFont = null;
                }
            }
        }


        #endregion

        void btnRestoreTapped(object sender, EventArgs e)
        {
            // The controller restore command receives 1 for User and 2 for any other role. The
            // prompt text is chosen the same way.
            byte type = (byte)(_role == SelreFen.Application.Core.CalibrationRole.User ? 1 : 2);
            string textKeyword = _role == SelreFen.Application.Core.CalibrationRole.User ? "ATC_Calibration_Msg_AskResotre" : "ATC_Calibration_Msg_AskFactoryResotre";
            DialogResult ret = IMessageBox.Show(StringsManager.GetString(textKeyword),
                    StringsManager.GetString("ATC_Services_Calibration"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (ret == DialogResult.Yes)
            {
                if (ALVENEX.Module.Controller.Controller.Commands.RestoreControllerCalibrationInfo(type))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_ResotreSuccess"),
                        StringsManager.GetString("ATC_Services_Calibration"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // After a successful restore, local settings stop pointing at a stored
                    // calibration row and no longer flag a user calibration.
                    ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                    ControllerCalibrationSetting.UserCalibrated = false;
                    // Only the Factory role also deletes all stored temperature calibration data.
                    if (_role == SelreFen.Application.Core.CalibrationRole.Factory)
                    {
                        TempCalibrationDataMgr.DeleteAll();
                    }
                }
                else
                {
                    // On failure no local settings are changed.
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_RestoreFailed"),
                        StringsManager.GetString("ATC_Services_Calibration"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnAsLeft_Tapped(object sender, EventArgs e)
        {
            // Opens the as-left data view and export dialog modally; the designer layout starts
            // this button hidden.
            using (AsLeftDataViewExportForm exportForm = new AsLeftDataViewExportForm())
            {
                exportForm.ShowDialog();
            }
        }
    }
}
