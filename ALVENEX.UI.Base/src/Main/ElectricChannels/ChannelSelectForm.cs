/*
 * Builds a modal picker of measurement types for one electric channel group. The constructor reads
 * only the group of the channel it is given and picks the CHA or CHB set of ElectricalChannel
 * values. It puts each value in a button's Tag and uses the value's image as the button's image,
 * then hides and restacks buttons for CHB or data logging use. Every button's Tapped event goes to
 * btn_Tapped, which copies the tag into SelectedChannel and sets DialogResult to OK. Callers read
 * SelectedChannel after the dialog returns OK.
 */
using ALVENEX.Module.Electric;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// Lets the user pick one measurement type for a channel. Each button's Tag holds the
    /// ElectricalChannel it stands for, and tapping one closes the dialog with OK.
    /// </summary>
    public class ChannelSelectForm : ALVENEX.Windows.Forms.ucForm
    {
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private System.ComponentModel.IContainer components = null;
        private ALVENEX.Windows.Forms.ucRadioButton btnRTD;
        private ALVENEX.Windows.Forms.ucRadioButton btnTC;
        private ALVENEX.Windows.Forms.ucRadioButton btnmA;
        private ALVENEX.Windows.Forms.ucRadioButton btnV;
        private ALVENEX.Windows.Forms.ucRadioButton btnSwitch;
        private ALVENEX.Windows.Forms.ucRadioButton btnHART;
        private ALVENEX.Windows.Forms.ucRadioButton btnNone;

        /// <summary>
        /// Stays null unless a button with an ElectricalChannel tag was tapped.
        /// </summary>
        public ElectricalChannel SelectedChannel { get; private set; }
        /// <summary>
        /// Set once in the constructor before the layout step runs; when true, the Switch and HART
        /// buttons are hidden for both groups.
        /// </summary>
        private bool _isDataLoggingApp = false;

        /// <summary>
        /// Only the group of ch is read; the type of ch does not mark any button as selected.
        /// </summary>
        public ChannelSelectForm(string title ,ElectricalChannel ch,bool isDataLoggingApp)
        {
            this.InitializeComponent();
            // Layout stays suspended while buttons are retagged, hidden and moved, and resumes at
            // the end of this constructor.
            this.SuspendLayout();

            this.titleBar.Title = title;
            _isDataLoggingApp = isDataLoggingApp;

            ElectricalChannel rtd, tc, ma, v, sw,hart,empty;

            // The channel group of ch decides between the CHA and CHB variants, so ch must not be
            // null.
            if (ch.IsInCHAGroup)
            {
                rtd = ElectricalChannel.CHA_RTD;
                tc = ElectricalChannel.CHA_TC;
                ma = ElectricalChannel.CHA_mA;
                v = ElectricalChannel.CHA_V;
                sw = ElectricalChannel.CHA_Switch;
                empty = ElectricalChannel.CHA_None;
            }
            else
            {
                rtd = ElectricalChannel.CHB_RTD;
                tc = ElectricalChannel.CHB_TC;
                ma = ElectricalChannel.CHB_mA;
                v = ElectricalChannel.CHB_V;
                sw = ElectricalChannel.CHB_Switch;
                empty = ElectricalChannel.CHB_None;

            }

            // HART exists only as CHA_HART and is shown only for CHA channels.
            hart = ElectricalChannel.CHA_HART;

            // btn_Tapped knows which type was chosen only from these tags, so each button needs
            // its tag before the form is shown.
            this.btnRTD.Tag = rtd;
            this.btnTC.Tag = tc;
            this.btnmA.Tag = ma;
            this.btnV.Tag = v;
            this.btnSwitch.Tag = sw;
            this.btnHART.Tag = hart;
            this.btnNone.Tag = empty;

            this.btnRTD.Image = rtd.Image;
            this.btnRTD.PaddingLeft = 160;
            this.btnTC.Image = tc.Image;
            this.btnTC.PaddingLeft = 160;
            this.btnmA.Image = ma.Image;
            this.btnmA.PaddingLeft = 160;
            this.btnV.Image = v.Image;
            this.btnV.PaddingLeft = 160;
            this.btnSwitch.Image = sw.Image;
            this.btnSwitch.PaddingLeft = 160;

            // btnNone moves up under the last visible button so no gap is left. For CHB it goes to
            // the Switch bottom, 275 + 55 = 330, instead of its designer top of 385.
            int switchBottom = this.btnSwitch.Bottom;
            // For CHA, HART keeps its designer top of 330 and ends at 385, so None stays at 385,
            // as in the designer.
            if (ch.IsInCHAGroup)
            {
                this.btnHART.Image = hart.Image;
                this.btnHART.PaddingLeft = 160;
                switchBottom = this.btnHART.Bottom;
            }
            else
            {
                // A hidden HART button cannot be tapped, so CHA_HART cannot be chosen for a CHB
                // channel.
                this.btnHART.Visible = false;
            }

            this.btnNone.Top = switchBottom;
            this.btnNone.Image = empty.Image;
            this.btnNone.PaddingLeft = 160;

            // Runs after the HART step, so it overrides that Top. With Switch and HART hidden,
            // None sits under V at 220 + 55 = 275.
            if(_isDataLoggingApp)
            {
               this.btnSwitch.Visible = this.btnHART.Visible = false;
               this.btnNone.Top = this.btnV.Bottom;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Used by callers outside data logging, so Switch is shown and HART follows the group
        /// rule.
        /// </summary>
        public ChannelSelectForm(string title,ElectricalChannel ch)
            :this(title, ch,false)
        { }

        /// <summary>
        /// Taps on buttons without an ElectricalChannel tag are ignored and leave the dialog open.
        /// </summary>
        private void btn_Tapped(object sender, EventArgs e)
        {
           
                ucRadioButton btn = sender as ucRadioButton;
                if (btn != null)
                {
                    if (btn.Tag != null && btn.Tag is ElectricalChannel)
                    {
                        // SelectedChannel holds the last tapped channel; setting DialogResult ends
                        // a modal ShowDialog with OK.
                        this.SelectedChannel = btn.Tag as ElectricalChannel;
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Each button is 55 pixels tall, and they stack from top 55 in steps of 55 (RTD 55, TC
        /// 110, mA 165, V 220, Switch 275, HART 330, None 385); the constructor's Top arithmetic
        /// depends on these positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.btnRTD = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnTC = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnmA = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnV = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnSwitch = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnHART = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnNone = new ALVENEX.Windows.Forms.ucRadioButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.BackOk;
            // 
            // titleBar
            // 
            this.titleBar.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "";
            // 
            // btnRTD
            // 
            this.btnRTD.Image = null;
            this.btnRTD.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnRTD.LocalizableTextKeyword = "ATC_Electricity_Item_RTD";
            this.btnRTD.Location = new System.Drawing.Point(5, 55);
            this.btnRTD.Name = "btnRTD";
            this.btnRTD.Size = new System.Drawing.Size(530, 55);
            this.btnRTD.TabIndex = 10;
            this.btnRTD.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnRTD.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnRTD.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnTC
            // 
            this.btnTC.Image = null;
            this.btnTC.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnTC.LocalizableTextKeyword = "ATC_Electricity_Item_TC";
            this.btnTC.Location = new System.Drawing.Point(5, 110);
            this.btnTC.Name = "btnTC";
            this.btnTC.Size = new System.Drawing.Size(530, 55);
            this.btnTC.TabIndex = 10;
            this.btnTC.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnTC.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnTC.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnmA
            // 
            this.btnmA.Image = null;
            this.btnmA.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnmA.LocalizableTextKeyword = "ATC_Electricity_Item_mA";
            this.btnmA.Location = new System.Drawing.Point(5, 165);
            this.btnmA.Name = "btnmA";
            this.btnmA.Size = new System.Drawing.Size(530, 55);
            this.btnmA.TabIndex = 10;
            this.btnmA.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnmA.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnmA.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnV
            // 
            this.btnV.Image = null;
            this.btnV.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnV.LocalizableTextKeyword = "ATC_Electricity_Item_V";
            this.btnV.Location = new System.Drawing.Point(5, 220);
            this.btnV.Name = "btnV";
            this.btnV.Size = new System.Drawing.Size(530, 55);
            this.btnV.TabIndex = 10;
            this.btnV.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnV.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnSwitch
            // 
            this.btnSwitch.Image = null;
            this.btnSwitch.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnSwitch.LocalizableTextKeyword = "ATC_Electricity_Item_Switch";
            this.btnSwitch.Location = new System.Drawing.Point(5, 275);
            this.btnSwitch.Name = "btnSwitch";
            this.btnSwitch.Size = new System.Drawing.Size(530, 55);
            this.btnSwitch.TabIndex = 10;
            this.btnSwitch.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnSwitch.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnSwitch.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnHART
            // 
            this.btnHART.Image = null;
            this.btnHART.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnHART.LocalizableTextKeyword = "ATC_Electricity_Item_HART";
            this.btnHART.Location = new System.Drawing.Point(5, 330);
            this.btnHART.Name = "btnHART";
            this.btnHART.Size = new System.Drawing.Size(530, 55);
            this.btnHART.TabIndex = 10;
            this.btnHART.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnHART.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnHART.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnNone
            // 
            this.btnNone.Image = null;
            this.btnNone.ImageAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnNone.LocalizableTextKeyword = "ATC_Electricity_Item_None";
            this.btnNone.Location = new System.Drawing.Point(5, 385);
            this.btnNone.Name = "btnNone";
            this.btnNone.Size = new System.Drawing.Size(530, 55);
            this.btnNone.TabIndex = 10;
            this.btnNone.TextAlignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.btnNone.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnNone.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // ChannelSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnNone);
            this.Controls.Add(this.btnHART);
            this.Controls.Add(this.btnSwitch);
            this.Controls.Add(this.btnV);
            this.Controls.Add(this.btnmA);
            this.Controls.Add(this.btnTC);
            this.Controls.Add(this.btnRTD);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChannelSelectForm";
            this.Text = "ChannelSelectForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
