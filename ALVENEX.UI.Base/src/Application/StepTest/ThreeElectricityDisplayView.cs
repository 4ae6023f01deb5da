/*
 * Lays out and paints a three-section readout of A-channel, B-channel and platinum-resistance
 * values on a shared ucElectricityDisplay control. RelayOut makes the control visible and,
 * depending on IsSimpleMode, places the labels as three side-by-side columns (ShowStandard) or
 * three stacked rows (ShowSimple). OnDraw then paints two separators between the sections:
 * vertical gradient lines when the width is WIDTH_STANDARD, horizontal dashed lines when it is
 * WIDTH_SIMPLE. Every layout call writes visibility, fonts and positions afresh, so switching
 * modes only needs RelayOut to run again.
 */
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.SmartDiagnosisCenter;
using ALVENEX.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// 三路输入显示
    /// </summary>
    internal class ThreeElectricityDisplayView : ElectricityDisplayView
    {
        /// <summary>
        /// 副窗口数量
        /// </summary>
        public override int SubWndCount
        {
            // Fixed at three, one sub-window for each section laid out below.
            get { return 3; }
        }

        /// <summary>
        /// 三路输入显示
        /// </summary>
        public ThreeElectricityDisplayView(ucElectricityDisplay uElectricity)
            : base(uElectricity, ElectricityDisplayViewMode.Three)
        {

        }

        /// <summary>
        /// <para>绘制视图</para>
        /// </summary>
        public override void OnDraw(Graphics g)
        {
            // OnDraw picks its separators by the control's width, while RelayOut picks the layout
            // by IsSimpleMode, so the two only match when the width agrees with the mode; a width
            // equal to neither constant draws no separators.
            Image img = ImagesManager.GradientVLine;
            if (img != null && ElectricControl.Width == WIDTH_STANDARD)
            {
                // The line sits at one third of the width and is 148 pixels tall from y=1; a width
                // of 540, for example, puts it at x=180, just before the second column's labels at
                // x=185.
                GraphicsHelper.DrawImage(g, img, new Rectangle(ElectricControl.Width / 3, 1, img.Width, 148), new Rectangle(0, 0, img.Width, img.Height), Alignment.TopCenter);
                // Width * 2 / 3 multiplies before dividing, so with a width of 541 the line lands
                // at 360 rather than 2 * (541 / 3) = 360 by chance; for 542 it gives 361 where
                // doubling the first third would give 360.
                GraphicsHelper.DrawImage(g, img, new Rectangle(ElectricControl.Width * 2 / 3, 1, img.Width, 148), new Rectangle(0, 0, img.Width, img.Height), Alignment.TopCenter);
            }
            Image img2 = ImagesManager.DashLine;
            if (img2 != null && ElectricControl.Width == WIDTH_SIMPLE)
            {
                // Only the first 260 pixels of the dash image are used, drawn from x=5 at one
                // third of the height; a height of 120 puts the line at y=40, between the row at
                // y=5 and the row at y=45.
                GraphicsHelper.DrawImage(g, img2, new Rectangle(5, ElectricControl.Height / 3, 260, img2.Height), new Rectangle(0, 0, 260, img2.Height), Alignment.TopCenter);
                GraphicsHelper.DrawImage(g, img2, new Rectangle(5, ElectricControl.Height * 2 / 3, 260, img2.Height), new Rectangle(0, 0, 260, img2.Height), Alignment.TopCenter);
            }
        }

        /// <summary>
        /// <para>重新定位视图</para>
        /// </summary>
        public override void RelayOut()
        {
            // The control is made visible before either layout runs, so calling RelayOut is enough
            // to show the display.
            ElectricControl.Visible = true;
            if (ElectricControl.IsSimpleMode)
            {
                ShowSimple();
            }
            else
            {
                ShowStandard();
            }
        }

        /// <summary>
        /// <para>设置控件以简单方式显示</para>
        /// </summary>
        private void ShowSimple()
        {
            #region A通道

            // Row 1 of the simple layout; rows step down by 40 pixels (y=5, 45, 85) and share the
            // same x positions.
            ucLabel lbl = ElectricControl.lblCH1;
            ucLabel lblUnit = ElectricControl.lblCH1Unit;
            ucNumericLabel lblPV = ElectricControl.lblCH1PV;
            ElectricControl.lblCH1Unit.Visible = lblPV.Visible = lbl.Visible = ElectricControl.lblCH1Stabled.Visible = true;

            ucLabel lblOptions = ElectricControl.lblCH1Options;
            ucLabel lblCJC = ElectricControl.lblCH1CJC;
            // Simple mode hides the setpoint, cold-junction and options labels that ShowStandard
            // turns on, so switching back from standard mode clears them.
            ElectricControl.lblCH1SV.Visible = ElectricControl.lblCH1CJC.Visible = lblOptions.Visible = false;

            ElectricControl.lblCH1Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH1Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            // Simple rows use the very small value font; ShowStandard uses the small font for the
            // wider column layout.
            ElectricControl.lblCH1PV.Font = ThemesManager.Theme.PVVerySmallFont;
            ElectricControl.lblCH1PV.TextImageRelationStyle = TextImageRelationStyle.Overlay;

            // Within a row the value label sits 4 pixels above the name (y=1 against 5) and the
            // stable indicator 5 pixels below it, offsets repeated for each row.
            ElectricControl.lblCH1.Location = new Point(5, 5);
            ElectricControl.lblCH1Unit.Location = new Point(185, 5);
            ElectricControl.lblCH1Stabled.Location = new Point(230, 10);
            ElectricControl.lblCH1PV.Location = new Point(55, 1);
            ElectricControl.lblCH1Unit.Alignment = Alignment.TopCenter;
            #endregion

            #region B通道

            lbl = ElectricControl.lblCH2;
            lblUnit = ElectricControl.lblCH2Unit;
            lblPV = ElectricControl.lblCH2PV;
            ElectricControl.lblCH2Unit.Visible = lblPV.Visible = lbl.Visible = ElectricControl.lblCH2Stabled.Visible = true;

            lblOptions = ElectricControl.lblCH2Options;
            lblCJC = ElectricControl.lblCH2CJC;
            ElectricControl.lblCH2SV.Visible = ElectricControl.lblCH2CJC.Visible = lblOptions.Visible = false;

            ElectricControl.lblCH2Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH2Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblCH2PV.Font = ThemesManager.Theme.PVVerySmallFont;
            ElectricControl.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.Overlay;

            ElectricControl.lblCH2.Location = new Point(5, 45);
            ElectricControl.lblCH2Unit.Location = new Point(185, 45);
            ElectricControl.lblCH2Stabled.Location = new Point(230, 50);
            ElectricControl.lblCH2PV.Location = new Point(55, 41);
            ElectricControl.lblCH2Unit.Alignment = Alignment.TopCenter;
            #endregion

            #region 铂电阻

            // The reference row has no stable, options, cold-junction or setpoint labels set here,
            // so only its name, value and unit are touched.
            lbl = ElectricControl.lblRef;
            lblPV = ElectricControl.lblRefPV;
            ElectricControl.lblRefUnit.Visible = lblPV.Visible = lbl.Visible = true;

            ElectricControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblRefPV.Font = ThemesManager.Theme.PVVerySmallFont;
            ElectricControl.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.Overlay;

            ElectricControl.lblRef.Location = new Point(5, 85);
            ElectricControl.lblRefPV.Location = new Point(55, 81);
            ElectricControl.lblRefUnit.Location = new Point(185, 85);
            ElectricControl.lblRefUnit.Alignment = Alignment.TopCenter;

            #endregion
        }

        /// <summary>
        /// <para>设置控件以标准方式显示</para>
        /// </summary>
        private void ShowStandard()
        {
            #region A通道

            // Column 1 of the standard layout; the columns start at x=5, 185 and 365, 180 pixels
            // apart, and each uses the same offsets from its start.
            ucLabel lbl = ElectricControl.lblCH1;
            ucLabel lblUnit = ElectricControl.lblCH1Unit;
            ucLabel lblOptions = ElectricControl.lblCH1Options;
            ucNumericLabel lblPV = ElectricControl.lblCH1PV;
            ElectricControl.lblCH1Unit.Visible = lblPV.Visible = lbl.Visible = lblOptions.Visible = lblUnit.Visible = ElectricControl.lblCH1Stabled.Visible = true;
            // Cold-junction and setpoint visibility come from the channel entity only when the
            // layout runs, so a later change to those flags shows up only after another RelayOut.
            ElectricControl.lblCH1CJC.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHA.CJCVisible;
            ElectricControl.lblCH1SV.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHA.SVVisible;

            ElectricControl.lblCH1Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH1Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblCH1PV.Font = ThemesManager.Theme.PVSmallFont;
            ElectricControl.lblCH1PV.TextImageRelationStyle = TextImageRelationStyle.Overlay;

            // The options label shows the channel entity's Name as read at layout time.
            ElectricControl.lblCH1Options.Text = ALVENEX.Module.Electric.Electricity.Entity.CHA.Name;

            // Offsets inside a column: name at y=1, cold junction at y=35, value and unit on y=70
            // (value at x+10, unit at x+130), stable indicator at x+145, y=100, setpoint at y=115.
            ElectricControl.lblCH1.Location = new Point(5, 1);
            ElectricControl.lblCH1CJC.Location = new Point(5, 35);
            ElectricControl.lblCH1Options.Location = new Point(50, 1);
            ElectricControl.lblCH1SV.Location = new Point(5, 115);
            ElectricControl.lblCH1Unit.Location = new Point(135, 70);
            ElectricControl.lblCH1Stabled.Location = new Point(150, 100);
            ElectricControl.lblCH1PV.Location = new Point(15, 70);
            #endregion

            #region B通道

            // Column 2 repeats column 1 with every x shifted by 180 and reads its flags and name
            // from CHB instead of CHA.
            lbl = ElectricControl.lblCH2;
            lblUnit = ElectricControl.lblCH2Unit;
            lblOptions = ElectricControl.lblCH2Options;
            lblPV = ElectricControl.lblCH2PV;
            ElectricControl.lblCH2Unit.Visible = lblPV.Visible = lbl.Visible = lblOptions.Visible = lblUnit.Visible = ElectricControl.lblCH2Stabled.Visible = true;
            ElectricControl.lblCH2CJC.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHB.CJCVisible;
            ElectricControl.lblCH2SV.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHB.SVVisible;

            ElectricControl.lblCH2Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH2Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblCH2PV.Font = ThemesManager.Theme.PVSmallFont;
            ElectricControl.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.Overlay;

            ElectricControl.lblCH2Options.Text = ALVENEX.Module.Electric.Electricity.Entity.CHB.Name;

            ElectricControl.lblCH2.Location = new Point(185, 1);
            ElectricControl.lblCH2CJC.Location = new Point(185, 35);
            ElectricControl.lblCH2Options.Location = new Point(230, 1);
            ElectricControl.lblCH2SV.Location = new Point(185, 115);
            ElectricControl.lblCH2Unit.Location = new Point(315, 70);
            ElectricControl.lblCH2Stabled.Location = new Point(330, 100);
            ElectricControl.lblCH2PV.Location = new Point(195, 70);
            #endregion

            #region 铂电阻

            // The reference column sets only name, value and unit, leaving its other labels as
            // they were.
            lbl = ElectricControl.lblRef;
            lblPV = ElectricControl.lblRefPV;
            ElectricControl.lblRefUnit.Visible = lblPV.Visible = lbl.Visible = true;

            ElectricControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblRefPV.Font = ThemesManager.Theme.PVSmallFont;
            ElectricControl.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.Overlay;

            ElectricControl.lblRef.Location = new Point(365, 1);
            ElectricControl.lblRefPV.Location = new Point(375, 70);
            // x=495 is the column start 365 plus the same 130 unit offset used by the two channel
            // columns.
            ElectricControl.lblRefUnit.Location = new Point(495, 70);
            #endregion
        }
    }
}
