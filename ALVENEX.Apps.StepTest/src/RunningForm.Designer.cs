using ALVENEX.UI.Base.Application.StepTest;
using ALVENEX.UI.Components;

namespace ALVENEX.Apps.StepTest
{
    partial class RunningForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucControllerOperate controllerOperate;

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.controllerOperate = new ALVENEX.UI.Base.Application.StepTest.ucControllerOperate();
            this.SuspendLayout();
            //
            // titleBar
            //
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_StepTest";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Step Test";
            //
            // toolBar
            //
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            //
            // controllerOperate
            //
            this.controllerOperate.Location = new System.Drawing.Point(0, 60);
            this.controllerOperate.Name = "controllerOperate";
            this.controllerOperate.Size = new System.Drawing.Size(540, 330);
            //
            // RunningForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.controllerOperate);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RunningForm";
            this.Text = "RunningForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
