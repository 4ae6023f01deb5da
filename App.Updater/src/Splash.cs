/*
 * Provides one lazily created, top-most, borderless window that shows a single progress message in
 * a centred label. Callers go through Entity, which creates and shows the window on first access.
 * They then call ShowMessage to replace the text.
 */
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using System.Drawing;
using ALVENEX.Resources.Themes;

namespace App.Updater
{
    public class Splash : ucForm
    {
        #region Components

        private ucLabel lblProgress;
        private System.ComponentModel.IContainer components = null;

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
            this.lblProgress = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            this.lblProgress.Alignment = ALVENEX.Windows.Forms.Alignment.TopCenter;
            this.lblProgress.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.lblProgress.ForeColor = ALVENEX.Resources.ThemesManager.Theme.ForeColor;
            this.lblProgress.Location = new System.Drawing.Point(120, 130);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(367, 165);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.Text = "FormSplash";
            this.TopMost = true;
            this.ResumeLayout(false);
        } 
        #endregion
        
        #region Instance
        /// <summary>
        /// The constructor is private, so Entity is the only way to get an instance.
        /// </summary>
        private Splash()
        {
            InitializeComponent();
        }

        static Splash _entity = null;
        public static Splash Entity
        {
            get
            {
                if (_entity == null)
                {
                    // After the first access, every later access returns this same instance.
                    _entity = new Splash();
                    _entity.Show();
                }
                return _entity;
            }
        }
        #endregion
        
        private string _Message = string.Empty;
        public void ShowMessage(string message)
        {
            _Message = message;
            lblProgress.Text = message;
            if (!this.Visible) this.Visible = true;
            // Refresh repaints at once, so the new text appears even while the calling thread
            // keeps working instead of processing window messages.
            this.Refresh();
        }      
    }
}
