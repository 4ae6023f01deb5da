namespace ALVENEX.UI.Base.Main
{
    partial class ucController
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.btnItem = new ALVENEX.Windows.Forms.ucToolButton();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSetPoint = new ALVENEX.Windows.Forms.ucLabel();
            this.btnStandby = new ALVENEX.UI.Components.ucProgressFanButton();
            this.lblExtOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.lblRefUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblExtPV = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblPV = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblTime = new ALVENEX.Windows.Forms.ucLabel();
            this.lblRefSensorName = new ALVENEX.Windows.Forms.ucLabel();
            this.lblOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.lblExRefStabled = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCurrentState = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // btnItem
            // 
            this.btnItem.IsRightBorder = true;
            this.btnItem.Location = new System.Drawing.Point(0, 4);
            this.btnItem.Name = "btnItem";
            this.btnItem.Size = new System.Drawing.Size(100, 202);
            this.btnItem.TabIndex = 1;
            this.btnItem.TransParent = true;
            this.btnItem.Tapped += new System.EventHandler(this.btnItem_Click);
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblUnit.Location = new System.Drawing.Point(455, 125);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 30);
            this.lblUnit.TabIndex = 5;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblSetPoint.Location = new System.Drawing.Point(160, 88);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Size = new System.Drawing.Size(150, 30);
            this.lblSetPoint.TabIndex = 9;
            this.lblSetPoint.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblSetPoint.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // btnStandby
            // 
            this.btnStandby.BackColor = System.Drawing.Color.Black;
            this.btnStandby.FanSpeed = 0D;
            this.btnStandby.Location = new System.Drawing.Point(550, 120);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0D;
            this.btnStandby.TabIndex = 10;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            this.btnStandby.Tapped += new System.EventHandler(this.btnControl_Click);
            // 
            // lblExtOptions
            // 
            this.lblExtOptions.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblExtOptions.Location = new System.Drawing.Point(110, 2);
            this.lblExtOptions.Name = "lblExtOptions";
            this.lblExtOptions.Size = new System.Drawing.Size(50, 30);
            this.lblExtOptions.TabIndex = 9;
            this.lblExtOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblRefUnit
            // 
            this.lblRefUnit.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblRefUnit.Location = new System.Drawing.Point(455, 34);
            this.lblRefUnit.Name = "lblRefUnit";
            this.lblRefUnit.Size = new System.Drawing.Size(55, 30);
            this.lblRefUnit.TabIndex = 5;
            this.lblRefUnit.Text = "°C";
            this.lblRefUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblRefUnit.Tapped += new System.EventHandler(this.lblRefUnit_Click);
            // 
            // lblExtPV
            // 
            this.lblExtPV.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblExtPV.Location = new System.Drawing.Point(125, 34);
            this.lblExtPV.Name = "lblExtPV";
            this.lblExtPV.Size = new System.Drawing.Size(325, 48);
            this.lblExtPV.TabIndex = 3;
            this.lblExtPV.Text = "0.0000";
            this.lblExtPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblExtPV.Tapped += new System.EventHandler(this.OnExControlClick);
            // 
            // lblPV
            // 
            this.lblPV.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblPV.Location = new System.Drawing.Point(125, 138);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(325, 58);
            this.lblPV.TabIndex = 3;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblPV.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // lblTime
            // 
            this.lblTime.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblTime.Location = new System.Drawing.Point(455, 165);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 13;
            this.lblTime.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblTime.AutoAdjustmentFont = true;
            this.lblTime.IsEllipsis = true;
            // 
            // lblRefSensorName
            // 
            this.lblRefSensorName.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblRefSensorName.IsEllipsis = true;
            this.lblRefSensorName.Location = new System.Drawing.Point(455, 0);
            this.lblRefSensorName.Name = "lblRefSensorName";
            this.lblRefSensorName.Size = new System.Drawing.Size(150, 30);
            this.lblRefSensorName.TabIndex = 9;
            this.lblRefSensorName.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblRefSensorName.Tapped += new System.EventHandler(this.OnExControlClick);
            // 
            // lblOptions
            // 
            this.lblOptions.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblOptions.Location = new System.Drawing.Point(110, 88);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 9;
            this.lblOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblExRefStabled
            // 
            this.lblExRefStabled.Location = new System.Drawing.Point(455, 64);
            this.lblExRefStabled.Name = "lblExRefStabled";
            this.lblExRefStabled.Size = new System.Drawing.Size(22, 18);
            this.lblExRefStabled.TabIndex = 14;
            this.lblExRefStabled.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblExRefStabled.Visible = false;
            // 
            // lblCurrentState
            // 
            this.lblCurrentState.AutoAdjustmentFont = true;
            this.lblCurrentState.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblCurrentState.ForeColor = ALVENEX.Resources.ThemesManager.Theme.InfoTextClr;
            this.lblCurrentState.IsEllipsis = true;
            this.lblCurrentState.Location = new System.Drawing.Point(275, 95);
            this.lblCurrentState.Name = "lblCurrentState";
            this.lblCurrentState.Size = new System.Drawing.Size(200, 20);
            this.lblCurrentState.TabIndex = 15;
            this.lblCurrentState.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // ucController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnStandby);
            this.Controls.Add(this.lblRefSensorName);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblExtOptions);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.btnItem);
            this.Controls.Add(this.lblExtPV);
            this.Controls.Add(this.lblRefUnit);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblExRefStabled);
            this.Controls.Add(this.lblCurrentState);
            this.Name = "ucController";
            this.Size = new System.Drawing.Size(640, 210);
            this.ResumeLayout(false);

        }

        #endregion

        internal ALVENEX.Windows.Forms.ucToolButton btnItem;
        internal ALVENEX.Windows.Forms.ucLabel lblUnit;
        internal ALVENEX.Windows.Forms.ucLabel lblSetPoint;
        internal ALVENEX.UI.Components.ucProgressFanButton btnStandby;
        internal ALVENEX.Windows.Forms.ucLabel lblExtOptions;
        internal ALVENEX.Windows.Forms.ucLabel lblRefUnit;
        internal ALVENEX.Windows.Forms.ucNumericLabel lblExtPV;
        internal ALVENEX.Windows.Forms.ucNumericLabel lblPV;
        internal ALVENEX.Windows.Forms.ucLabel lblTime;
        internal ALVENEX.Windows.Forms.ucLabel lblRefSensorName;
        internal ALVENEX.Windows.Forms.ucLabel lblOptions;
        internal ALVENEX.Windows.Forms.ucLabel lblExRefStabled;
        internal ALVENEX.Windows.Forms.ucLabel lblCurrentState;
    }
}
