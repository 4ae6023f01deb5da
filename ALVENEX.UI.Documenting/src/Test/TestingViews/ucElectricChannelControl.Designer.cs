namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    partial class ucElectricChannelControl
    {
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblChOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblValue = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblDUT = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCJC = new ALVENEX.Windows.Forms.ucLabel();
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
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblUnit.Location = new System.Drawing.Point(349, 47);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 40);
            this.lblUnit.TabIndex = 2;
            this.lblUnit.Text = "Unit";
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblValue
            // 
            this.lblValue.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblValue.Font = new System.Drawing.Font("Arial", 46F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(110, 50);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(220, 60);
            this.lblValue.TabIndex = 7;
            this.lblValue.Text = "------";
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblDUT
            // 
            this.lblDUT.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblDUT.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblDUT.Location = new System.Drawing.Point(375, 1);
            this.lblDUT.Name = "lblDUT";
            this.lblDUT.Size = new System.Drawing.Size(160, 30);
            this.lblDUT.TabIndex = 1;
            this.lblDUT.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblCJC
            // 
            this.lblCJC.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblCJC.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblCJC.Location = new System.Drawing.Point(403, 118);
            this.lblCJC.Name = "lblCJC";
            this.lblCJC.Size = new System.Drawing.Size(130, 25);
            this.lblCJC.TabIndex = 8;
            this.lblCJC.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblCJC.Visible = false;
            // 
            // ucElectricChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblDUT);
            this.Controls.Add(this.lblChOptions);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblCJC);
            this.Name = "ucElectricChannelControl";
            this.Size = new System.Drawing.Size(538, 150);
            this.ResumeLayout(false);
        }
        #endregion

        protected ALVENEX.Windows.Forms.ucLabel lblUnit;
        protected ALVENEX.Windows.Forms.ucNumericLabel lblValue;
        protected ALVENEX.Windows.Forms.ucLabel lblDUT;
        internal ALVENEX.Windows.Forms.ucLabel lblCJC;
        protected ALVENEX.Windows.Forms.ucLabel lblChOptions;
    }
}
