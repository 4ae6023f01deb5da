/*
 * Lets the user choose a HART supply mode for an ElectricalHartChannel. The constructor builds two
 * radio buttons, tagged with mode bytes 0 (internal) and 1 (external), and checks the one that
 * matches the channel's current mode. Tapping either button writes its byte to the channel and to
 * SupplyMode, then sets DialogResult to OK, so callers read SupplyMode afterwards.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.HART
{
    public class SupplyModeSelectForm : ucForm
    {    
        private ucToolBar toolBar;
        private ucTitleBar titleBar;

        #region 属性

        /// <summary>
        /// Overwritten from the channel in the constructor, so the getter reports the channel's
        /// mode even when no button is tapped.
        /// </summary>
        private byte supplyMode = (byte)0;
        /// <summary>
        /// 电源模式
        /// </summary>
        public byte SupplyMode
        {
            get { return supplyMode; }
        }
        
        #endregion

        private ElectricalHartChannel hartChannel = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="channel">HART类及操作接口</param>
        public SupplyModeSelectForm(ElectricalHartChannel channel)
        {
            InitializeComponent();
            hartChannel = channel;

            #region 界面初始化

            this.SuspendLayout();
            titleBar.Title = StringsManager.GetString(
                "ATC_HART_SupplyMode");

            // The buttons stack vertically, because i++ yields 0 and then 1: rb1 sits at y=192 and
            // rb2 at y=292.
            int top = 192;
            int i = 0;

            ucRadioButton rb1 = new ucRadioButton();
            rb1.Location = new System.Drawing.Point(5, top + 100 * i++);
            rb1.Tapped += new EventHandler(btnItem_Click);
            rb1.Image = ImagesManager.HARTInternalSupply;
            rb1.Text = StringsManager.GetString(
                "ATC_HART_Internal_PowerAndResistor");
            // The Tag holds the mode byte, which btnItem_Click reads back with a (byte) cast, so
            // it must stay a boxed byte and not an int.
            rb1.Tag = (byte)0;
            rb1.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            rb1.Parent = this;
        
            rb1.Size = new System.Drawing.Size(530, 55);

            ucRadioButton rb2 = new ucRadioButton();
            rb2.Location = new System.Drawing.Point(5, top + 100 * i++);
            rb2.Tapped += new EventHandler(btnItem_Click);
            rb2.Image = ImagesManager.HARTExternalSupply;
            rb2.Text = StringsManager.GetString(
                "ATC_HART_External_PowerAndResistor");
            rb2.Tag = (byte)1;
            rb2.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            rb2.Parent = this;       
            rb2.Size = new System.Drawing.Size(530, 55);

            supplyMode = hartChannel.SupplyMode;

            // Any mode other than 1 checks the internal-supply button.
            if (supplyMode == 1)
                rb2.Checked = true;
            else
                rb1.Checked = true;

            #endregion

            //恢复布局，控件的位置和大小初始化完成后调用此方法
            this.ResumeLayout();
        }

        #region 事件

        private void btnItem_Click(object sender, EventArgs e)
        {
            ucRadioButton btn = sender as ucRadioButton;
            if (btn == null) return;

            supplyMode = (byte)btn.Tag;
            // The channel changes at the moment of the tap, before the caller sees the dialog
            // result.
            hartChannel.SupplyMode = supplyMode;
            this.DialogResult = DialogResult.OK;
        }

        #endregion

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
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 2;
            this.titleBar.Title = "";
            // 
            // SupplyModeSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SupplyModeSelectForm";
            this.Text = "SupplyModeSelectForm";
            this.ResumeLayout(false);
        }
    }
}
