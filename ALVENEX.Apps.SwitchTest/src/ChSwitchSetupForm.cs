/*
 * A setup dialog for one switch channel, used to choose whether the channel is enabled and which
 * switch category it uses. The constructor fills the controls from a SwitchParams and an enable
 * flag. Toggling the ON/OFF option updates IsEnable and shows or hides the type row. Tapping the
 * type row opens a radio list over the four categories added in the constructor, and a confirmed
 * choice updates ChSwitchType. The toolbar's bottom button sets DialogResult to OK, after which
 * the caller reads IsEnable and ChSwitchType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Apps.SwitchTest
{
    public partial class ChSwitchSetupForm : ucForm
    {
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
        }

        private SwitchChannel sChannel = null;
        private ElectricalChannel noneChannel = null;

        private bool isEnable;

        public ChSwitchSetupForm(SwitchParams param, bool enable)
        {
            InitializeComponent();
            sChannel = (param.IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch) as SwitchChannel;
            noneChannel = param.IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? ElectricalChannel.CHA_None : ElectricalChannel.CHB_None;
            SuspendLayout();
            // The button gets no DialogResult of its own, so it does not close the form by itself;
            // OnOkClick sets OK on the form instead.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(OnOkClick);
            SetSwitchParams(param, enable);

            // The type list must be filled before liSwitchType_Click runs. SetSwitchParams above
            // does not read it, so it can run first.
            types.Add(SwitchCategory.Switch);
            types.Add(SwitchCategory.Switch_NPN);
            types.Add(SwitchCategory.Switch_PNP);
            types.Add(SwitchCategory.Switch_V);

            ResumeLayout(false);
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void SetSwitchParams(SwitchParams sParams, bool enable)
        {
            isEnable = enable;
            liSwitchType.Visible = isEnable;
            // Option index 0 is ON and index 1 is OFF, matching the order of the designer's
            // OptionsTexts.
            liChannelOpen.SelectedIndex = isEnable ? 0 : 1;
            liSwitchType.TailText = SwitchParams.GetSwitchTypeName(sParams.SwitchType);
            ChSwitchType = sParams.SwitchType;
        }

        private List<SwitchCategory> types = new List<SwitchCategory>();

        /// <summary>
        /// Starts from the channel's saved switch type and changes when the user confirms a
        /// choice in the type list.
        /// </summary>
        public SwitchCategory ChSwitchType
        {
            get;
            private set;
        }

        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }

        private void liSwitchType_Click(object sender, EventArgs e)
        {
            List<string> items = new List<string>();
            foreach (SwitchCategory type in types)
                items.Add(SwitchParams.GetSwitchTypeName(type));
            // If the current type is not one of the four listed categories, IndexOf returns -1 as
            // the initial selection.
            using (RadioListForm dlg = new RadioListForm(liSwitchType.HeadText, items.ToArray(), types.IndexOf(ChSwitchType), false))
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ChSwitchType = types[dlg.SelectedIndex];
                    liSwitchType.TailText = items[dlg.SelectedIndex];
                }
        }

        private void liChannelOpen_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 is the ON option, so any other index disables the channel and hides the type
            // row.
            isEnable = liChannelOpen.SelectedIndex == 0;
            liSwitchType.Visible = isEnable;
        }
    }
}
