namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    partial class ucSwitchChannelControl
    {
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblChOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSwStatus = new ALVENEX.Windows.Forms.ucLabel();
            this.lblDUT = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSwitchValue2 = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSwitchValue1 = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblChOptions
            // 
            this.lblChOptions.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblChOptions.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblChOptions.Location = new System.Drawing.Point(1, 1);
            this.lblChOptions.Name = "lblChOptions";
            this.lblChOptions.Size = new System.Drawing.Size(160, 30);
            this.lblChOptions.TabIndex = 1;
            this.lblChOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblSwStatus
            // 
            this.lblSwStatus.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblSwStatus.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblSwStatus.Location = new System.Drawing.Point(134, 64);
            this.lblSwStatus.Name = "lblSwStatus";
            this.lblSwStatus.Size = new System.Drawing.Size(248, 60);
            this.lblSwStatus.TabIndex = 4;
            this.lblSwStatus.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblDUT
            // 
            this.lblDUT.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblDUT.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblDUT.Location = new System.Drawing.Point(375, 1);
            this.lblDUT.Name = "lblDUT";
            this.lblDUT.Size = new System.Drawing.Size(160, 30);
            this.lblDUT.TabIndex = 3;
            this.lblDUT.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblSwitchValue2
            // 
            this.lblSwitchValue2.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.lblSwitchValue2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblSwitchValue2.IsForwardingClickToParent = true;
            this.lblSwitchValue2.Location = new System.Drawing.Point(397, 70);
            this.lblSwitchValue2.Name = "lblSwitchValue2";
            this.lblSwitchValue2.Size = new System.Drawing.Size(130, 28);
            this.lblSwitchValue2.TabIndex = 7;
            this.lblSwitchValue2.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblSwitchValue1
            // 
            this.lblSwitchValue1.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.lblSwitchValue1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblSwitchValue1.IsForwardingClickToParent = true;
            this.lblSwitchValue1.Location = new System.Drawing.Point(397, 40);
            this.lblSwitchValue1.Name = "lblSwitchValue1";
            this.lblSwitchValue1.Size = new System.Drawing.Size(130, 28);
            this.lblSwitchValue1.TabIndex = 6;
            this.lblSwitchValue1.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // ucSwitchChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblSwStatus);
            this.Controls.Add(this.lblDUT);
            this.Controls.Add(this.lblChOptions);
            this.Controls.Add(this.lblSwitchValue2);
            this.Controls.Add(this.lblSwitchValue1);
            this.Name = "ucSwitchChannelControl";
            this.Size = new System.Drawing.Size(538, 150);
            this.ResumeLayout(false);
        }
        #endregion

        protected ALVENEX.Windows.Forms.ucLabel lblSwStatus;
        protected ALVENEX.Windows.Forms.ucLabel lblDUT;
        internal ALVENEX.Windows.Forms.ucLabel lblSwitchValue2;
        internal ALVENEX.Windows.Forms.ucLabel lblSwitchValue1;
        protected ALVENEX.Windows.Forms.ucLabel lblChOptions;
    }
}
