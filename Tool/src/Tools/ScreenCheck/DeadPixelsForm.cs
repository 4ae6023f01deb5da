/*
 * Shows a full-screen color test. Each tap plays the touch sound and fills the screen with the
 * next color in the list. The tap after the last color closes the dialog with Cancel. Entity hands
 * out one shared instance and creates a new one after disposal; the private constructor leaves
 * Entity as the only way to get a form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace Tools.ScreenCheck
{
    public class DeadPixelsForm : ucForm
    {
        int index = 0;
        Color enableColor;
        Color[] colors = new Color[] { Color.White, Color.Red, Color.Green, Color.Black, Color.Blue };

        private DeadPixelsForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            
            this.BackColor = Color.White;

            index = 0;
            enableColor = colors[index];

            this.Click += new EventHandler(DeadPixelsForm_Click);
            this.ResumeLayout(false);
        }

        private static DeadPixelsForm entity = null;
        public static DeadPixelsForm Entity
        {
            get
            {
                if (entity == null || entity.IsDisposed)
                {
                    entity = new DeadPixelsForm();
                }
                return entity;
            }
        }

        /// <summary>
        /// index starts at 0 with enableColor already white, so the first tap repaints white. Taps
        /// two to five show red, green, black and blue, leaving index at 5. The sixth tap resets
        /// index and sets DialogResult, which closes a modal form.
        /// </summary>
        void DeadPixelsForm_Click(object sender, EventArgs e)
        {
            ALVENEX.Core.Sound.TouchSound.PlaySound();
            if (!(index > colors.Length - 1))
            {
                enableColor = colors[index];
                index++;

                this.Refresh();
            }
            else
            {

                this.index = 0;
                this.DialogResult = DialogResult.Cancel;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DeadPixelsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DeadPixelsForm";
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Draws into an off-screen bitmap: it clears to BackColor, then fills a 620×460 rectangle
        /// at (10,10). On the 640×480 client this leaves a 10-pixel border in BackColor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Bitmap map = new Bitmap(this.Width, this.Height);
            Graphics temp = Graphics.FromImage(map);
            temp.Clear(this.BackColor);
            temp.FillRectangle(new SolidBrush(enableColor), new Rectangle(10, 10, 620, 460));
            g.DrawImage(map, 0, 0);
            temp.Dispose();
            map.Dispose();
        }
    }
}
