/*
 * Builds a scrollable list of child controls for one parent draw node. A caller sets
 * ParentNodeData, then calls GenerateSubItemList. That call asks SDCDynamicControlsBuilder to add
 * a control for each child in the node's DrawList, stacks the resulting list items top to bottom,
 * and then sets up the scroll bar.
 */
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System.Drawing;
using SDCModule;
using SDCModule.SDCDrawClass;
using ALVENEX.SDCControls.DrawBaseListItem;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCListBox : ALVENEX.Windows.Forms.ucPanel
    {
        private SDCModule.SDCDrawClass.SDCDrawBase parentNodeData;
        public SDCModule.SDCDrawClass.SDCDrawBase ParentNodeData
        {
            get { return parentNodeData; }
            set { parentNodeData = value; }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SDCListBox
            // 
            this.Size = new System.Drawing.Size(540, 350);
            this.ResumeLayout(false);
        }
        public SDCListBox()
        {
            InitializeComponent();
            ParentNodeData = null;
        }

        /// <summary>
        /// Returns false and adds nothing when ParentNodeData or its DrawList is null. Otherwise it
        /// returns true if CreateDynamicControl reported success for at least one child.
        /// </summary>
        public virtual bool GenerateSubItemList()
        {
            bool hasSubLevel = false;
            this.SuspendLayout();
            int i = 0;
            if (ParentNodeData != null && ParentNodeData.DrawList != null)
            {
                foreach (SDCDrawBase childNode in ParentNodeData.DrawList)
                {
                    if (SDCDynamicControlsBuilder.CreateDynamicControl(this, childNode))
                    {
                        hasSubLevel = true;
                    }
                }
                SDCDrawBaseListItem layoutItem = null;
                // Every list item in Controls is placed, including any added before this call.
                // Other controls are skipped and don't advance i, so items 55 px high land at 0,
                // 55, 110.
                foreach (Control ctl in this.Controls)
                {
                    if (ctl is SDCDrawBaseListItem)
                    {
                        layoutItem = (SDCDrawBaseListItem)ctl;
                        layoutItem.Location = new Point(0, i * layoutItem.Size.Height);
                        i++;
                    }
                }

                InitializeScrollBar();
            }
            this.ResumeLayout();
            return hasSubLevel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            // Only the reference is dropped, in both dispose paths. The node itself is not
            // disposed here.
            ParentNodeData = null;
            base.Dispose(disposing);
        }
    }
}
