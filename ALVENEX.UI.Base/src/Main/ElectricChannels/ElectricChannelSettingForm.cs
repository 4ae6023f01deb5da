/*
 * Dialog that edits the parameters of one electrical channel. It works on a clone of the given
 * parameters and shows a parameter-setting component below a list item for the channel. Tapping
 * the list item lets the user pick another channel, which replaces the clone and rebuilds the
 * component. The bottom toolbar button can load the channel settings and then closes the dialog
 * with OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Electric.Enums;
using System.Drawing;
using ALVENEX.UI.Components;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    public partial class ElectricChannelSettingForm : ucForm
    {
        private ParamSettingComponent currentParamSettingComponent = null;
        private bool _isApp = false;

        /// <summary>
        /// Readonly, so only the constructor taking load can set it; the other constructors leave
        /// it false, which skips LoadChannels on confirm.
        /// </summary>
        private readonly bool shouldLoad = false;

        public ElectricChannelSettingForm(bool isAttached, ElectricalChannel ch,
                ElectricChannelParams chParams, bool isApp)
        {
            InitializeComponent();

            IsAttached = isAttached;

            CH = ch;

            CHParams = chParams.Clone();

            _isApp = isApp;

            SuspendLayout();

            // Attached mode uses the combined CH1/CH2 title; otherwise the params' group selects
            // the CH1 title for CHA and the CH2 title for any other group.
            titleBar.Title = IsAttached ? StringsManager.GetString("ATC_Electricity_Settings_CH12Items") :
                        CHParams.IsCHAGroup == ChannelGroup.CHA ?
                        StringsManager.GetString("ATC_Electricity_Settings_CH1Item") :
                        StringsManager.GetString("ATC_Electricity_Settings_CH2Item");


            // With DialogResult None the button does not close the form by itself;
            // BottomButton_Tapped decides whether to set OK.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            liItem.OnDrawItem = new ucListItem.OnDrawItemHandler(listItem_OnDrawItem);

            currentParamSettingComponent = ParamSettingComponentFactory.Create(
                      this, 5, liItem.Bottom, CHParams);

            ResumeLayout(false);
        }        

        public ElectricChannelSettingForm(bool isAttached, ElectricalChannel ch)
            : this(isAttached, ch, ch.ChannelParams, false)
        {
        }

        /// <summary>
        /// 载入通道的状态
        /// </summary>
        public ElectricChannelSettingForm(bool isAttached, ElectricalChannel ch, bool load)
            : this(isAttached, ch, ch.ChannelParams, false)
        {
            // Runs after the chained constructor has finished building the form.
            shouldLoad = load;
        }

        void listItem_OnDrawItem(ucListItem listItem, Graphics g)
        {            
            listItem.OnDrawListHead(g);
            ElectricitySettingsForm.DrawItemTailText(listItem, g, CH, _CHParams, false);          
        }
        private void liItem_Click(object sender, EventArgs e)
        {
            using (ChannelSelectForm selForm = new ChannelSelectForm(liItem.HeadText,
                                   CH, _isApp))
            {
                if (selForm.ShowDialog() == DialogResult.OK)
                {
                    CH = selForm.SelectedChannel;
                    // The new channel's parameters are cloned, and the old component is disposed
                    // before one is created for the clone, so only one component remains below
                    // liItem.
                    CHParams = CH.ChannelParams.Clone();
                    SuspendLayout();

                    if (currentParamSettingComponent != null)
                    {
                        currentParamSettingComponent.Dispose();
                    }
                    currentParamSettingComponent = ParamSettingComponentFactory.Create(
                        this, 5, liItem.Bottom, CHParams);
                    ResumeLayout();
                }
            }           
        }

        void BottomButton_Tapped(object sender, EventArgs e)
        {
            bool ret = true;
            // When loading is requested, the dialog closes only if LoadChannels reports success;
            // otherwise it always closes.
            if (this.shouldLoad)
            {
                ret = Electricity.Entity.LoadChannels(CH, CHParams);
            }
            else
            {
                ret = true; 
            }

            // The 24 V supply is switched on whenever that channel is chosen and the supply is
            // off, even if loading failed.
            if (CH.Item == ElectricalChannelItem.Supply24V &&
                !Electricity.Entity.Supply24VEnabled)
            {
                Electricity.Entity.SetSupply24VState(true);
            }
            if (ret)
            {
                DialogResult = DialogResult.OK;
            }

        }
    }
}
