/*
 * Shows a borderless 640×480 form that asks whether to start the recovery procedure. It has a tool
 * bar at x=540 and a 440×200 prompt label at (50,140).
 */
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

using ALVENEX.UI.Components;
using System.Drawing;
using System.Windows.Forms;

namespace App.Updater
{
	public class RecoveryTipForm : ucForm
	{
        private System.ComponentModel.IContainer components = null;

        private ucToolBar toolBar = new ucToolBar();

        private ucLabel lblInfo = new ucLabel();

        /// <summary>
        /// 构造函数：｛构造｝
        /// </summary>
        public RecoveryTipForm()
        {
            InitializeComponent();

            this.SuspendLayout();
            
            //toolBar的位置和样式
            toolBar.Location = new Point(540, 0);
            // Setting Parent adds the control to the form's Controls collection, so it is drawn
            // and disposed with the form; the label below is attached the same way.
            toolBar.Parent = this;
            

            //lblInfo为创建的文本信息
            lblInfo.Size = new Size(440, 200);
            lblInfo.Location = new Point(50, 140);
            lblInfo.Text = "Do you want to start the recovery procedure?";
            lblInfo.Parent = this;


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
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RecoveryTipForm";
            this.Text = "RecoveryTipForm";
            this.ResumeLayout(false);
        }
	}
}
