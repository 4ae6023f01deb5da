/*
 * Lays out an electricity display control in two sub-windows, each showing one of channel A,
 * channel B or the reference. RelayOut reads ViewMode (AWithB, AWithRef, BWithRef) and the
 * control's IsSimpleMode flag, calls the matching pair of Show helpers, and then hides the labels
 * of the part that is left out. The Show helpers set visibility, theme fonts and colours, and
 * fixed pixel positions on labels owned by ElectricControl. In full mode the two parts sit side by
 * side, and in simple mode they are stacked vertically. OnDraw adds a vertical divider or a
 * horizontal dashed divider, chosen by the control's exact width rather than by IsSimpleMode.
 */
namespace ALVENEX.UI.Base.Application.StepTest
{
    using System.Drawing.Imaging;

    /// <summary>
    /// 双通道显示样式
    /// </summary>
    internal class DualElectricyDisplayView : ElectricityDisplayView
    {
        /// <summary>
        /// 子窗口数量
        /// </summary>
        public override int SubWndCount
        {
            get
            {
                // Fixed at two because each mode handled by RelayOut shows exactly two parts: A
                // with B, A with reference, or B with reference.
                return 2;
            }
        }

        /// <summary>
        /// 双通道显示
        /// </summary>
        public DualElectricyDisplayView(ucElectricityDisplay uElectricity, ElectricityDisplayViewMode vMode)
            : base(uElectricity, vMode)
        {
        }

        /// <summary>
        /// 绘背景
        /// </summary>
        /// <param name="g"></param>
        public override void OnDraw(System.Drawing.Graphics g)
        {
            // 上下
            var lineHor = ALVENEX.Resources.ImagesManager.GradientVLine;
            // The vertical divider is drawn only when the width equals WIDTH_STANDARD exactly; any
            // other width, or a null image, skips it.
            if (lineHor != null && this.ElectricControl.Width == WIDTH_STANDARD)
            {
                // The destination starts at half the control's width and one pixel from the top,
                // and is 148 pixels tall; the source rectangle takes the whole image.
                ALVENEX.Windows.Forms.GraphicsHelper.DrawImage(
                    g,
                    lineHor,
                    new System.Drawing.Rectangle(this.ElectricControl.Width / 2, 1, lineHor.Width, 148),
                    new System.Drawing.Rectangle(0, 0, lineHor.Width, lineHor.Height),
                    ALVENEX.Windows.Forms.Alignment.TopCenter, (ImageAttributes)null);
            }

            // 中间虚线
            var imgDashLine = ALVENEX.Resources.ImagesManager.DashLine;
            // The dashed divider depends on the width equalling WIDTH_SIMPLE, checked apart from
            // IsSimpleMode, so the two checks must agree for the drawing to match the label
            // layout.
            if (imgDashLine != null && this.ElectricControl.Width == WIDTH_SIMPLE)
            {
                // Placed at half the control's height, starting at x = 5 and 260 pixels wide; the
                // source is cut to the image's first 260 pixels, so a narrower image gives a
                // different source area.
                ALVENEX.Windows.Forms.GraphicsHelper.DrawImage(
                    g,
                    imgDashLine,
                    new System.Drawing.Rectangle(5, this.ElectricControl.Height / 2, 260, imgDashLine.Height),
                    new System.Drawing.Rectangle(0, 0, 260, imgDashLine.Height),
                    ALVENEX.Windows.Forms.Alignment.TopCenter, (ImageAttributes)null);
            }
        }

        /// <summary>
        /// 布局
        /// </summary>
        public override void RelayOut()
        {
            // Visibility is set on every relayout, even when ViewMode matches none of the three
            // branches below; in that case no label is changed.
            this.ElectricControl.Visible = true;

            // The three mode checks are separate ifs, and since ViewMode can equal only one value,
            // at most one branch runs.
            if (this.ViewMode == ElectricityDisplayViewMode.AWithB)
            {
                // Passing true to the channel B helpers moves B so that it does not overlap A:
                // down a row in simple mode, right half in full mode.
                if (this.ElectricControl.IsSimpleMode)
                {
                    this.ShowCH1Simple();
                    this.ShowCH2Simple(true);
                }
                else
                {
                    this.ShowCH1();
                    this.ShowCH2(true);
                }
                
                // 隐藏参比
                this.ElectricControl.lblRef.Visible
                    = this.ElectricControl.lblRefPV.Visible
                    = this.ElectricControl.lblRefUnit.Visible = false;
            }

            // The reference takes the slot that B would use beside A: full-mode lblRef at x = 275
            // and simple-mode lblRef at y = 75 match B's shifted positions.
            if (this.ViewMode == ElectricityDisplayViewMode.AWithRef)
            {
                if (this.ElectricControl.IsSimpleMode)
                {
                    this.ShowCH1Simple();
                    this.ShowRefSimple();
                }
                else
                {
                    this.ShowCH1();
                    this.ShowRef();
                }
                // 隐藏通道B
                this.ElectricControl.lblCH2.Visible
                    = this.ElectricControl.lblCH2Unit.Visible
                    = this.ElectricControl.lblCH2Options.Visible
                    = this.ElectricControl.lblCH2PV.Visible
                    = this.ElectricControl.lblCH2Stabled.Visible
                    = this.ElectricControl.lblCH2CJC.Visible
                    = this.ElectricControl.lblCH2SV.Visible = false;
            }

            // Passing false keeps B at channel A's own left or upper positions, which leaves the
            // right half or lower row free for the reference.
            if (this.ViewMode == ElectricityDisplayViewMode.BWithRef)
            {
                if(this.ElectricControl.IsSimpleMode)
                { 
                    this.ShowCH2Simple(false);
                    this.ShowRefSimple();
                }
                else
                {
                    this.ShowCH2(false);
                    this.ShowRef();
                }
                // 隐藏通道A
                this.ElectricControl.lblCH1.Visible
                    = this.ElectricControl.lblCH1Unit.Visible
                    = this.ElectricControl.lblCH1Options.Visible
                    = this.ElectricControl.lblCH1PV.Visible
                    = this.ElectricControl.lblCH1Stabled.Visible
                    = this.ElectricControl.lblCH1CJC.Visible
                    = this.ElectricControl.lblCH1SV.Visible = false;
            }
        }

        /// <summary>
        /// 显示通道A
        /// </summary>
        private void ShowCH1()
        {
            // 显示电流A
            this.ElectricControl.lblCH1.Visible
                = this.ElectricControl.lblCH1Unit.Visible
                = this.ElectricControl.lblCH1Options.Visible
                = this.ElectricControl.lblCH1PV.Visible
                = this.ElectricControl.lblCH1Stabled.Visible = true;

            // 是否显示温度补偿
            this.ElectricControl.lblCH1CJC.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHA.CJCVisible;

            // 是否显示设定值
            this.ElectricControl.lblCH1SV.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHA.SVVisible;

            // 样式
            this.ElectricControl.lblCH1Unit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
            // The CJC and SV labels just above follow the CHA entity flags, so they can be hidden
            // even though the main channel labels are forced visible.
            this.ElectricControl.lblCH1Unit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH1PV.Font = ALVENEX.Resources.ThemesManager.Theme.PVVerySmallFont;
            this.ElectricControl.lblCH1PV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay; // 内容水平居中，图片在内容左边
            // The options label text is taken from the CHA entity name on each layout, so a
            // changed channel name shows after the next RelayOut.
            this.ElectricControl.lblCH1Options.Text = ALVENEX.Module.Electric.Electricity.Entity.CHA.Name; // 通道选项,可以切换电流，毫伏等等

            // 位置
            this.ElectricControl.lblCH1.Location = new System.Drawing.Point(5, 1);
            // These are fixed positions for the left half. The PV text starts at x = 65 and the
            // unit at x = 185, 120 pixels to its right.
            this.ElectricControl.lblCH1CJC.Location = new System.Drawing.Point(5, 35);
            this.ElectricControl.lblCH1Options.Location = new System.Drawing.Point(50, 1);
            this.ElectricControl.lblCH1SV.Location = new System.Drawing.Point(5, 115);
            this.ElectricControl.lblCH1Unit.Location = new System.Drawing.Point(185, 70);
            this.ElectricControl.lblCH1Stabled.Location = new System.Drawing.Point(200, 100);
            this.ElectricControl.lblCH1PV.Location = new System.Drawing.Point(65, 70);
        }

        /// <summary>
        /// 显示通道B
        /// </summary>
        private void ShowCH2(bool ch1Visible)
        {
            // These defaults equal ShowCH1's x positions, so with ch1Visible false, B occupies
            // exactly the slot that A would.
            int xChannel = 50;
            int xPV = 65;
            int xChLocation = 5;
            int xUnit = 185;
            int xStabled = 200;

            // 与通道A同时显示
            if (ch1Visible)
            {
                // Each x is shifted by 270 from the default: 50→320, 65→335, 5→275, 185→455,
                // 200→470. Only x changes; the y values below are shared by both cases.
                xChannel = 320;
                xPV = 335;
                xChLocation = 275;
                xUnit = 455;
                xStabled = 470;
            }

            // 显示通道B
            this.ElectricControl.lblCH2.Visible
                = this.ElectricControl.lblCH2Unit.Visible
                = this.ElectricControl.lblCH2Options.Visible
                = this.ElectricControl.lblCH2PV.Visible
                = this.ElectricControl.lblCH2Stabled.Visible = true;

            // 是否显示温度补偿
            this.ElectricControl.lblCH2CJC.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHB.CJCVisible;

            // 是否显示设定值
            this.ElectricControl.lblCH2SV.Visible = ALVENEX.Module.Electric.Electricity.Entity.CHB.SVVisible;

            // 样式
            this.ElectricControl.lblCH2Unit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCH2Unit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH2PV.Font = ALVENEX.Resources.ThemesManager.Theme.PVVerySmallFont;
            this.ElectricControl.lblCH2PV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay; // 内容水平居中，图片在内容左边
            this.ElectricControl.lblCH2Options.Text = ALVENEX.Module.Electric.Electricity.Entity.CHB.Name; // 通道选项,可以切换电流，毫伏等等

            // 位置
            this.ElectricControl.lblCH2.Location = new System.Drawing.Point(xChLocation, 1);
            this.ElectricControl.lblCH2CJC.Location = new System.Drawing.Point(xChLocation, 35);
            this.ElectricControl.lblCH2Options.Location = new System.Drawing.Point(xChannel, 1);
            this.ElectricControl.lblCH2SV.Location = new System.Drawing.Point(xChLocation, 115);
            this.ElectricControl.lblCH2Unit.Location = new System.Drawing.Point(xUnit, 70);
            this.ElectricControl.lblCH2Stabled.Location = new System.Drawing.Point(xStabled, 100);
            this.ElectricControl.lblCH2PV.Location = new System.Drawing.Point(xPV, 70);
        }

        /// <summary>
        /// 显示参比
        /// </summary>
        private void ShowRef()
        {
            // 显示参比部分
            this.ElectricControl.lblRef.Visible
                = this.ElectricControl.lblRefPV.Visible
                = this.ElectricControl.lblRefUnit.Visible = true;

            // 样式
            this.ElectricControl.lblRefUnit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblRefUnit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitMediumFont;
            // The reference value uses PVSmallFont, while the channel values use PVVerySmallFont.
            this.ElectricControl.lblRefPV.Font = ALVENEX.Resources.ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblRefPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay; // 内容水平居中，图片在内容左边

            // 位置
            this.ElectricControl.lblRef.Location = new System.Drawing.Point(275, 1);
            this.ElectricControl.lblRefPV.Location = new System.Drawing.Point(335, 70);
            this.ElectricControl.lblRefUnit.Location = new System.Drawing.Point(455, 70);
        }

        /// <summary>
        /// 显示通道A（简洁模式）
        /// </summary>
        private void ShowCH1Simple()
        {
            // 显示电流A
            this.ElectricControl.lblCH1.Visible
                = this.ElectricControl.lblCH1Unit.Visible
                = this.ElectricControl.lblCH1PV.Visible
                = this.ElectricControl.lblCH1Stabled.Visible = true;

            // 隐藏通道选项
            this.ElectricControl.lblCH1Options.Visible = false;

            // 是否显示温度补偿
            this.ElectricControl.lblCH1CJC.Visible = false;

            // 是否显示设定值
            this.ElectricControl.lblCH1SV.Visible = false;

            // 样式
            this.ElectricControl.lblCH1Unit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
            // Simple mode forces options, CJC and SV hidden whatever the CHA flags say, and it
            // does not set the options text.
            this.ElectricControl.lblCH1Unit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH1PV.Font = ALVENEX.Resources.ThemesManager.Theme.PVVerySmallFont;
            this.ElectricControl.lblCH1PV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay; // 内容水平居中，图片在内容左边

            // 位置
            this.ElectricControl.lblCH1.Location = new System.Drawing.Point(5, 15);
            // The unit shares lblCH1's y of 15 and is set below to TopCenter alignment, which
            // full-mode ShowCH1 does not set.
            this.ElectricControl.lblCH1Unit.Location = new System.Drawing.Point(185, 15);
            this.ElectricControl.lblCH1Stabled.Location = new System.Drawing.Point(230, 20);
            this.ElectricControl.lblCH1PV.Location = new System.Drawing.Point(55, 11);

            // 垂直靠上
            this.ElectricControl.lblCH1Unit.Alignment = ALVENEX.Windows.Forms.Alignment.TopCenter;
        }

        /// <summary>
        /// 显示通道B（简洁模式）
        /// </summary>
        private void ShowCH2Simple(bool ch1Visible)
        {
            // 显示通道B
            this.ElectricControl.lblCH2.Visible
                = this.ElectricControl.lblCH2Unit.Visible
                = this.ElectricControl.lblCH2PV.Visible
                = this.ElectricControl.lblCH2Stabled.Visible = true;

            // 隐藏通道选项
            this.ElectricControl.lblCH2Options.Visible = false;

            // 是否显示温度补偿
            this.ElectricControl.lblCH2CJC.Visible = false;

            // 是否显示设定值
            this.ElectricControl.lblCH2SV.Visible = false;

            // 定位
            int yCH2 = 15;
            // These defaults equal ShowCH1Simple's y values, so without A, B sits on the upper
            // row.
            int yPV = 11;
            int yStabe = 20;

            if (ch1Visible)
            {
                // With A shown, each y moves down by 60 (15→75, 11→71, 20→80), while x stays the
                // same as A's, which stacks B under A.
                yCH2 = 75;
                yPV = 71;
                yStabe = 80;
            }

            // 样式
            this.ElectricControl.lblCH2Unit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCH2Unit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH2PV.Font = ALVENEX.Resources.ThemesManager.Theme.PVVerySmallFont;
            this.ElectricControl.lblCH2PV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay; // 内容水平居中，图片在内容左边

            // 位置
            this.ElectricControl.lblCH2.Location = new System.Drawing.Point(5, yCH2);
            // The unit uses yCH2 rather than yPV, so it lines up with the channel label, as in
            // ShowCH1Simple.
            this.ElectricControl.lblCH2Unit.Location = new System.Drawing.Point(185, yCH2);
            this.ElectricControl.lblCH2Stabled.Location = new System.Drawing.Point(230, yStabe);
            this.ElectricControl.lblCH2PV.Location = new System.Drawing.Point(55, yPV);

            // 垂直靠上
            this.ElectricControl.lblCH2Unit.Alignment = ALVENEX.Windows.Forms.Alignment.TopCenter;
        }

        /// <summary>
        /// 显示参比（简洁模式）
        /// </summary>
        private void ShowRefSimple()
        {
            // 显示参比部分
            this.ElectricControl.lblRef.Visible
                = this.ElectricControl.lblRefPV.Visible
                = this.ElectricControl.lblRefUnit.Visible = true;

            // 样式
            this.ElectricControl.lblRefUnit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblRefUnit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitMediumFont;
            // As in full mode, the reference value uses PVSmallFont rather than the channel value
            // font.
            this.ElectricControl.lblRefPV.Font = ALVENEX.Resources.ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblRefPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay; // 内容水平居中，图片在内容左边

            // 位置
            this.ElectricControl.lblRef.Location = new System.Drawing.Point(5, 75);
            this.ElectricControl.lblRefPV.Location = new System.Drawing.Point(55, 71);
            this.ElectricControl.lblRefUnit.Location = new System.Drawing.Point(185, 75);

            // 垂直靠上
            this.ElectricControl.lblRefUnit.Alignment = ALVENEX.Windows.Forms.Alignment.TopCenter;
        }
    }
}
