using System;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Base
{
    public class ucControllerMenu : ucMenu
    {
        public ucControllerMenu()
        {
            InitializeComponent();

            this.SuspendLayout();
            this.BackColor = ALVENEX.Resources.ThemesManager.Theme.BackColor;
            this.ResumeLayout(false);
        }
        #region IDisposable 成员

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuAutoStep = new ALVENEX.Windows.Forms.ucMenuItem();
            this.menuSeparateLine1 = new ALVENEX.Windows.Forms.ucMenuSeparateLine();
            this.menuDisplay = new ALVENEX.Windows.Forms.ucMenuItem();
            this.menuSeparateLine2 = new ALVENEX.Windows.Forms.ucMenuSeparateLine();
            this.menuManualControl = new ALVENEX.Windows.Forms.ucMenuItem();
            this.menuSeparateLine3 = new ALVENEX.Windows.Forms.ucMenuSeparateLine();
            this.menuRapidCooling = new ALVENEX.Windows.Forms.ucMenuItem();
            this.SuspendLayout();
            // 
            // menuAutoStep
            // 
            this.menuAutoStep.AutoAdjustmentFont = true;
            this.menuAutoStep.ClickedHandler = null;
            this.menuAutoStep.LocalizableTextKeyword = "ToolsMenu_AutoStep";
            this.menuAutoStep.Location = new System.Drawing.Point(10, 63);
            this.menuAutoStep.Name = "menuAutoStep";
            this.menuAutoStep.Size = new System.Drawing.Size(220, 59);
            this.menuAutoStep.TabIndex = 3;
            this.menuAutoStep.Text = "Step";
            // 
            // menuSeparateLine1
            // 
            this.menuSeparateLine1.Location = new System.Drawing.Point(10, 60);
            this.menuSeparateLine1.Name = "menuSeparateLine1";
            this.menuSeparateLine1.Size = new System.Drawing.Size(217, 2);
            this.menuSeparateLine1.TabIndex = 2;
            this.menuSeparateLine1.Text = "ucMenuSeparateLine2";
            // 
            // menuDisplay
            // 
            this.menuDisplay.AutoAdjustmentFont = true;
            this.menuDisplay.ClickedHandler = null;
            this.menuDisplay.LocalizableTextKeyword = "ToolsMenu_Collapse";
            this.menuDisplay.Location = new System.Drawing.Point(10, 1);
            this.menuDisplay.Name = "menuDisplay";
            this.menuDisplay.Size = new System.Drawing.Size(220, 59);
            this.menuDisplay.TabIndex = 1;
            this.menuDisplay.Text = "Collapse";
            // 
            // menuSeparateLine2
            // 
            this.menuSeparateLine2.Location = new System.Drawing.Point(10, 123);
            this.menuSeparateLine2.Name = "menuSeparateLine2";
            this.menuSeparateLine2.Size = new System.Drawing.Size(217, 2);
            this.menuSeparateLine2.TabIndex = 6;
            this.menuSeparateLine2.Text = "ucMenuSeparateLine3";
            // 
            // menuManualControl
            // 
            this.menuManualControl.AutoAdjustmentFont = true;
            this.menuManualControl.ClickedHandler = null;
            this.menuManualControl.LocalizableTextKeyword = "ToolsMenu_ManualControl";
            this.menuManualControl.Location = new System.Drawing.Point(10, 125);
            this.menuManualControl.Name = "menuManualControl";
            this.menuManualControl.Size = new System.Drawing.Size(220, 59);
            this.menuManualControl.TabIndex = 7;
            this.menuManualControl.Text = "Manual Control";
            // 
            // menuSeparateLine3
            // 
            this.menuSeparateLine3.Location = new System.Drawing.Point(10, 185);
            this.menuSeparateLine3.Name = "menuSeparateLine3";
            this.menuSeparateLine3.Size = new System.Drawing.Size(217, 2);
            this.menuSeparateLine3.TabIndex = 6;
            this.menuSeparateLine3.Text = "ucMenuSeparateLine3";
            // 
            // menuRapidCooling
            // 
            this.menuRapidCooling.AutoAdjustmentFont = true;
            this.menuRapidCooling.ClickedHandler = null;
            this.menuRapidCooling.LocalizableTextKeyword = "ATC_Applications_RapidCooling";
            this.menuRapidCooling.Location = new System.Drawing.Point(10, 187);
            this.menuRapidCooling.Name = "menuRapidCooling";
            this.menuRapidCooling.Size = new System.Drawing.Size(220, 59);
            this.menuRapidCooling.TabIndex = 7;
            this.menuRapidCooling.Text = "Rapid Cooling";
            // 
            // ucControllerMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new System.Drawing.Size(240, 246);
            this.Controls.Add(this.menuAutoStep);
            this.Controls.Add(this.menuSeparateLine1);
            this.Controls.Add(this.menuRapidCooling);
            this.Controls.Add(this.menuManualControl);
            this.Controls.Add(this.menuSeparateLine3);
            this.Controls.Add(this.menuDisplay);
            this.Controls.Add(this.menuSeparateLine2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucControllerMenu";
            this.Text = "ucControllerToolsMenu";
            this.Deactivate += new System.EventHandler(this.ucControllerToolsMenu_Deactivate);
            this.Activated += new System.EventHandler(this.ucControllerToolsMenu_Activated);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        #region 属性

        private bool _DisplayModeEnabled = false;
        public bool DisplayModeEnabled
        {
            get
            {
                return _DisplayModeEnabled;
            }
            set
            {
                _DisplayModeEnabled = value;
            }
        }

        private bool _AutoStepEnabled = true;
        public bool AutoStepEnabled
        {
            get
            {
                return _AutoStepEnabled;
            }
            set
            {
                _AutoStepEnabled = value;
            }
        }

        private bool _ManualControlEnabled = true;
        public bool ManualControlEnabled
        {
            get
            {
                return _ManualControlEnabled;
            }
            set
            {
                _ManualControlEnabled = value;
            }
        }

        private bool _RapidCoolingEnabled = false;
        public bool RapidCoolingEnabled
        {
            get
            {
                return _RapidCoolingEnabled;
            }
            set
            {
                _RapidCoolingEnabled = value;
            }
        }

        public override int DisplayedMenuItemCount
        {
            get
            {
                int i = 0;
                if (this.DisplayModeEnabled) i++;
                if (this.AutoStepEnabled) i++;
                if (this.ManualControlEnabled) i++;
                if (this.RapidCoolingEnabled) i++;
                return i;
            }
        }
        #endregion

        public ALVENEX.Windows.Forms.ucMenuItem menuAutoStep;
        private ALVENEX.Windows.Forms.ucMenuSeparateLine menuSeparateLine1;
        public ALVENEX.Windows.Forms.ucMenuItem menuDisplay;
        private ALVENEX.Windows.Forms.ucMenuSeparateLine menuSeparateLine2;
        public ALVENEX.Windows.Forms.ucMenuItem menuManualControl;
        private ALVENEX.Windows.Forms.ucMenuSeparateLine menuSeparateLine3;
        public ALVENEX.Windows.Forms.ucMenuItem menuRapidCooling;

        private void ucControllerToolsMenu_Activated(object sender, EventArgs e)
        {
        }

        private void ucControllerToolsMenu_Deactivate(object sender, EventArgs e)
        {
            
        }

        public void InitializeMenuItems()
        {
            this.SuspendLayout();
            int top = 1;
            if (this._DisplayModeEnabled)
            {
                this.menuDisplay.Visible = true;
                this.menuDisplay.Top = top;
                top = this.menuDisplay.Bottom;
            }
            else
            {
                this.menuDisplay.Visible = false;
            }

            if (this.AutoStepEnabled)
            {
                if (top > 1)
                {
                    this.menuSeparateLine1.Visible = true;
                    this.menuSeparateLine1.Top = top;
                    top = this.menuSeparateLine1.Bottom;
                }
                else
                {
                    this.menuSeparateLine1.Visible = false;
                }
                this.menuAutoStep.Visible = true;
                this.menuAutoStep.Top = top;
                top = this.menuAutoStep.Bottom;
            }
            else
            {
                this.menuSeparateLine1.Visible = false;
                this.menuAutoStep.Visible = false;
            }

            if (this.ManualControlEnabled)
            {
                if (top > 1)
                {
                    this.menuSeparateLine2.Visible = true;
                    this.menuSeparateLine2.Top = top;
                    top = this.menuSeparateLine2.Bottom;
                }
                else
                    this.menuSeparateLine2.Visible = false;
                this.menuManualControl.Visible = true;
                this.menuManualControl.Top = top;
                top = this.menuManualControl.Bottom;
            }
            else
            {
                this.menuSeparateLine2.Visible = false;
                this.menuManualControl.Visible = false;
            }

            if (this.RapidCoolingEnabled)
            {
                if (top > 1)
                {
                    this.menuSeparateLine3.Visible = true;
                    this.menuSeparateLine3.Top = top;
                    top = this.menuSeparateLine3.Bottom;
                }
                else
                    this.menuSeparateLine3.Visible = false;
                this.menuRapidCooling.Visible = true;
                this.menuRapidCooling.Top = top;
                top = this.menuRapidCooling.Bottom;
            }
            else
            {
                this.menuSeparateLine3.Visible = false;
                this.menuRapidCooling.Visible = false;
            }

            this.Height = top + 1;
            this.PresetWidth = this.menuDisplay.Width + 20;
            this.ResumeLayout(false);
        }
    }
}
