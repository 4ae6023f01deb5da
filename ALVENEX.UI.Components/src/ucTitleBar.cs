/*
 * Draws a themed title strip: the title text, an optional image to the left of the text, and a
 * bottom line. All of it is painted into an off-screen bitmap in OnPaint and copied to the screen
 * in one step. Title resolves through LocalizableTitleKeyword and StringsManager before falling
 * back to plain text, and the wrapping, font-shrinking and end-ellipsis options change how the
 * text is measured and drawn. The ShouldSerialize methods tell the designer which properties
 * differ from their defaults. A Home button, created hidden, calls the static BackToMain, which
 * walks the window z-order and posts WM_CLOSE to windows of one class, with IgnoreFormList
 * patterns checked against their captions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using SelreFen.OS;
using System.Windows.Forms;
using ALVENEX.Core;
using SelreFen.IO.Log;
using System.Text.RegularExpressions;
using System.Linq;
using ALVENEX.Windows.Drawing;

namespace ALVENEX.UI.Components
{
    public class ucTitleBar : ucUserControl
    {
        private ucToolButton btnHome;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets the bottom border, the default Lucida Sans Unicode 14pt bold font that
        /// ShouldSerializeFont compares against, and the theme colors; BorderColor is taken from
        /// the theme only in design mode.
        /// </summary>
        public ucTitleBar()
        {
            this.InitializeComponent();

            this.SuspendLayout();

            //设定边框
            this.Border = true;

            //初始化字体
            this.Font = new Font("Lucida Sans Unicode", 14f, FontStyle.Bold);

            //设置背景
            this.BackColor = ThemesManager.Theme.TitleBackClr;
            this.ForeColor = ThemesManager.Theme.TitleBarForeClr;

            if (ucUserControl.IsDesignMode)
                this.BorderColor = ThemesManager.Theme.TitleBarBorderClr;

            this.ResumeLayout(false);
        }


        private Alignment alignment = Alignment.MiddleCenter;

        [Category("Windows Forms"), Browsable(true)]
        public Alignment Alignment
        {
            get { return this.alignment; }
            set { this.alignment = value; }
        }

        private Image _image = null;

        [Category("Windows Forms"), Browsable(true)]
        public Image Image
        {
            get { return this._image; }
            // Setting Image repaints at once, whereas Alignment, Wrapped, IsEllipsis and
            // AutoAdjustmentFont take effect only at the next paint.
            set { this._image = value; this.Refresh(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ucButton ButtonHome
        {
            get { return this.btnHome; }
        }

        /// <summary>
        /// Follows the designer's ShouldSerialize convention: Alignment is written only when it
        /// differs from MiddleCenter.
        /// </summary>
        private bool ShouldSerializeAlignment()
        {
            return this.Alignment != Alignment.MiddleCenter;
        }

        private bool autoAdjustmentFont = false;

        [Category("Windows Forms"), Browsable(true)]
        public bool AutoAdjustmentFont
        {
            get { return this.autoAdjustmentFont; }
            set { this.autoAdjustmentFont = value; }
        }

        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return this.autoAdjustmentFont;
        }

        private bool wrapped = true;

        [Category("Windows Forms"), Browsable(true)]
        [DefaultValue(true)]
        public bool Wrapped
        {
            get { return this.wrapped; }
            set { this.wrapped = value; }
        }

        /// <summary>
        /// Wrapped defaults to true, so only false is written.
        /// </summary>
        private bool ShouldSerializeWrapped()
        {
            return !this.wrapped;
        }

        private bool isEllipsis = false;

        public bool IsEllipsis
        {
            get { return this.isEllipsis; }
            set { this.isEllipsis=value; }
        }

        private bool ShouldSerializeIsEllipsis()
        {
            return this.isEllipsis;
        }

        private string text = string.Empty;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title
        {
            // A non-empty keyword wins when StringsManager resolves it to a non-empty string;
            // otherwise the plain text is returned. Setting Title does not clear the keyword, so a
            // keyword that resolves keeps hiding the text set here.
            get
            {
                if (!string.IsNullOrEmpty(this.LocalizableTitleKeyword))
                {
                    string l = StringsManager.GetString(this.LocalizableTitleKeyword);

                    if (!string.IsNullOrEmpty(l)) return l;
                }

                return this.text;
            }
            set { this.text = value; this.Refresh(); }
        }

        private bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(this.Title);
        }

        private string localKeyword = string.Empty;

        [Category("Windows Forms"), Browsable(true)]
        public string LocalizableTitleKeyword
        {
            get { return this.localKeyword; }
            set { this.localKeyword = value; this.Refresh(); }
        }

        private bool ShouldSerializeLocalizableTextKeyword()
        {
            return !string.IsNullOrEmpty(this.LocalizableTitleKeyword);
        }


        /// <summary>
        /// Returns true when the font differs in name, size or style from the constructor's
        /// default, so only custom fonts are saved.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return (!this.Font.Name.Equals("Lucida Sans Unicode") ||
                            this.Font.Size != 14f ||
                            this.Font.Style != FontStyle.Bold);
        }

        /// <summary>
        /// When this image is null, the border is drawn instead as a 2-pixel line in BorderColor
        /// along the bottom edge.
        /// </summary>
        private Image bottomLineImage = ImagesManager.GradientHLine;

        /// <summary>
        /// Everything is drawn onto a bitmap the size of the control and copied to the screen in
        /// one DrawImage call; the Graphics and the bitmap are then disposed.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Use a temporary Graphics object
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(bmp);

            #region Draw Backgroud
            // Draw to our temporary Graphics object

            // Paint Background
            graphics.Clear(this.BackColor);

            if (ucUserControl.IsDesignMode)
            {
                Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);

                Pen dashedPen = new Pen(this.BorderColor, 1f);

                dashedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                graphics.DrawRectangle(dashedPen, rect);

                dashedPen.Dispose();
            }
            #endregion

            #region Draw Border
            if (this.Border)
            {
                if (bottomLineImage != null)
                {
                    // Centers the line image and lifts it one pixel off the bottom; for example,
                    // Width 540 and an image 500 wide give xPos 20.
                    int xPos = (this.Width - bottomLineImage.Width) / 2;
                    int yPos = this.Height - bottomLineImage.Height - 1;

                    //绘制底线
                    GraphicsHelper.DrawImageWithDefaultColorKey(graphics, bottomLineImage,
                         new Rectangle(xPos, yPos, bottomLineImage.Width, bottomLineImage.Height));
                }
                else
                {
                    graphics.DrawLine(new Pen(this.BorderColor, 2f), 0, Height - 1, Width, Height - 1);
                }
            }
            #endregion

            #region Draw title
            string dTitle = this.Title;
            Rectangle mRec = ClientRectangle;//扩展区域
            Rectangle oRec = mRec;//原有区域

            //根据alignment获取水平和垂直对齐
            HorizontalAlignment HoritionalAlg = GraphicsHelper.HorizonAlign(Alignment);
            VerticalAlignment VerticalAlg = GraphicsHelper.VerticalAlign(Alignment);

            // This is the image's right anchor when there is no title: for Width 540, pos is 296,
            // so a 32-pixel-wide image starts at x 259.
            int pos = (Width + 52) / 2;

            


            if (!string.IsNullOrEmpty(dTitle))
            {
                Font useFont = this.Font;

                Color dTxtClr = this.ForeColor;
                // Wrapped text is measured by Native.MeasureString against the client rectangle;
                // unwrapped text is measured by GDI+ with no bounds.
                Size TxtSize = Size.Empty;
                //perform the wrapped behavior

                if (Wrapped)
                    TxtSize = Native.MeasureString(this.Handle, dTitle, mRec, useFont);
                else
                    TxtSize = graphics.MeasureString(dTitle, useFont).ToSize();

                bool fontChanged = false;

                //check the wrapped and behavior
                if (AutoAdjustmentFont)
                {
                    // Shrinks the font one point at a time until the text fits within 95% of the
                    // width; at Width 540 that limit is 513 pixels. Below 9 points it remeasures
                    // and stops, so starting from the default 14pt the smallest size tried is 8pt.
                    while (TxtSize.Width > (Width * 0.95f))
                    {
                        if (useFont.Size < 9f)
                        {
                            if (Wrapped)
                                TxtSize = Native.MeasureString(this.Handle, dTitle, mRec, useFont);
                            else
                                TxtSize = graphics.MeasureString(dTitle, useFont).ToSize();
                            break;
                        }
                        else
                        {
                            // Each step creates a new Font; fontChanged records that useFont is no
                            // longer the control's own Font.
                            useFont = new Font(useFont.Name, useFont.Size - 1, useFont.Style);

                            if (Wrapped)
                                TxtSize = Native.MeasureString(this.Handle, dTitle, mRec, useFont);
                            else
                                TxtSize = graphics.MeasureString(dTitle, useFont).ToSize();

                            fontChanged = true;
                        }
                    }
                }

                if (isEllipsis)
                {
                    // Builds the DrawText flags from the alignment: end ellipsis always, plus
                    // center or right horizontally, and vertical center or bottom; left and top
                    // add nothing.
                    int flags = (int)Native.DrawTextFlags.DT_END_ELLIPSIS;

                    if (HoritionalAlg == HorizontalAlignment.Center)
                        flags |= (int)Native.DrawTextFlags.DT_CENTER;
                    else if (HoritionalAlg == HorizontalAlignment.Right)
                        flags |= (int)Native.DrawTextFlags.DT_RIGHT;
                    else
                        flags = flags;


                    if (VerticalAlg == VerticalAlignment.Middle)
                        flags |= (int)Native.DrawTextFlags.DT_VCENTER;
                    else if (VerticalAlg == VerticalAlignment.Top)
                        flags = flags;
                    else
                        flags |= (int)Native.DrawTextFlags.DT_BOTTOM;

                    Native.DrawText(graphics, dTitle, useFont, this.ForeColor, mRec, flags);

                    // DrawText places the text in the whole bar by the alignment flags; its left
                    // edge becomes the image's right edge, as below.
                    pos = mRec.X + Math.Max(0, HoritionalAlg == HorizontalAlignment.Center ? (mRec.Width - TxtSize.Width) / 2 : HoritionalAlg == HorizontalAlignment.Right ? mRec.Width - TxtSize.Width : 0);
                }
                else
                {
                    Brush drawBrush = new SolidBrush(dTxtClr);

                    StringFormat drawFormat = new StringFormat();
                    drawFormat.FormatFlags |= StringFormatFlags.NoClip;

                    int offsetX = 0;

                    if (HoritionalAlg == HorizontalAlignment.Center)
                    {
                        drawFormat.Alignment = StringAlignment.Center;
                        // Offsets place the measured text inside the client rectangle; a negative
                        // horizontal offset, from text wider than the control, is clamped to 0.
                        offsetX = (oRec.Width - TxtSize.Width) / 2;
                    }
                    else if (HoritionalAlg == HorizontalAlignment.Left)
                    {
                        drawFormat.Alignment = StringAlignment.Near;
                        offsetX = 2;
                    }
                    else
                    {
                        drawFormat.Alignment = StringAlignment.Far;
                        offsetX = oRec.Width - TxtSize.Width - 2;
                    }

                    if (offsetX < 0) offsetX = 0;

                    drawFormat.LineAlignment = StringAlignment.Near;

                    int offsetY = 0;

                    if (VerticalAlg == VerticalAlignment.Middle)
                    {
                        // Vertical offsets are not clamped, so text taller than the control starts
                        // above its top edge.
                        offsetY = (oRec.Height - TxtSize.Height) / 2;
                    }
                    else if (VerticalAlg == VerticalAlignment.Top)
                    {
                        offsetY = 2;
                    }
                    else
                    {
                        offsetY = oRec.Height - TxtSize.Height - 2;
                    }

                    // The drawing rectangle takes the text's measured size, narrowed to the
                    // control width; for example, centering text 200 wide in a width of 540 gives
                    // X 170.
                    mRec = new Rectangle(oRec.Left + offsetX, oRec.Top + offsetY,
                                                                               mRec.Width > TxtSize.Width ? TxtSize.Width : mRec.Width,
                                                                               TxtSize.Height);



                    graphics.DrawString(dTitle, useFont, drawBrush, mRec, drawFormat);

                    // The text's left edge becomes the anchor for the image, which is drawn 5
                    // pixels to its left.
                    pos = mRec.X;

                    drawBrush.Dispose();

                    // Only a font created by the shrink loop is disposed; the control's own Font
                    // stays in use.
                    if (fontChanged)
                        useFont.Dispose();
                }
            }
            #endregion

            #region Draw Image

            if (Image != null)
            {
                ImageAttributes tmpAttr = new ImageAttributes();

                // The key color picked from the image is made transparent, because SetColorKey
                // with equal low and high values covers exactly that one color.
                Color missingColor = ImageHelper.BackgroundKeyColor(Image);

                tmpAttr.SetColorKey(missingColor, missingColor);


                // The image is drawn at the top edge at its natural size, with its right edge 5
                // pixels left of pos.
                graphics.DrawImage(Image,
                                               new Rectangle(pos - Image.Width - 5, 0, Image.Width, Image.Height),
                                               0, 0, Image.Width, Image.Height,
                                               GraphicsUnit.Pixel,
                                               tmpAttr);
            }
            #endregion

            //Draw to form
            e.Graphics.DrawImage(bmp, 0, 0);

            //Release all Graphics object
            graphics.Dispose();
            bmp.Dispose();
        }




        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The Home button is created hidden at the top-left corner, 50 by 50 pixels; setting
        /// HomeButtonVisible shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnHome = new ALVENEX.Windows.Forms.ucToolButton();
            this.SuspendLayout();
            // 
            // btnHome
            // 
            this.btnHome.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnHome.Location = new System.Drawing.Point(2, 2);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(50, 50);
            this.btnHome.TabIndex = 0;
            this.btnHome.TransParent = false;
            this.btnHome.Image = ImagesManager.Home;
            this.btnHome.Tapped += new System.EventHandler(this.btnHome_Tapped);
            this.btnHome.Visible = false;
            // 
            // ucTitleBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnHome);
            this.Name = "ucTitleBar";
            this.Size = new System.Drawing.Size(540, 55);
            this.ResumeLayout(false);

        }
        #endregion

        [Browsable(false), ReadOnly(true), Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HomeButtonVisible
        {
            get { return this.btnHome.Visible; }
            set { this.btnHome.Visible = value; this.Refresh(); }
        }

        /// <summary>
        /// Returning false keeps HomeButtonVisible out of designer output, so the button can only
        /// be shown by setting the property at run time.
        /// </summary>
        private bool ShouldSerializeHomeButtonVisible()
        {
            return false;
        }

        private void btnHome_Tapped(object sender, EventArgs e)
        {
            BackToMain();
        }

        /// <summary>
        /// Starting from the window titled "ALVENEX", walks GW_HWNDPREV until a zero handle. It
        /// collects windows of class "#NETCF_AGL_BASE_" with their captions, then posts WM_CLOSE to
        /// them.
        /// </summary>
        internal static void BackToMain()
        {
            try
            {

                // One 256-character buffer is reused for both class names and captions, so each
                // caption is read after the class check and copied out through ToString.
                StringBuilder ClsName = new StringBuilder(256);

                Dictionary<IntPtr, string> windowsCaption = new Dictionary<IntPtr, string>();

                IntPtr hMainWindow = Native.FindWindow(null, "ALVENEX");

                while (true)
                {
                    // The walk starts from the window above the one titled ALVENEX, so that window
                    // itself is never collected or closed.
                    hMainWindow = Native.GetWindow(hMainWindow, GW.HWNDPREV);

                    if (hMainWindow.ToInt64() == 0) break;

                    Native.GetClassName(hMainWindow, ClsName, ClsName.Capacity);

                    // Only windows of this class, compared ignoring case, are candidates; other
                    // windows are skipped but the walk continues.
                    if (ClsName.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase))
                    {
                        Native.GetWindowText(hMainWindow, ClsName, ClsName.Capacity);

                        windowsCaption.Add(hMainWindow, ClsName.ToString());
                    }
                }

                // match is set to false once, before the loop, and WM_CLOSE goes to a window only
                // while match is still false.
                bool match = false;

                foreach (IntPtr h in windowsCaption.Keys.Reverse())
                {
                    foreach (string keyStr in IgnoreFormList)
                    {
                        // Patterns are unanchored and case-insensitive, so the default ATC_Menu.*
                        // matches any caption that contains atc_menu anywhere, such as one ending
                        // in ATC_MENU.
                        if (Regex.IsMatch(windowsCaption[h], keyStr, RegexOptions.IgnoreCase))
                        {
                            match = true;

                            break;
                        }
                    }

                    if (!match)
                    {
                        // PostMessage queues WM_CLOSE and returns without waiting for the window
                        // to close.
                        Native.PostMessage(h, (int)WM.CLOSE, IntPtr.Zero, IntPtr.Zero);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so tapping Home never throws to the caller.
                LogHelper.WriteError(typeof(ucTitleBar), ex.ToString());
            }
        }

        /// <summary>
        /// Static list of regex patterns shared by every title bar and checked against captions in
        /// BackToMain; any code in the assembly can add patterns.
        /// </summary>
        internal static List<string> IgnoreFormList = new List<string>();

        static ucTitleBar()
        {
            IgnoreFormList.Add("ATC_Menu.*");
        }

    }
}
