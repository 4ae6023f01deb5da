/*
 * A form for choosing one value of a variable from a combo box. InitialForm runs the base setup,
 * then asks the variable for its items and selected value and fills the combo box. OK writes the
 * chosen index back to the variable. If that write fails or the loop warning is declined, the form
 * rebuilds its list from the variable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using ALVENEX.SDCControls.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCSingleSelectForm : SDCVariableBaseForm
    {
        protected SDCComboBox comboBox;
        protected List<EnumData> RadioItemList;
        public SDCSingleSelectForm(SDCVariable variableData, bool isReadOnly)
        {
            mainVariable = variableData;
            this.isReadOnly = isReadOnly;
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            comboBox = new SDCComboBox();
            SuspendLayout();
            comboBox.Location = new Point(0, 60);
            comboBox.Name = "comboBox";
            Controls.Add(comboBox);
            ResumeLayout(false);
        }
        public override bool InitialForm()
        {
            bool Result = false;
            SuspendLayout();
            // Result stays false when base initialization fails, and the list is then not
            // generated.
            if (base.InitialForm()) Result = GenerateRadioList();

            ResumeLayout();
            return Result;
        }
        protected bool GenerateRadioList()
        {
            bool catchErr = false;
            string radioButtonSelectedValue = null;
            // Only variables whose edit control type is edtCBOX_swTree are loaded; for any other
            // type, or a null variable, this returns false.
            if (mainVariable != null && mainVariable.EditControlType == VariableEditControlType.edtCBOX_swTree)
            {
                if (mainVariable.GetComboBoxValue(ref RadioItemList, ref radioButtonSelectedValue) == RETURNCODE.RETURN_SUCCESS)
                {
                    // The form's result is whatever the combo box reports after filling itself
                    // with the items and the selected value.
                    catchErr = comboBox.GenerateRadioList(RadioItemList, radioButtonSelectedValue);
                } // if (mainVariable.GetComboBoxValue(...) == RETURNCODE.RETURN_SUCCESS)...
            } // if (mainVariable != null ...)
            return catchErr;
        }// GenerateRadioList()
        protected void UndoChanges()
        {
            // Clears the combo box's child controls before InitialForm regenerates them,
            // discarding the user's unsaved selection.
            comboBox.Controls.Clear();
            InitialForm();
        } // UndoChanges()
        protected override void ButtonOK_Tapped(object sender, EventArgs e)
        {
            if (LoopWarningConfirm())
            {
                int selectedRadioButtonIndex = comboBox.GetRadioItemsValue();
                // An index of -1 means nothing is selected; nothing is written to the variable,
                // and the base OK handler still runs.
                if (selectedRadioButtonIndex != -1)
                {
                    // The index is cast to uint, which is valid here because -1 has already been
                    // excluded.
                    int cErr = mainVariable.SetComboBoxValue((uint)selectedRadioButtonIndex);
                    if (cErr != (int)RETURNCODE.RETURN_SUCCESS) // can't set anything = error
                    {
                        NotifySetValueFailed(cErr);
                        UndoChanges();
                    } // if(mainVariable.SetComboBoxValue(selected...
                    else base.ButtonOK_Tapped(sender, e);
                }// if (selectedRadioButtonIndex != -1)
                else base.ButtonOK_Tapped(sender, e);
            }// if (LoopWarningConfirm())
            else UndoChanges();
        } // ButtonOK_Tapped(...)

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true 表示應處置 Managed 資源，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Drops the variable reference before base disposal.
            mainVariable = null;
            base.Dispose(disposing);
        } // Dispose()
    } // class SDCSingleSelectForm
} // namespace ALVENEX.SDCControls.Forms
