using System;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.SDCControls.Resources;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Base of the forms that edit one variable: title bar with the variable's label, the SDC tool bar with
    /// Cancel and OK; derived forms put their editor at (0, 60) and write the value on OK.
    /// </summary>
    public class SDCVariableBaseForm : SDCBaseUpdateForm
    {
        protected SDCVariable mainVariable = null;
        protected SDCDrawBit bitData = null;
        protected bool isReadOnly = false;

        /// <summary>True when the value goes to the device as soon as OK is tapped.</summary>
        public bool IsImmediateCommit { get; set; }

        public SDCVariableBaseForm()
        {
            this.sdcToolBar.TitleButtons = TitleButtons.CancelOk;
            this.sdcToolBar.BottomButton.DialogResult = DialogResult.None;
            this.sdcToolBar.BottomButton.Tapped += new EventHandler(this.ButtonOK_Tapped);
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;
        }

        /// <summary>Shows the label of the variable (or bit) in the title bar; false when there is none.</summary>
        public virtual bool InitialForm()
        {
            if (mainVariable != null)
            {
                ddItemTitleBar.Title = mainVariable.Label;
                return true;
            }
            if (bitData != null && !bitData.IsDisposed)
            {
                ddItemTitleBar.Title = bitData.GetLabel();
                return true;
            }
            return false;
        }

        protected virtual void ButtonOK_Tapped(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>Asks the user to take the loop out of automatic control before a value is written; true when confirmed.</summary>
        protected bool LoopWarningConfirm()
        {
            return IMessageBox.Show(SDCControlResourceManager.GetString("SDC_Loop_Warning_Message"), SDCControlResourceManager.GetString("SDC_Loop_Warning_Title"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
        }

        /// <summary>Tells the user the device did not take the value.</summary>
        protected void NotifySetValueFailed(int returnCode)
        {
            IMessageBox.Show(string.Format(SDCControlResourceManager.GetString("SDC_Set_Value_Failed_Message"), (RETURNCODE)returnCode),
                SDCControlResourceManager.GetString("SDC_Set_Value_Failed_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Opens the editor that fits the variable (selection for an enumeration, check boxes for bits,
        /// edit pad otherwise) and gives its result; Cancel when the variable cannot be opened.
        /// </summary>
        public static DialogResult RunVariableEditForm(IntPtr variableItem, bool isReadOnly, bool isImmediateCommit)
        {
            SDCVariable variable = new SDCVariable(variableItem);
            if (variable.InitialVariable() != RETURNCODE.RETURN_SUCCESS)
            {
                return DialogResult.Cancel;
            }
            variable.IsImmediateCommit = isImmediateCommit;
            SDCVariableBaseForm form;
            switch (variable.EditControlType)
            {
                case VariableEditControlType.MultiSelect:
                    form = new SDCMultiSelectForm(variable, isReadOnly);
                    break;
                case VariableEditControlType.edtCBOX_swTree:
                    form = new SDCSingleSelectForm(variable, isReadOnly);
                    break;
                default:
                    form = new SDCVariableEditForm(variable, isReadOnly);
                    break;
            }
            using (form)
            {
                form.IsImmediateCommit = isImmediateCommit;
                if (form.InitialForm())
                {
                    return form.ShowDialog();
                }
            }
            return DialogResult.Cancel;
        }
    }
}
