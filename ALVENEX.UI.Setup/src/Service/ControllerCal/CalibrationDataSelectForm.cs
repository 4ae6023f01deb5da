/*
 * Lists the stored calibration data headers in a paged list box, paints a separate summary item
 * for the user calibration data, and, for roles other than User, offers export and import of the
 * calibration backup. The constructor loads sourceHeaders from TempCalibrationDataMgr and wires
 * the list box callbacks: PageList_GetPageData slices pages out of sourceHeaders,
 * PageList_OnDrawItem paints each header, and PageList_OnItemClicked opens a view dialog. userData
 * holds the result of ControllerCalibrationSetting.UserDataLoad and is read by DrawLiUserDataItem
 * whenever that item paints. After deletion or import, sourceHeaders is reloaded and
 * TotalItemCount is reset before Update, so the list box pages stay within the new list. Export
 * and import ask for a storage location only when a hard disk folder exists and use the storage
 * card otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// 选择校准数据的界面
    /// </summary>
    public partial class CalibrationDataSelectForm : ucForm
    {
        /// <summary>
        /// Created in code rather than in the designer; the constructor places it at the spot of
        /// the hidden user item and period label and feeds it through callbacks.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListBox lbCurrentData = new ucListBox();
        /// <summary>
        /// 所有校准数据文件头列表
        /// </summary>
        private List<CalibrationHeader> sourceHeaders = new List<CalibrationHeader>();

        /// <summary>
        /// 当前登录的用户角色
        /// </summary>
        private CalibrationRole _role = CalibrationRole.User;
        /// <summary>
        /// Result of the latest UserDataLoad call; null when nothing was loaded, and
        /// DrawLiUserDataItem then shows the dash placeholder.
        /// </summary>
        CalibrationDataInfo userData = null;
        /// <summary>
        /// 备份存储位置
        /// </summary>
        private string[] saveDirs = new string[] { StringsManager.GetString("ATC_Diagnosis_Info_SDCard"), StringsManager.GetString("ATC_Apps_Snapshot_UDiskStorage") };
        /// <summary>
        /// 校准数据选择界面
        /// </summary>
        /// <param name="role">用户角色</param>
        public CalibrationDataSelectForm(CalibrationRole role)
        {

            // Must run first, because every following line touches controls that the designer code
            // creates.
            this.InitializeComponent();
            this.lblPeriodTitle.Visible = false;
            this.liUserCaldata.Visible = false;
            // Headers are loaded before TotalItemCount is assigned below, so the list box starts
            // with the right count.
            this.GetSourceHeaders();
            _role = role;
            // Layout stays suspended while the list box is added and button visibility changes; it
            // is resumed at the end of the constructor.
            this.SuspendLayout();
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;
            this.lbCurrentData.Location = new System.Drawing.Point(5, 60);
            this.lbCurrentData.Size = new System.Drawing.Size(530, 410);
            this.lbCurrentData.AutoScroll = true;
            // Setting Parent adds the list box to this form's controls.
            this.lbCurrentData.Parent = this;
            // Must equal sourceHeaders.Count, because PageList_GetPageData slices sourceHeaders by
            // the index and count the list box asks for.
            this.lbCurrentData.TotalItemCount = this.sourceHeaders.Count;
            this.lbCurrentData.GetData = new ucListBox.GetDataHandler(this.PageList_GetPageData);
            this.lbCurrentData.DrawItem = new ucListBox.DrawItemHandler(this.PageList_OnDrawItem);
            this.lbCurrentData.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            this.lbCurrentData.Visible = true;
            this.lbCurrentData.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            this.lbCurrentData.Name = "lbCurrentData";
            CalibrationDataInfo data = null;
            long rowid = 0;
            // Set before the Refresh calls below so that they paint through the custom drawing.
            liUserCaldata.OnDrawItem = DrawLiUserDataItem;
            // Both branches refresh the item; the failing branch also clears userData so no stale
            // data is shown.
            if(ControllerCalibrationSetting.UserDataLoad(out data, out rowid))
            {
                userData = data;
                liUserCaldata.Refresh();
            }else
            {
                userData = null;
                liUserCaldata.Refresh();
            }
            // Import and export are shown to every role except User; Delete stays visible for all
            // roles.
            if (_role != CalibrationRole.User)
            {
                this.btnInput.Visible = true;
                this.btnExport.Visible = true;
                this.btnInput.Image = ImagesManager.File_Open;
                this.btnExport.Image = ImagesManager.Export;
            }
            else
            {
                this.btnInput.Visible = false;
                this.btnExport.Visible = false;
            }
            this.ResumeLayout(false);
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get { return this.titleBar.Title; } set { this.titleBar.Title = value; } }

        /// <summary>
        /// Paints liUserCaldata in two halves: head image and head text on the left, then on the
        /// right a divider at half height with the localized calibration type title above the user
        /// data date (or dashes). A failed parse of the user data never breaks the paint, because
        /// it falls back to the dashes.
        /// </summary>
        private void DrawLiUserDataItem(ucListItem listItem, Graphics g)
        {
            Font font;
            Brush textBrush;
            font = new Font(listItem.Font.Name, listItem.Font.Size, listItem.Font.Style);
            textBrush = new SolidBrush(listItem.ForeColor);
            // Without active user calibration, all text uses the theme's LabelBoderClr instead of
            // the item's fore color.
            if (!ControllerCalibrationSetting.UserCalibrated)
                textBrush = new SolidBrush(ThemesManager.Theme.LabelBoderClr);
            //绘制Item之中的元素
            int rectLeft = 4;
            int top = 0;
            int rectWidth = 0;
            //如果图标可见
            if (listItem.HeadImageVisible)
            {
                // With an image, text begins 14 px after it; without one, 54 px are still reserved
                // so the text lines up with items that have an image.
                if (listItem.HeadImage != null)
                {
                    Rectangle rect = new Rectangle(rectLeft, (listItem.Height - listItem.HeadImage.Height) / 2,
                        listItem.HeadImage.Width, listItem.HeadImage.Height);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.HeadImage, rect,
                        new Rectangle(0, 0, listItem.HeadImage.Width, listItem.HeadImage.Height));
                    rectLeft += listItem.HeadImage.Width + 14;
                }
                else
                {
                    rectLeft += 54;
                }
                // The text area then runs from rectLeft to the right edge of the item.
                rectWidth = listItem.Width - rectLeft;

            }
            else
            {
                //图标不可见自动让位
                rectLeft = 8;
                // Without a head image, text starts at 8 px and is limited to the left half of the
                // item.
                rectWidth = listItem.Width / 2;
            }
            //测量文字
            string text = listItem.HeadText;
            SizeF textSize = SizeF.Empty;
            int textHeight = 0;
            bool isTextEmpty = string.IsNullOrEmpty(text);
            // Empty text is measured as a single space so textHeight still holds one line height
            // for positioning.
            if (isTextEmpty)
            {
                textHeight = (int)g.MeasureString(" ", listItem.Font).Height;

            }
            else
            {
                textSize = g.MeasureString(text, listItem.Font);
                textHeight = (int)textSize.Height;
            }
            //定位
            if (!string.IsNullOrEmpty(listItem.HeadSecondRowText))//如果有第二行，则第一行适应上半排
                top = (listItem.Height / 2 - textHeight) / 2;
            else
            {
                // Vertical placement for a single row: Top puts it at 4 px, Middle centers it, and
                // any other value uses Height - 4. Example: Height 110 and textHeight 20 with
                // Middle gives top 45.
                if (listItem.HeadTextAlign == VerticalAlignment.Top)
                    top = 4;
                else if (listItem.HeadTextAlign == VerticalAlignment.Middle)
                    top = (listItem.Height - textHeight) / 2;
                else
                    top = listItem.Height - 4;
            }
            // textRect is exactly one line high, so the fit check below also compares heights
            // against that line.
            Rectangle textRect = new Rectangle(rectLeft, top, rectWidth, textHeight);
            if (!string.IsNullOrEmpty(text))
            {
                bool newFontCreated = false;
                font = listItem.Font;
                if (listItem.AutoAdjustmentFont)
                {
                    // Shrinks the font one point at a time until the text fits within 95% of the
                    // rectangle width, and stops once the size is below 10 pt. Example: a 500 px
                    // wide rectangle allows 475 px of text. Each intermediate font is disposed,
                    // but the item's own Font never is, which newFontCreated tracks.
                    while (textSize.Width > textRect.Width * 0.95f || textSize.Height > textHeight)
                    {
                        if (font.Size < 10) break;
                        Font oldFont = font;
                        font = new Font(oldFont.Name, oldFont.Size - 1, oldFont.Style);
                        if (newFontCreated)
                        {
                            oldFont.Dispose();
                            oldFont = null;
                        }
                        else
                        {
                            newFontCreated = true;
                        }
                        textSize = g.MeasureString(text, font);
                    }
                }
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                g.DrawString(text, font, textBrush, textRect, sf);
                // Only a font made by the shrink loop is disposed; the item's own font is left
                // alone.
                if (newFontCreated)
                {
                    font.Dispose();
                    font = null;
                }
            }
            //绘制第二行文字
            if (!string.IsNullOrEmpty(listItem.HeadSecondRowText))
            {
                // The second row starts at half the item height, below the first row, which was
                // placed in the upper half.
                top += listItem.Height / 2;
                g.DrawString(listItem.HeadSecondRowText, listItem.Font, textBrush, rectLeft, top);
            }
            //绘制尾部图片

            int rectRight = listItem.Width - 15;
            // The tail image sits 1 px from the right edge, and rectRight moves to its left side
            // so the right-hand text never overlaps it; without an image a 15 px margin is kept.
            if (listItem.TailImage != null)
            {
                int ImageLeft = listItem.Width - 1 - listItem.TailImage.Width;
                Rectangle rectangle = new Rectangle(ImageLeft,
                    (listItem.Height - listItem.TailImage.Height) / 2,
                    listItem.TailImage.Width, listItem.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, rectangle,
                    new Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
                rectRight = ImageLeft;
            }
            string defaultText = "------";
            Pen pen = new Pen(listItem.BorderColor, 2);
            // startX is the horizontal middle; endX holds half the item height and serves as the y
            // coordinate of the divider line.
            int startX = listItem.Width / 2;
            int startY = 2;
            int endX = listItem.Height / 2;
            int endY = listItem.Height - 2;
            // Horizontal divider from the middle of the item to rectRight, at half height.
            g.DrawLine(pen, startX, endX, rectRight, endX);
            int rectWidth1 = rectRight - startX;
            font = new Font(listItem.Font.Name, listItem.Font.Size, listItem.Font.Style);
            // The title is the localized description of the drywell field calibration type,
            // whatever data is loaded.
            string title = StringsManager.GetString(ALVENEX.Core.ControllerCalibration.DataType.DrywellFieldCalibration.GetEnumDescription());
            string value = string.Empty;
            if (userData == null)
            {
                value = defaultText;
            }
            else
            {
                // Any exception while parsing IndicationData falls back to the dash text, so a bad
                // record only changes what is shown.
                try
                {
                    ControllerCalibrationData calItem = ControllerCalibrationData.Parse(userData.IndicationData);
                    value = calItem.Date.DateTime.ToDateString();
                }
                catch
                {
                    value = defaultText;
                }
            }
            // Title and value each get half of the area above the divider. Example: Height 110
            // gives endX 55; (55 - 2) / 2 = 26, so the title fills y 2 to 28 and the value fills y
            // 28 to 54.
            RectangleF rect2 = new RectangleF(startX, startY, rectRight - startX, (endX - startY) / 2);

            // The wider of title and value decides the size; the font shrinks one point at a time
            // until that width is within 95% of the box. Example: Width 530 with no tail image
            // gives a box from 265 to 515, so 250 px, and a limit of 237.5 px.
            SizeF size = GetMaxTextSize(g, font, title, value);
            while (size.Width > rect2.Width * 0.95f)
            {
                Font oldFont = font;
                // Shrunk fonts always use the Regular style, whatever style the item font has.
                font = new Font(oldFont.Name, oldFont.Size - 1, FontStyle.Regular);
                size = GetMaxTextSize(g, font, title, value);
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            g.DrawString(title, font, textBrush, new RectangleF(startX, startY,
                rectRight - startX, (float)((endX - startY) / 2)), format);
            g.DrawString(value, font, textBrush, new RectangleF(startX, startY + (endX - startY) / 2,
                rectRight - startX, (float)((endX - startY) / 2)), format);
            // The brush was created in this method, so it is disposed here.
            textBrush.Dispose();
        }

        /// <summary>
        /// Returns the full measured size (height included) of the string with the largest width;
        /// ties keep the earlier string. It reads sizes[0], so at least one value must be passed.
        /// </summary>
        private static SizeF GetMaxTextSize(Graphics g, Font font, params string[] values)
        {
            SizeF[] sizes = new SizeF[values.Length];
            for (int i = 0; i < values.Length;i++)
            {
                sizes[i] = g.MeasureString(values[i], font);
            }

            SizeF maxSize = sizes[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (sizes[i].Width > maxSize.Width) maxSize = sizes[i];
            }

            return maxSize;

        }


        /// <summary>
        /// 设置校准数据使用状态
        /// </summary>
        private void SetCalDataUsedStatus()
        {
            // Called after a dialog may have changed which calibration is in use; row radio images
            // are computed while drawing, from ControllerCalibrationSetting.
            this.lbCurrentData.Update();
        }
        /// <summary>
        /// 获取所有校准数据的文件头
        /// </summary>
        private void GetSourceHeaders()
        {
            // Replaces the list reference; callers must reset lbCurrentData.TotalItemCount
            // afterwards so paging matches the new count.
            sourceHeaders = TempCalibrationDataMgr.GetCalibrationDataHeaders();
        }
        /// <summary>
        /// 获取数据，用于ucListBox绘制
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<object> PageList_GetPageData(int index, int count)
        {
            int totalCount = this.sourceHeaders.Count;
            // Clamps the last page to what remains. Example: 23 headers, index 20, count 10 gives
            // 3 items.
            int actualCount = index + count > totalCount ? totalCount - index : count;
            List<CalibrationHeader> list = this.sourceHeaders.GetRange(index, actualCount);
            // The list box callback is untyped, so headers are boxed as objects; they come back as
            // LBItem.BindingContext when drawing and clicking.
            List<object> results = list.ConvertAll<object>(x => x);
            return results;
        }
        /// <summary>
        /// ucListbox提供绘制功能
        /// </summary>
        /// <param name="g"></param>
        /// <param name="lbItem"></param>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // BindingContext holds the header that PageList_GetPageData handed to the list box.
            CalibrationHeader data = lbItem.BindingContext as CalibrationHeader;
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            Font textFont = lbItem.TextFont;
            Font secondFont = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;
            Image image = ImagesManager.Radio_UnChecked;
            // A row shows the checked radio only when user calibration is off and its Rowid equals
            // UsedCalibrationRowid; while user calibration is on, every row is unchecked.
            if (!ControllerCalibrationSetting.UserCalibrated)
            {
                if (data.Rowid == ControllerCalibrationSetting.UsedCalibrationRowid)
                {
                    image = ImagesManager.Radio_Checked;
                }

            }
            

            // left is half of the width that remains after the radio image. Example: rect width
            // 520 and a 40 px image give 240; name and operator sit left-aligned in the left
            // column, note and date right-aligned from x + 240, each in one half of the row
            // height.
            int left = (rect.Width - (image != null ? image.Width : 0)) / 2;
            int top = rect.Height / 2;
            g.DrawString(data.Name, textFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top, left, top), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleLeftFormat);
            g.DrawString(data.Operator, secondFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top + top, left, top), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleLeftFormat);
            g.DrawString(data.Note, secondFont, textBrush,
                new Rectangle(rect.Left + left, rect.Top, left, top), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleRightFormat);
            string dataDate = data.CalibrateDate.ToDateString();
            
            g.DrawString(dataDate, secondFont, textBrush,
                new Rectangle(rect.Left + left, rect.Top + top, left, top), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleRightFormat);

            // The radio image is handed to the row as TailImage rather than drawn here.
            lbItem.TailImage = image;
        }
        /// <summary>
        /// ucListbox提供绘制功能
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static Image GetTailImage(LBItem item)
        {
            // Returns no image; each row's TailImage is set in PageList_OnDrawItem instead.
            return null;
        }
        /// <summary>
        /// item被点击
        /// </summary>
        /// <param name="item"></param>
        private void PageList_OnItemClicked(LBItem item)
        {
            // Shows the clicked header in a view dialog with the current role; OK redraws the
            // rows, since the dialog may change which calibration is in use.
            CalibrationHeader header = item.BindingContext as CalibrationHeader;
            using (var dialog = new CalibrationDataViewForm(this._role, header))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.SetCalDataUsedStatus();
                }
            }
        }

        /// <summary>
        /// Builds the candidates for deletion, leaving out the header whose Rowid is in use, so the
        /// active calibration is never offered.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            var cleanedHeaders = new List<CalibrationHeader>();
            for (int i = 0; i < this.sourceHeaders.Count; i++)
            {
                //如果被使用则不可选
                if (this.sourceHeaders[i].Rowid == ControllerCalibrationSetting.UsedCalibrationRowid) continue;
                cleanedHeaders.Add(this.sourceHeaders[i]);
            }

            using (var dialog = new CalibrationDataDeleteForm(cleanedHeaders))
            {
                dialog.Title = StringsManager.GetString("ATC_Calibration_CalibrationDelete");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    
                }
                // Headers are reloaded and the count reset whatever the dialog result, so the list
                // matches storage after any change.
                this.sourceHeaders = TempCalibrationDataMgr.GetCalibrationDataHeaders();
                this.lbCurrentData.TotalItemCount = this.sourceHeaders.Count;
                this.lbCurrentData.Update();
            }
        }
        /// <summary>
        /// 备份目录枚举
        /// </summary>
        private enum BackupDir : byte
        {
            /// <summary>
            /// Values match the positions in saveDirs (0 storage card, 1 USB disk), because
            /// dialog.SelectedIndex is cast straight to this enum.
            /// </summary>
            sdcard = 0,
            udisk = 1
        }

        /// <summary>
        /// Reloads the user data instead of using the cached userData; OK in the view dialog marks
        /// the loaded rowId as the calibration in use.
        /// </summary>
        private void liUserCaldata_Click(object sender, EventArgs e)
        {
            CalibrationDataInfo header;
            long rowId;
            var result = ControllerCalibrationSetting.UserDataLoad(out header, out rowId);
            if(result)
            {
                using (var dialog = new CalibrationDataViewForm(this._role, header))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        ControllerCalibrationSetting.UsedCalibrationRowid = rowId;

                        this.SetCalDataUsedStatus();
                    }
                }
            }
        }
        /// <summary>
        /// 导出备份按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Tapped(object sender, EventArgs e)
        {
            // Export runs only after the user confirms; the backup file name is the trimmed serial
            // number plus a timestamp and the backup extension.
            if (ALVENEX.UI.Components.IMessageBox.Show(ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_Temp_Msg_AskBackup"),
                        ALVENEX.Resources.StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // The storage card is the default; the location dialog appears only when \Hard
                // Disk exists, and cancelling it ends the export.
                BackupDir dir = BackupDir.sdcard;
                //检查是否存在硬盘目录，不存在则存储卡，存在则弹窗
                if (Directory.Exists(@"\Hard Disk"))
                {
                    using (var dialog = new ALVENEX.UI.Components.RadioListForm(ALVENEX.Resources.StringsManager.GetString("ATC_Apps_Snapshot_StoragePath"),
                        this.saveDirs, false))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            dir = (BackupDir)(byte)dialog.SelectedIndex;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                //生成文件名
                string ext = "tempCalibrationBack";
                // The serial number is trimmed of NUL, CR and LF characters; the timestamp uses
                // underscores and a space so the name holds no colons, giving "serial_yyyy_MM_dd
                // HH_mm_ss.tempCalibrationBack".
                string fileName = string.Format("{0}_{1}.{2}",
                    ALVENEX.Module.Controller.Controller.Entity.SN.Trim(new char[] { '\0', '\r', '\n' }),
                    SelreFen.Application.Core.DateTimeEx.Now.DateTime.ToString("yyyy_MM_dd HH_mm_ss"),
                    ext);
                string path = string.Format(@"{0}\{1}", dir == BackupDir.sdcard ? @"\Storage_Card\TempCalBackcup" : @"\Hard Disk\TempCalBackcup",
                    fileName);
                // Success or failure of BackupCopy is only reported to the user through a message
                // box.
                if (TempCalibrationDataMgr.BackupCopy(path))
                {
                    ALVENEX.UI.Components.IMessageBox.Show(ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_Msg_SaveSuccess"),
                        ALVENEX.Resources.StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    ALVENEX.UI.Components.IMessageBox.Show(ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_Msg_SaveFailed"),
                        ALVENEX.Resources.StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// 导入备份校准数据
        /// </summary><param name="sender"></param><param name="e"></param>
        private void btnInput_Tapped(object sender, EventArgs e)
        {
            // Import: pick a location, list the backup files in its folder, keep those for this
            // controller's serial, let the user pick one if there are several, then show it in the
            // backup view dialog.
            List<string> files = new List<string>();
            // Same location choice as in export; cancelling the dialog ends the import.
            BackupDir dir = BackupDir.sdcard;
            //检查是否存在硬盘目录，不存在则存储卡，存在则弹窗
            if (Directory.Exists(@"\Hard Disk"))
            {
                using (var dialog = new ALVENEX.UI.Components.RadioListForm(ALVENEX.Resources.StringsManager.GetString("ATC_Apps_Snapshot_StoragePath"),
                    this.saveDirs, false))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        dir = (BackupDir)(byte)dialog.SelectedIndex;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            if (dir == BackupDir.sdcard)
            {
                // The folder is created when missing so GetFiles does not throw; a new folder then
                // yields no files and the not-found message appears.
                if (!Directory.Exists(@"\Storage_Card\TempCalBackcup"))
                    Directory.CreateDirectory(@"\Storage_Card\TempCalBackcup");
                var result = Directory.GetFiles(@"\Storage_Card\TempCalBackcup", string.Format("*.{0}", "tempCalibrationBack"));
                files.AddRange(result);
            }
            else
            {
                if (!Directory.Exists(@"\Hard Disk\TempCalBackcup"))
                    Directory.CreateDirectory(@"\Hard Disk\TempCalBackcup");
                var result = Directory.GetFiles(@"\Hard Disk\TempCalBackcup", string.Format("*.{0}", "tempCalibrationBack"));
                files.AddRange(result);
            }
            string[] fileNames = null;
            // fileNames comes back index-aligned with filtedFiles, so the picker's selected index
            // maps straight to a path.
            var filtedFiles = CheckControllerSNFiles(files, ALVENEX.Module.Controller.Controller.Entity.SN.Trim(new char[] { '\0', '\r', '\n' }), out fileNames);
            if (filtedFiles != null && filtedFiles.Length > 0)
            {
                int selectedIndex = 0;
                // A single match is used directly; the picker appears only when there are two or
                // more.
                if (filtedFiles.Length > 1)
                {
                    using (var dialog = new ALVENEX.UI.Components.RadioListForm(ALVENEX.Resources.StringsManager.GetString("ATC_Services_Calibration"), fileNames))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            selectedIndex = dialog.SelectedIndex;
                        }
                        else
                        {
                            return;
                        }
                    }
                }


                // After an OK import, headers, list count and user data are reloaded so the form
                // matches the imported backup.
                using (var dialog = new CalibrationDataBackupViewForm(filtedFiles[selectedIndex]))
                {
                    dialog.Title = ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_Temp_History");
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        this.GetSourceHeaders();
                        this.lbCurrentData.TotalItemCount = this.sourceHeaders.Count;
                        this.lbCurrentData.Update();

                        CalibrationDataInfo data = null;
                        long rowid = 0;
                        if(ControllerCalibrationSetting.UserDataLoad(out data, out rowid))
                        {
                            userData = data;
                            liUserCaldata.Refresh();
                        }else
                        {
                            userData = null;
                            liUserCaldata.Refresh();
                        }
                        // After import, no calibration is marked in use and user calibration is
                        // turned off, so every row draws unchecked until the user picks one.
                        ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                        ControllerCalibrationSetting.UserCalibrated = false;
                        this.SetCalDataUsedStatus();
                    }
                }
            }
            else
            {
                // Reached when the folder holds no backup file matching this serial number.
                ALVENEX.UI.Components.IMessageBox.Show(ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_Temp_Msg_DBNotFound"),
                            ALVENEX.Resources.StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns the kept paths and fills fileNames with display names at the same indexes. An
        /// empty serial keeps every file and shows names without extension; otherwise only
        /// non-empty paths whose file name starts with the serial, ignoring case, are kept, and
        /// their names include the extension. Example: serial "ab12" keeps
        /// "AB12_x.tempCalibrationBack".
        /// </summary>
        private static string[] CheckControllerSNFiles(List<string> AllFiles, string sn, out string[] fileNames)
        {
            List<string> fileNameList = new List<string>();
            if (string.IsNullOrEmpty(sn))
            {
                foreach (var item in AllFiles)
                {
                    fileNameList.Add(Path.GetFileNameWithoutExtension(item));
                }
                fileNames = fileNameList.ToArray();
                return AllFiles.ToArray();
            }
            else
            {
                List<string> filePathList = new List<string>();
                foreach (var item in AllFiles)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string fileName = Path.GetFileName(item);
                        if (fileName.StartsWith(sn, System.StringComparison.OrdinalIgnoreCase))
                        {
                            fileNameList.Add(fileName);
                            filePathList.Add(item);
                        }
                    }

                }
                fileNames = fileNameList.ToArray();
                return filePathList.ToArray();
            }
        }
    }
}
