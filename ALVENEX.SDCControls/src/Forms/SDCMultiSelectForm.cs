using System;
using System.Collections.Generic;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using System.Windows.Forms;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Multi-select form for variable type is enumeration
    /// </summary>
    public class SDCMultiSelectForm : SDCVariableBaseForm
    {
        #region private members
        /// <summary>
        /// Variable's sub-items list box
        /// </summary>
        protected SDCCheckBox subItemListBox;
        #endregion 

        #region constructors
        /// <summary>
        /// SDCVariable Constructor
        /// </summary>
        /// <param name="variableData">SDCVariable</param>
        /// <param name="isReadOnly">If the form is used for read only</param>
        public SDCMultiSelectForm(SDCVariable variableData, bool isReadOnly)
        {
            this.mainVariable = variableData;
            this.isReadOnly = isReadOnly;
            // Must run after isReadOnly is set, since InitializeComponent reads it to make the
            // check boxes read-only.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor for the multiselect drawbit
        /// </summary>
        /// <param name="drawBit">SDCDrawBit</param>
        public SDCMultiSelectForm(SDCDrawBit drawBit)
        {
            // Bit mode is never read-only and commits immediately. mainVariable stays null, so OK
            // takes the bit branch.
            this.bitData = drawBit;
            this.isReadOnly = false;
            this.IsImmediateCommit = true;
            this.InitializeComponent();
        }
        #endregion

        private void InitializeComponent()
        {
            this.subItemListBox = new SDCCheckBox();
            this.SuspendLayout();
            // 
            // SDCMultiSelectForm 
            //             
            this.subItemListBox.Location = new System.Drawing.Point(0, 60);
            this.subItemListBox.Name = "subItemListBox";
            if (this.isReadOnly)
            {
                this.subItemListBox.IsReadOnly = true;
            }
            else
            {
                this.subItemListBox.IsReadOnly = false;
            }
            this.Controls.Add(this.subItemListBox);

            this.ResumeLayout();
        }
 
        #region override methods

        /// <summary>
        /// Initial the form
        /// </summary>
        public override bool InitialForm()
        {
            bool isSuccess = false;
            // Layout stays suspended across base init and list building, and is resumed even if
            // either step fails. If base init fails, the list is not built.
            this.SuspendLayout();
            if (base.InitialForm())
            {
                isSuccess = this.GenerateCheckItemList();
            }
            this.ResumeLayout();
            return isSuccess;
        }

        /// <summary>
        /// Fill the lookuplist with checkbox item
        /// </summary>
        /// <returns>true if fill successfully</returns>
        protected bool GenerateCheckItemList()
        {
            bool isSuccess = false;
            uint currentValue;
            // Get parameter(s) from SDC library

            if (mainVariable != null && mainVariable.EditControlType == VariableEditControlType.MultiSelect)
            {
                List<EnumData> subItems = null;

                // Check items are built only when the library reports SDC_SUCCESS; any other code
                // leaves the form uninitialized (false).
                if (mainVariable.GetCheckBoxValue(out subItems, out currentValue) == RETURNCODE.SDC_SUCCESS)
                {
                    subItemListBox.CheckItemList = subItems;
                    isSuccess = subItemListBox.GenerateCheckItemList(currentValue);
                }
            }
            else if (this.bitData != null)
            {
                isSuccess = subItemListBox.GenerateCheckItem(bitData);
            }
            return isSuccess;

        }

        /// <summary>
        /// Undo the initialize
        /// </summary>
        protected void UndoChanges()
        {
            // Old check controls are removed first, so re-initialization rebuilds the list instead
            // of adding to it. Unsaved ticks are discarded.
            this.subItemListBox.Controls.Clear();
            this.InitialForm();
        }

        /// <summary>
        /// Click Ok button event handler
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Args</param>
        protected override void ButtonOK_Tapped(object sender, EventArgs e)
        {
            if (!this.isReadOnly)
            {
                if (this.LoopWarningConfirm())
                {
                    if (this.mainVariable != null)
                    {
                        // All ticked items are combined into a single uint value. A nonzero return
                        // from SetCheckBoxValue counts as failure: the user is notified, the boxes
                        // are reset, and the form stays open.
                        uint value = this.subItemListBox.GetCheckItemsValue();
                        int ret = this.mainVariable.SetCheckBoxValue(value);
                        if (ret != 0)
                        {
                            this.NotifySetValueFailed(ret);
                            this.UndoChanges();
                        }
                        else
                        {
                            base.ButtonOK_Tapped(sender, e);
                        }
                    }
                    else if (this.bitData != null)
                    {
                        // Bit mode writes one on/off state, then closes through the base OK
                        // handler.
                        bool selected = this.subItemListBox.GetCheckItemValue();
                        this.bitData.WriteValue(selected);
                        base.ButtonOK_Tapped(sender, e);
                    }
                }
                else
                {
                    // Declining the loop warning writes nothing, resets the boxes and keeps the
                    // form open.
                    this.UndoChanges();
                }
            }
            else// if OK in read mode, close the window and quit.
            {
                // Cancel tells the caller nothing was written.
                this.DialogResult = DialogResult.Cancel;
            }
        }
        #endregion

        #region Dispose Method

        /// <summary>
        /// Release all the resources used by this instance.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            // References are dropped before base disposal, whichever constructor was used.
            this.mainVariable = null;
            this.bitData = null;
            base.Dispose(disposing);
            return;
        }
        #endregion
    }
}
