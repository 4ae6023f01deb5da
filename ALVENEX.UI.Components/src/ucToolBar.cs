/*
 * Draws a 100-by-480 vertical button strip and sets up its two buttons for the form's role. The
 * TitleButtons setter chooses the image, DialogResult and visibility of the top and bottom
 * buttons. Forms that need their own behaviour reach a button through TopButton or BottomButton
 * and attach handlers or change its result. OnPaint fills the strip with the theme colour and
 * draws a thin edge down its left side.
 */
using System.Drawing;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Components
{
    public class ucToolBar : ucPanel
    {
        private System.ComponentModel.IContainer components = null;
        private ucToolButton btnTop;
        private ucToolButton btnBottom;

        public ucToolBar()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.BackColor = ThemesManager.Theme.ToolBarBackClr;

            // Assigning the property, even to the field's initial value, runs the setter's switch,
            // so both buttons get their Cancel and Ok images and results at construction.
            this.TitleButtons = TitleButtons.CancelOk;

            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnTop = new ucToolButton();
            this.btnBottom = new ucToolButton();
            this.SuspendLayout();
            // 
            // btnTop
            // 
            this.btnTop.IsDownBorder = true;
            this.btnTop.Location = new System.Drawing.Point(4, 0);
            this.btnTop.Name = "btnTop";
            this.btnTop.Size = new System.Drawing.Size(90, 80);
            this.btnTop.TabIndex = 0;
            this.btnTop.TransParent = true;
            // 
            // btnBottom
            // 
            this.btnBottom.IsUpBorder = true;
            this.btnBottom.Location = new System.Drawing.Point(4, 399);
            this.btnBottom.Name = "btnBottom";
            this.btnBottom.Size = new System.Drawing.Size(90, 80);
            this.btnBottom.TabIndex = 1;
            this.btnBottom.TransParent = true;
            // 
            // ucToolBar
            // 
            this.Controls.Add(this.btnBottom);
            this.Controls.Add(this.btnTop);
            this.Name = "ucToolBar";
            this.Size = new System.Drawing.Size(100, 480);
            this.ResumeLayout(false);
        }

        public string LocalizableTitleKeyword { get; set; }

        /// <summary>
        /// Follows the WinForms designer ShouldSerialize convention: the keyword is written to
        /// designer code only when it is non-empty.
        /// </summary>
        private bool ShouldSerializeLocalizableTitleKeyword()
        {
            return !string.IsNullOrEmpty(this.LocalizableTitleKeyword);
        }

        private TitleButtons _titleButtons = TitleButtons.CancelOk;
        /// <summary>
        /// Every case gives the top button a Cancel result and shows it; the cases differ in the
        /// top image and in how the bottom button is set up.
        /// </summary>
        public TitleButtons TitleButtons
        {
            get { return this._titleButtons; }
            set
            {
                _titleButtons = value;
                // Cases that hide the bottom button leave its Image untouched, and a value not
                // listed here is stored but changes no button.
                switch (_titleButtons)
                {
                    case TitleButtons.Back:
                        this.btnTop.Image = ImagesManager.Back;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        // Resetting the bottom result to None keeps an OK result from an earlier
                        // layout, such as the constructor's CancelOk, from carrying over.
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.None;
                        this.btnBottom.Visible = false;
                        break;
                    case TitleButtons.Cancel:
                        this.btnTop.Image = ImagesManager.Cancel;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.None;
                        this.btnBottom.Visible = false;
                        break;
                    case TitleButtons.BackOk:
                        this.btnTop.Image = ImagesManager.Back;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        this.btnBottom.Image = ImagesManager.Ok;
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.OK;
                        this.btnBottom.Visible = true;
                        break;
                    case TitleButtons.CancelOk:
                        this.btnTop.Image = ImagesManager.Cancel;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        this.btnBottom.Image = ImagesManager.Ok;
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.OK;
                        this.btnBottom.Visible = true;
                        break;
                    // The bottom button is shown with no result and keeps whatever image it
                    // already had, so the form must supply both image and handler.
                    case TitleButtons.LeftBackRightCustom:
                        this.btnTop.Image = ImagesManager.Back;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.None;
                        this.btnBottom.Visible = true;
                        break;
                    case TitleButtons.LeftCancelRightCustom:
                        this.btnTop.Image = ImagesManager.Cancel;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        this.btnBottom.Image = null;
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.None;
                        this.btnBottom.Visible = true;
                        break;
                    // The top button goes back until the form gives it its own image and handler;
                    // the bottom one is hidden until the form shows it with its own.
                    case TitleButtons.LeftCustomRightCustom:
                        this.btnTop.Image = ImagesManager.Back;
                        this.btnTop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.btnTop.Visible = true;
                        this.btnBottom.Image = null;
                        this.btnBottom.DialogResult = System.Windows.Forms.DialogResult.None;
                        this.btnBottom.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// CancelOk is what the constructor sets, so only other layouts are written to designer
        /// code.
        /// </summary>
        private bool ShouldSerializeTitleButtons()
        {
            return (this._titleButtons != TitleButtons.CancelOk);
        }

        /// <summary>
        /// Exposed as ucButton so forms can attach Tapped handlers or override DialogResult, as
        /// TimeEditForm does with the bottom button.
        /// </summary>
        public ucButton BottomButton
        {
            get { return this.btnBottom; }
        }

        public ucButton TopButton
        {
            get { return this.btnTop; }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Drawing goes to an off-screen bitmap sized to the control on each paint, and a
            // single DrawImage then copies it to the screen. The strip therefore appears as one
            // finished frame.
            Bitmap bufferBmp = new Bitmap(this.Width, this.Height);
            Graphics gBmp = Graphics.FromImage(bufferBmp);
            gBmp.Clear(this.BackColor);

            // When Utility.IsRunTime is true, a gradient image is drawn into a 2-pixel-wide
            // rectangle down the left edge; otherwise a plain line in the theme border colour is
            // drawn instead.
            if (Utility.IsRunTime)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(gBmp, ImagesManager.GradientVLine, new Rectangle(0, 0, 2, this.Height));
            }
            else
            {
                int penWidth = 1;
                Color clr = ThemesManager.Theme.ToolBarBorderClr;
                Pen pen = new Pen(clr, penWidth);
                // The x coordinate (penWidth + 1) / 2 is 1 for a 1-pixel pen, keeping the line
                // just inside the strip's left edge.
                gBmp.DrawLine(pen, (penWidth + 1) / 2, 0, (penWidth + 1) / 2, this.Height);
                pen.Dispose();
            }

            e.Graphics.DrawImage(bufferBmp, 0, 0);

            gBmp.Dispose();
            bufferBmp.Dispose();
        }
    }
}
