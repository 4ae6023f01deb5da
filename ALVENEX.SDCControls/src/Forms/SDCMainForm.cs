using System;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// The first SDC screen: the root menu of the connected device's description. One instance at a time;
    /// it is made again after it was disposed.
    /// </summary>
    public class SDCMainForm : SDCDrawItemListForm
    {
        private static SDCMainForm instance = null;

        /// <summary>Called when the user asks for the reference (standard source) from a tool bar.</summary>
        public static SwitchToControlEventHandler SwitchToReference = null;

        /// <summary>The period (ms) the engine refreshes the shown values with.</summary>
        public int updatePeriod = 500;

        public static SDCMainForm SDCMainFormInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SDCMainForm();
                }
                return instance;
            }
        }

        protected SDCMainForm()
            : base(SDCModule.SDCModule.SDCInstance.RootMenu, true)
        {
        }

        /// <summary>True while the form shows the device's menus; the session's callbacks reach it only then.</summary>
        public bool IsRunning { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            IsRunning = InitialForm();
            base.OnLoad(e);
            SDCToolBar.SwitchToControlEvent -= this.OnSwitchToControl;
            SDCToolBar.SwitchToControlEvent += this.OnSwitchToControl;
        }

        private void OnSwitchToControl()
        {
            if (SwitchToReference != null)
            {
                SwitchToReference();
            }
        }

        /// <summary>A notification of the engine (see SDCManager.NotifyUIUpdateAsyncHelper): a refresh completed, the list is repainted.</summary>
        public void NotifyUIUpdate(uint messageID, uint changedItem)
        {
            if (messageID == SDCModule.SDCModule.UI_UPDATE_COMPLETED_DASHBOARD)
            {
                subItemListBox.Invalidate(true);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            IsRunning = false;
            SDCToolBar.SwitchToControlEvent -= this.OnSwitchToControl;
            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (instance == this)
            {
                instance = null;
            }
            base.Dispose(disposing);
        }
    }
}
