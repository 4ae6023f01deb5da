/*
 * Edits one variable on a pad chosen by its EditControlType. Numeric gets the numeric pad and
 * every other type gets the text pad, so exactly one pad exists. Both pads refuse all keys on a
 * read-only form and send their Enter key to the same OK handler as the tool bar. InitialForm
 * loads and selects the variable's edit value, and OK writes it with SetValue, leaving the form
 * open on failure.
 */
using System;
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>Edits a numeric variable on the numeric pad, or a text variable on the keypad.</summary>
    public class SDCVariableEditForm : SDCVariableBaseForm
    {
        protected SDCNumericEditBox numericPad = null;
        protected SDCTextEditBox textPad = null;

        public SDCVariableEditForm(SDCVariable variableData, bool isReadOnly)
        {
            this.mainVariable = variableData;
            this.isReadOnly = isReadOnly;
            this.SuspendLayout();
            if (variableData.EditControlType == VariableEditControlType.Numeric)
            {
                numericPad = new SDCNumericEditBox();
                numericPad.Location = new System.Drawing.Point(0, 60);
                // The lambda reads this.isReadOnly on every key, so it follows the field's current
                // value and not the value it had at construction.
                numericPad.SDCNumericEditBoxIsInputValidEvent += (value, key, text, isSelected) => !this.isReadOnly;
                numericPad.SDCNumericEditBoxOnPadEnter = this.ButtonOK_Tapped;
                this.Controls.Add(numericPad);
            }
            else
            {
                textPad = new SDCTextEditBox();
                textPad.Location = new System.Drawing.Point(0, 60);
                textPad.SDCTextEditBoxIsInputValidEvent += (key, text, isSelected) => !this.isReadOnly;
                textPad.SDCTextEditBoxOnPadEnter = this.ButtonOK_Tapped;
                this.Controls.Add(textPad);
            }
            this.ResumeLayout(false);
        }

        protected SDCTextBox EditBox
        {
            // Exactly one pad is created by the constructor, so this always returns the box of the
            // active pad.
            get { return numericPad != null ? numericPad.editBox : textPad.editBox; }
        }

        public override bool InitialForm()
        {
            if (!base.InitialForm())
            {
                return false;
            }
            EditBox.Text = mainVariable.GetEditValue();
            // The index lands on the last character. For example, "12.5" has length 4 and gives
            // InputIndex 3, while empty text gives -1.
            EditBox.InputIndex = EditBox.Text.Length - 1;
            EditBox.TextSelected = true;
            return true;
        }

        /// <summary>Writes the typed value; when the device does not take it, the user is told and the form stays open.</summary>
        protected override void ButtonOK_Tapped(object sender, EventArgs e)
        {
            if (isReadOnly)
            {
                // On a read-only form, OK only cancels and nothing is written.
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            if (!LoopWarningConfirm())
            {
                // If the loop warning is declined, nothing is written and the form stays open.
                return;
            }
            int ret = mainVariable.SetValue(EditBox.Text);
            if (ret != (int)RETURNCODE.RETURN_SUCCESS)
            {
                NotifySetValueFailed(ret);
                // After a failed write, the typed text is replaced with the variable's current
                // edit value.
                EditBox.Text = mainVariable.GetEditValue();
                return;
            }
            base.ButtonOK_Tapped(sender, e);
        }
    }
}
