namespace ALVENEX.UI.Setup
{
    partial class BrightnessForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.progressBar = new ALVENEX.Windows.Forms.ucProgressBar();
            this.btnDown = new ALVENEX.Windows.Forms.ucButton();
            this.btnUp = new ALVENEX.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Personalization_Brightness";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Brightness";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // progressBar
            // 
            this.progressBar.DisplayFormat = ALVENEX.Windows.Forms.DisplayFormat.Number;
            this.progressBar.Location = new System.Drawing.Point(90, 130);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 30);
            this.progressBar.TabIndex = 1;
            this.progressBar.ProgressBarValueChanged += new ALVENEX.Windows.Forms.ProgressBarValueChangedHandler(this.progressBar_ProgressBarValueChanged);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(5, 110);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(70, 70);
            this.btnDown.TabIndex = 3;
            this.btnDown.TransParent = true;
            this.btnDown.Tapped += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(465, 110);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(70, 70);
            this.btnUp.TabIndex = 4;
            this.btnUp.TransParent = true;
            this.btnUp.Tapped += new System.EventHandler(this.btnUp_Click);
            // 
            // BrightnessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BrightnessForm";
            this.Text = "ATC_Setup_BrightnessForm";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucProgressBar progressBar;
        private ALVENEX.Windows.Forms.ucButton btnDown;
        private ALVENEX.Windows.Forms.ucButton btnUp;
    }
}
