/*
 * Base class for views that arrange the labels of a shared ucElectricityDisplay control according
 * to an ElectricityDisplayViewMode. Derived views override SubWndCount, OnDraw and RelayOut, and
 * the two static helpers map an ElectricalChannelItem to a channel A or channel B object whose
 * parameters have been loaded.
 */
using System.Drawing;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;

using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// Holds the target control and mode, both set once by the constructor; the draw and layout
    /// hooks default to doing nothing.
    /// </summary>
    internal abstract class ElectricityDisplayView
    {
        /// <summary>
        /// 标准模式的宽度
        /// </summary>
        protected const int WIDTH_STANDARD = 540;

        /// <summary>
        /// 简易模式的宽度
        /// </summary>
        protected const int WIDTH_SIMPLE = 270;

        public ElectricityDisplayView(ucElectricityDisplay uElectricity, ElectricityDisplayViewMode elecViewMode)
        {
            this.ElectricControl = uElectricity;
            this.ViewMode = elecViewMode;
        }

        /// <summary>
        /// Being private, this constructor cannot be reached by derived classes, so each of them
        /// must chain to the public one and supply a control and a mode.
        /// </summary>
        private ElectricityDisplayView()
        {
        }

        /// <summary>
        /// 电气控件
        /// </summary>
        protected ucElectricityDisplay ElectricControl { get; private set; }

        /// <summary>
        /// 电气显示控件的模式
        /// </summary>
        public ElectricityDisplayViewMode ViewMode { get; private set; }

        /// <summary>
        /// 存在的子窗体数量
        /// </summary>
        public virtual int SubWndCount
        {
            get
            {
                // The base view reports no sub-windows; SingleElectricityDisplayView overrides
                // this to return 1.
                return 0;
            }
        }

        public virtual void OnDraw(Graphics g)
        { }

        public virtual void RelayOut()
        { }

        /// <summary>
        /// Maps an item to the matching channel A object. ChannelParams.Load() runs on every call
        /// before the channel is returned.
        /// </summary>
        protected static ElectricalChannel GetChannelAFromItem(ElectricalChannelItem item)
        {
            // Starts from the mA channel, so any item outside the six cases below falls back to
            // CHA_mA.
            var value = ElectricalChannel.CHA_mA;

            switch (item)
            {
                case ElectricalChannelItem.V:
                    value = ElectricalChannel.CHA_V;
                    break;
                case ElectricalChannelItem.mA:
                    value = ElectricalChannel.CHA_mA;
                    break;
                case ElectricalChannelItem.Switch:
                    value = ElectricalChannel.CHA_Switch;
                    break;
                case ElectricalChannelItem.HART:
                    value = ElectricalChannel.CHA_HART;
                    break;
                case ElectricalChannelItem.RTD:
                    value = ElectricalChannel.CHA_RTD;
                    break;
                case ElectricalChannelItem.TC:
                    value = ElectricalChannel.CHA_TC;
                    break;

            }
            value.ChannelParams.Load();
            return value;

        }

        /// <summary>
        /// Mirrors GetChannelAFromItem for channel B, case for case, with the same Load() call
        /// before returning.
        /// </summary>
        protected static ElectricalChannel GetChannelBFromItem(ElectricalChannelItem item)
        {
            // An item matching none of the cases returns CHB_mA.
            var value = ElectricalChannel.CHB_mA;
            switch (item)
            {
                case ElectricalChannelItem.V:
                    value = ElectricalChannel.CHB_V;
                    break;
                case ElectricalChannelItem.mA:
                    value = ElectricalChannel.CHB_mA;
                    break;
                case ElectricalChannelItem.Switch:
                    value = ElectricalChannel.CHB_Switch;
                    break;
                case ElectricalChannelItem.HART:
                    value = ElectricalChannel.CHB_HART;
                    break;
                case ElectricalChannelItem.RTD:
                    value = ElectricalChannel.CHB_RTD;
                    break;
                case ElectricalChannelItem.TC:
                    value = ElectricalChannel.CHB_TC;
                    break;
            }
            value.ChannelParams.Load();
            return value;


        }

    }

}
