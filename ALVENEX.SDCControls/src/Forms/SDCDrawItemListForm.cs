using System;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// The list of the items below a menu (or window). While the form is active, the engine keeps the
    /// values of its variables up to date when isRefreshingValues is set.
    /// </summary>
    public class SDCDrawItemListForm : SDCDrawBaseListForm
    {
        protected bool isRefreshingValues = false;

        protected SDCDrawItemListForm()
        {
        }

        public SDCDrawItemListForm(SDCDrawBase mainDDItem, bool isRefreshingValues)
            : base(mainDDItem)
        {
            this.isRefreshingValues = isRefreshingValues;
        }

        public override bool InitialForm()
        {
            bool ret = base.InitialForm();
            activeVariableList.Clear();
            if (ret && isRefreshingValues)
            {
                foreach (SDCDrawBase item in mainDrawData.DrawList)
                {
                    if (item.IsVariable())
                    {
                        activeVariableList.Add(item.GetItem());
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The engine refreshes this form's variables from when it is shown, and those of the form below
        /// again once it is closed (activation is not relied on: no window manager raises it here).
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshActiveVariableList(activeVariableList);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            SDCDrawItemListForm below = FormList.Count > 0 ? FormList[FormList.Count - 1] as SDCDrawItemListForm : null;
            if (below != null)
            {
                RefreshActiveVariableList(below.activeVariableList);
            }
        }

        public void RegisterRebuildEvent()
        {
            SDCDrawLayout layout = mainDrawData as SDCDrawLayout;
            if (layout != null && !layout.IsDisposed)
            {
                layout.SDCContainerRebuildEvent -= this.SDCRebuildHelper;
                layout.SDCContainerRebuildEvent += this.SDCRebuildHelper;
            }
        }

        public void UnRegisterRebuildEvent()
        {
            SDCDrawLayout layout = mainDrawData as SDCDrawLayout;
            if (layout != null)
            {
                layout.SDCContainerRebuildEvent -= this.SDCRebuildHelper;
            }
        }

        /// <summary>The menu was filled again: its list is built anew on the UI thread.</summary>
        protected void SDCRebuildHelper()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                while (subItemListBox.Controls.Count > 0)
                {
                    subItemListBox.Controls[0].Dispose();
                }
                InitialForm();
                RefreshActiveVariableList(activeVariableList);
            }));
        }

        /// <summary>Update notifications of the shown item, run on the UI thread.</summary>
        protected bool SDCUpdateHelper(UpdateType updateType, int symbolID)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.Update(updateType, symbolID)));
            }
            else
            {
                this.Update(updateType, symbolID);
            }
            return false;
        }

        protected virtual bool Update(UpdateType updateType, int symbolID)
        {
            if (mainDrawData != null && !mainDrawData.IsDisposed && (updateType == UpdateType.ALL || updateType == UpdateType.UPDATE_LABEL))
            {
                ddItemTitleBar.Title = mainDrawData.GetLabel();
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            UnRegisterRebuildEvent();
            base.Dispose(disposing);
        }
    }
}
