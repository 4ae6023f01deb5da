/*
 * A dialog that lets the user choose one of four switch categories for a copy of the given switch
 * parameters. The constructor copies the parameters, shows the current type name and builds the
 * category list. Tapping the switch-type item builds display names from that list and opens a
 * RadioListForm. On OK, the chosen category is written into the copy and the item's text.
 */
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALVENEX.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// Edits the switch type on its own copy of the parameters, and the caller reads the result
    /// from SWParam.
    /// </summary>
    public class SwitchSetupForm : ALVENEX.Windows.Forms.ucForm
    {
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem liSensorSelect;
        private ALVENEX.Windows.Forms.ucListItem liSwitchType;

        public string Title
        {
            // Goes straight to titleBar, so Title works only after InitializeComponent has created
            // it.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public SwitchParams SWParam
        {
            get { return swParam; }
        }

      
        /// <summary>
        /// Assigned only in the constructor; SWParam returns this same object, so choices made on
        /// the form show up there.
        /// </summary>
        private SwitchParams swParam = null;

        private System.Collections.Generic.List<SwitchCategory> types = new List<SwitchCategory>();

        private System.ComponentModel.IContainer components = null;


        public SwitchSetupForm(SwitchParams pa)
        {
            // This must come first, because liSwitchType does not exist until InitializeComponent
            // creates it.
            InitializeComponent();

            // This form works on a new SwitchParams, so choices made here never change the
            // caller's pa; pa must not be null.
            this.swParam = new SwitchParams(pa.IsCHAGroup,pa.Wire, pa.SwitchType);

            this.SuspendLayout();

            // Shows the caller's current type name until the user picks another one and presses
            // OK.
            this.liSwitchType.TailText = pa.SwitchTypeName;

            // This order is the list order. Names and RadioListForm indexes map back to these
            // entries by position.
            types.Add(SwitchCategory.Switch);
            types.Add(SwitchCategory.Switch_NPN);
            types.Add(SwitchCategory.Switch_PNP);
            types.Add(SwitchCategory.Switch_V);

            this.ResumeLayout(false);
        }

        private void liSensorSelect_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
        }

        private void liSwitchType_Click(object sender, EventArgs e)
        {
            List<string> names = new List<string>();
            foreach (var item in types)
            {
                // The names are rebuilt on each tap, one per entry in types, so names[i] labels
                // types[i].
                names.Add(SwitchParams.GetSwitchTypeName(item));
            }

            // IndexOf gives -1 when the current type is none of the four.
            using (var form = new ALVENEX.UI.Components.RadioListForm(this.liSwitchType.HeadText, names.ToArray(), this.types.IndexOf(this.SWParam.SwitchType)))
            {
                if(form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The type and the shown name change only on OK; any other result keeps the
                    // previous choice.
                    this.SWParam.SwitchType = this.types[form.SelectedIndex];
                    // Since names and types share positions, one SelectedIndex picks both the
                    // category and its label; index 2 gives Switch_PNP.
                    this.liSwitchType.TailText = names[form.SelectedIndex];
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base form always gets to release its
            // own resources.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Places the title bar at the top, docks the toolbar to the right, and stacks the two list
        /// items at y 60 and 115 in a borderless 640 by 480 form.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liSensorSelect = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liSwitchType = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liSensorSelect
            // 
            this.liSensorSelect.Border = true;
            this.liSensorSelect.HeadText = "Sensor Select";
            this.liSensorSelect.LocalizableHeadTextKeyword = "ATC_Controller_SensorSelect";
            this.liSensorSelect.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_Sensor_Inside",
        "ATC_Sensor_External"};
            this.liSensorSelect.Location = new System.Drawing.Point(5, 60);
            this.liSensorSelect.Name = "liSensorSelect";
            this.liSensorSelect.OptionsTexts = new string[] {
        "Inside",
        "External"};
            this.liSensorSelect.Size = new System.Drawing.Size(530, 55);
            this.liSensorSelect.TabIndex = 2;
            this.liSensorSelect.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSensorSelect_OnOptionsSelectedChanged);
            // 
            // liSwitchType
            // 
            this.liSwitchType.HeadText = "Switch Type";
            this.liSwitchType.LocalizableHeadTextKeyword = "ATC_Task_SwitchTypes";
            this.liSwitchType.Location = new System.Drawing.Point(5, 115);
            this.liSwitchType.Name = "liSwitchType";
            this.liSwitchType.Size = new System.Drawing.Size(530, 55);
            this.liSwitchType.TabIndex = 4;
            this.liSwitchType.Tapped += new System.EventHandler(this.liSwitchType_Click);
            // 
            // SwitchSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSwitchType);
            this.Controls.Add(this.liSensorSelect);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SwitchSetupForm";
            this.Text = "SwitchSetupForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
