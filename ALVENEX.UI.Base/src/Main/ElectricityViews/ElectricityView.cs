/*
 * Builds and lays out the electrical measurement panel in a single-channel view and opens channel
 * settings when the panel is tapped. The abstract base holds the owning control and the view mode,
 * both fixed at construction. It also provides height thresholds and helpers that turn an item
 * kind into a channel A or B object with its parameters loaded. The single-channel view subscribes
 * a tap handler for channel A or B as soon as it is constructed. RelayOut shows the chosen
 * channel's labels, hides the other channel's, and positions them by height band. An unlocked tap
 * opens a modal settings form for that channel, and when the form returns OK with a changed
 * channel or changed parameters, the channels are reloaded through Electricity.Entity.
 */
using System;
using System.Drawing;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    abstract class ElectricityView
    {
        /// <summary>
        /// Height thresholds, checked from largest to smallest against the control's Height, which
        /// subclasses use to choose vertical offsets in their layout.
        /// </summary>
        protected const int HEIGHT_VERY_HEIGH = 400;
        protected const int HEIGHT_NORMAL = 200;
        protected const int HEIGHT_LOW = 190;
        protected const int HEIGHT_VERY_LOW = 150;

        /// <summary>
        /// The setter is private, so only the base constructor assigns the control, and subclasses
        /// reach it read-only.
        /// </summary>
        ucElectricity electricControl = null;
        protected ucElectricity ElectricControl
        {
            get { return electricControl; }
            private set { electricControl = value; }
        }
        /// <summary>
        /// Starts as None and is replaced by the mode passed to the constructor; subclasses branch
        /// on it to choose channel A or B.
        /// </summary>
        ElectricityViewMode viewMode = ElectricityViewMode.None;
        public ElectricityViewMode ViewMode
        {
            get { return viewMode; }
            private set { viewMode = value; }
        }

        /// <summary>
        /// Backing field for IsLoad; outside code can read it, while only this class and subclasses
        /// can change it.
        /// </summary>
        protected bool _isLoad = false;
        /// <summary>
        /// Number of sub windows the view manages: zero in the base class, one in the
        /// single-channel view.
        /// </summary>
        public virtual int SubWndCount { get { return 0; } }
        public bool IsLoad { get { return _isLoad; } protected set { _isLoad = value; } }

        /// <summary>
        /// The private parameterless constructor means every view must be built with a control and
        /// a mode.
        /// </summary>
        private ElectricityView() { }
        public ElectricityView(ucElectricity uElectricity, ElectricityViewMode elecViewMode)
        {
            this.ElectricControl = uElectricity;
            this.ViewMode = elecViewMode;
        }
        /// <summary>
        /// Hooks that do nothing in the base class; subclasses override the ones they need.
        /// </summary>
        public virtual void RegisterClicks(bool isRegister) { }
        public virtual void OnDraw(Graphics g) { }

        public virtual void RelayOut() { }

        /// <summary>
        /// Maps an item kind to the matching channel A object. Any value not handled in the switch
        /// falls back to CHA_mA. For example, TC yields CHA_TC.
        /// </summary>
        protected static ElectricalChannel GetChannelAFromItem(ElectricalChannelItem item)
        {
            ElectricalChannel ch = ElectricalChannel.CHA_mA;
            switch (item)
            {
                case ElectricalChannelItem.V:
                    ch = ElectricalChannel.CHA_V; break;
                case ElectricalChannelItem.mA:
                    ch = ElectricalChannel.CHA_mA; break;
                case ElectricalChannelItem.Switch:
                    ch = ElectricalChannel.CHA_Switch; break;
                case ElectricalChannelItem.RTD:
                    ch = ElectricalChannel.CHA_RTD; break;
                case ElectricalChannelItem.TC:
                    ch = ElectricalChannel.CHA_TC; break;
                case ElectricalChannelItem.HART:
                    ch = ElectricalChannel.CHA_HART;
                    break;
            }
            // Parameters are loaded on every call, even for a channel fetched before, so callers
            // always receive freshly loaded ChannelParams.
            ch.ChannelParams.Load();
            return ch;
        }

        /// <summary>
        /// Channel B counterpart of GetChannelAFromItem, with the same switch; unmatched items fall
        /// back to CHB_mA.
        /// </summary>
        protected static ElectricalChannel GetChannelBFromItem(ElectricalChannelItem item)
        {
            ElectricalChannel ch = ElectricalChannel.CHB_mA;
            switch (item)
            {
                case ElectricalChannelItem.V:
                    ch = ElectricalChannel.CHB_V; break;
                case ElectricalChannelItem.mA:
                    ch = ElectricalChannel.CHB_mA; break;
                case ElectricalChannelItem.Switch:
                    ch = ElectricalChannel.CHB_Switch; break;
                case ElectricalChannelItem.RTD:
                    ch = ElectricalChannel.CHB_RTD; break;
                case ElectricalChannelItem.TC:
                    ch = ElectricalChannel.CHB_TC; break;
                case ElectricalChannelItem.HART:
                    ch = ElectricalChannel.CHB_HART;
                    break;
            }
            ch.ChannelParams.Load();
            return ch;
        }
    }

    //单通道视图
    class SingleElectricityView : ElectricityView
    {
        public override int SubWndCount { get { return 1; } }

        /// <summary>
        /// Registration happens inside the constructor, so a new view responds to taps without the
        /// caller having to call RegisterClicks.
        /// </summary>
        public SingleElectricityView(ucElectricity uElectricity, ElectricityViewMode vMode)
            : base(uElectricity, vMode)
        {
            RegisterClicks(true);
        }

        #region Override Base class Method
        public override void RegisterClicks(bool isRegister)
        {
            if (isRegister)
            {
                // Removing the handler before adding it keeps a single subscription when
                // registration is repeated. Any mode other than SingleA, None included, is treated
                // as channel B.
                if (ViewMode == ElectricityViewMode.SingleA)
                {
                    ElectricControl.Tapped -= OnCHA_Click;
                    ElectricControl.Tapped += OnCHA_Click;
                }
                else
                {
                    ElectricControl.Tapped -= OnCHB_Click;
                    ElectricControl.Tapped += OnCHB_Click;
                }
            }
            else
            {
                // Both handlers are removed without checking the mode, so unregistering works
                // whichever handler was attached.
                ElectricControl.Tapped -= OnCHA_Click;
                ElectricControl.Tapped -= OnCHB_Click;
            }
        }

        public override void RelayOut()
        {
            ElectricControl.Visible = true;

            int height = ElectricControl.Height;
            
            // These are the fallback values for heights below HEIGHT_VERY_LOW; the bands below
            // replace them for taller controls.
            int menuTop = 2;
            int unitTop = 60, pvTop = 60;
            if (height >= HEIGHT_VERY_HEIGH)
            {
                menuTop = 8;
                unitTop = 200; pvTop = 200;
            }
            else if (height >= HEIGHT_NORMAL)
            {
                menuTop = 6;
                unitTop = 80; pvTop = 80;
            }
            else if (height >= HEIGHT_VERY_LOW)
            {
                menuTop = 6;
                unitTop = 65; pvTop = 65;
            }

            // The unit label sits 5 above the PV top. For example, a height of 250 falls in the
            // HEIGHT_NORMAL band, giving pvTop 80 and unitTop 75; a height of 180 gives pvTop 65
            // and unitTop 60.
            unitTop -= 5;

            // The item button spans the control's height less 4, whatever band was chosen.
            ElectricControl.btnItem.Height = height - 4;
            ElectricControl.btnItem.Visible = true;

            // SingleA shows channel A and hides channel B; every other mode does the opposite.
            if (ViewMode == ElectricityViewMode.SingleA)
            {
                ElectricControl.lblCHBOptions.Visible = false;
                ElectricControl.lblCHBUnit.Visible = false;
                ElectricControl.lblCHBPV.Visible = false;
                ElectricControl.lblCHBSV.Visible = false;
                ElectricControl.btnCHBMenu.Visible = false;
                ElectricControl.lblCHBCJC.Visible = false;
                ElectricControl.lblCHBStabled.Visible = false;

                ElectricControl.btnCHAMenu.Visible = true;
                ElectricControl.lblCHAOptions.Visible = true;
                ElectricControl.lblCHAUnit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
                ElectricControl.lblCHAUnit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitBigFont;
                ElectricControl.lblCHAUnit.Visible = true;
                // Channel A in mA gets the medium PV font; every other kind gets the big one.
                if (ElectricControl.IsCHAMMA)
                    ElectricControl.lblCHAPV.Font = ALVENEX.Resources.ThemesManager.Theme.PVMediumFont;
                else
                    ElectricControl.lblCHAPV.Font = ALVENEX.Resources.ThemesManager.Theme.PVBigFont;
                ElectricControl.lblCHAPV.Visible = true;
                // CJC and SV labels are shown only when the channel entity's flags allow it, while
                // the stabled label is always shown.
                ElectricControl.lblCHACJC.Visible = Electricity.Entity.CHA.CJCVisible;
                ElectricControl.lblCHASV.Visible = Electricity.Entity.CHA.SVVisible;
                ElectricControl.lblCHAStabled.Visible = true;

                ElectricControl.lblCHACJC.Location = new Point(310, menuTop);
                ElectricControl.lblCHAOptions.Location = new Point(110, menuTop);
                ElectricControl.lblCHASV.Location = new Point(440, menuTop);

                ElectricControl.lblCHAUnit.Location = new Point(455, unitTop);
                // The stabled label is placed just below the unit label, so its y depends on the
                // unit label's current height.
                ElectricControl.lblCHAStabled.Location = new Point(458, unitTop + ElectricControl.lblCHAUnit.Height);
                ElectricControl.lblCHAPV.Location = new Point(170, pvTop);

                // Min, max and average are stacked at x 105, starting at the PV top, each one
                // placed directly under the one before.
                ElectricControl.lblCHAMin.Location = new Point(105, pvTop);
                ElectricControl.lblCHAMax.Location = new Point(105, pvTop + ElectricControl.lblCHAMin.Height);
                ElectricControl.lblCHAAvg.Location = new Point(105, pvTop + ElectricControl.lblCHAMin.Height + ElectricControl.lblCHAMax.Height);

                ElectricControl.lblCHASwitchValue1.Location = new Point(445, unitTop);
                // The second switch value is placed 32 below the first, both starting at the unit
                // label's top.
                ElectricControl.lblCHASwitchValue2.Location = new Point(445, unitTop + 32);

                ElectricControl.btnCHAMenu.Top = menuTop;
            }
            else 
            {
                // Mirror of the channel A branch, using the same coordinates for channel B's
                // controls.
                ElectricControl.lblCHAOptions.Visible = false;
                ElectricControl.lblCHAUnit.Visible = false;
                ElectricControl.lblCHAPV.Visible = false;
                ElectricControl.lblCHASV.Visible = false;
                ElectricControl.btnCHAMenu.Visible = false;
                ElectricControl.lblCHACJC.Visible = false;
                ElectricControl.lblCHAStabled.Visible = false;

                ElectricControl.btnCHBMenu.Visible = true;
                ElectricControl.lblCHBOptions.Visible = true;
                ElectricControl.lblCHBUnit.ForeColor = ALVENEX.Resources.ThemesManager.Theme.HighlightTextClr;
                ElectricControl.lblCHBUnit.Font = ALVENEX.Resources.ThemesManager.Theme.PVUnitBigFont;
                ElectricControl.lblCHBUnit.Visible = true;
                if (ElectricControl.IsCHBMMA)
                    ElectricControl.lblCHBPV.Font = ALVENEX.Resources.ThemesManager.Theme.PVMediumFont;
                else
                    ElectricControl.lblCHBPV.Font = ALVENEX.Resources.ThemesManager.Theme.PVBigFont;
                ElectricControl.lblCHBPV.Visible = true;
                ElectricControl.lblCHBCJC.Visible = Electricity.Entity.CHB.CJCVisible;
                ElectricControl.lblCHBSV.Visible = Electricity.Entity.CHB.SVVisible;
                ElectricControl.lblCHBStabled.Visible = true;

                ElectricControl.lblCHBCJC.Location = new Point(310, menuTop);
                ElectricControl.lblCHBOptions.Location = new Point(110, menuTop);
                ElectricControl.lblCHBSV.Location = new Point(440, menuTop);

                ElectricControl.lblCHBUnit.Location = new Point(455, unitTop);
                ElectricControl.lblCHBStabled.Location = new Point(458, unitTop + ElectricControl.lblCHBUnit.Height);
                ElectricControl.lblCHBPV.Location = new Point(170, pvTop);

                ElectricControl.lblCHBMin.Location = new Point(105, pvTop);
                ElectricControl.lblCHBMax.Location = new Point(105, pvTop + ElectricControl.lblCHBMin.Height);
                ElectricControl.lblCHBAvg.Location = new Point(105, pvTop + ElectricControl.lblCHBMin.Height + ElectricControl.lblCHBMax.Height);

                ElectricControl.lblCHBSwitchValue1.Location = new Point(445, unitTop);
                ElectricControl.lblCHBSwitchValue2.Location = new Point(445, unitTop + 32);

                ElectricControl.btnCHBMenu.Top = menuTop;
            }

            // Asks the item button to repaint now that its height and the labels around it have
            // changed.
            ElectricControl.btnItem.Invalidate();
        }
        #endregion

        #region Private Method
        private void OnCHA_Click(object sender, EventArgs e)
        {
            // While the control is locked, taps are ignored and no settings form is opened.
            if (!ElectricControl.Locked)
                ShowSelectForm(true);
        }

        private void OnCHB_Click(object sender, EventArgs e)
        {
            if (!ElectricControl.Locked) ShowSelectForm(false);
        }

        private void ShowSelectForm(bool isCHA)
        {
            // Takes the channel currently held by Electricity.Entity, and the form starts from
            // that channel.
            ElectricalChannel ch = isCHA ? Electricity.Entity.CHA : Electricity.Entity.CHB;
            // The using block disposes the form after its dialog closes, whatever the result.
            using (ALVENEX.UI.Base.Main.ElectricChannels.ElectricChannelSettingForm selectFrom = new ALVENEX.UI.Base.Main.ElectricChannels.ElectricChannelSettingForm(false, ch))
            {
                if (selectFrom.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    //如果改变了通道的类型,则重新加载
                    if ((object)selectFrom.CH != (object)ch || selectFrom.CHParams != ch.ChannelParams)
                    {
                        // Reached only on OK when the form returned a different channel object,
                        // compared by reference through the object casts, or parameters that
                        // differ by !=. An OK with nothing changed leaves the loaded channels
                        // untouched.
                        Electricity.Entity.LoadChannels(selectFrom.CH, selectFrom.CHParams);
                    }
                }
            }
        }
        #endregion
    }
}
