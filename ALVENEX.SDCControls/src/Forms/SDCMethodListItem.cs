using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SDCModule.SDCDrawClass;
using SDCModule;
using System.Drawing;

#if PocketPC
using SelreFen.OS;
using SelreFen.Windows.Forms;
#endif

namespace ALVENEX.SDCControls.Forms
{
    public class SDCMethodListItem : ALVENEX.SDCControls.Forms.SDCListItem
    {
        #region constructor
        public SDCMethodListItem(String methodName, String help, UI_DATA_TYPE type, SDCMethodDialogData data)
        {
            methodTitle = methodName;
            editHelp = help;
            editType = type;
            editData = data;
            CurrentSelection = -1;
            EditText = String.Empty;
            InitializeComponent();
            SetUpValue();
        }
        private void InitializeComponent()
        {
            this.Size = new Size(540, 55);
            this.Tapped += new EventHandler(SDCMethodListItem_Tapped);
        }
        #endregion

        #region member property
        private int currentSelection = 0;
        public Int32 CurrentSelection
        {
            get { return currentSelection; }
            set { currentSelection = value; }
        }
        private String editText = string.Empty;
        public String EditText
        {
            get { return editText; }
            set { editText = value; }
        }
        private int maxChars = 0;
        public Int32 MaxChars
        {
            get { return maxChars; }
            set { maxChars = value; }
        }
        private int decimalLimit = 0;
        public Int32 DecimalLimit
        {
            get { return decimalLimit; }
            set { decimalLimit = value; }
        }
        private bool isPassword = false;
        public bool IsPassword
        {
            get { return isPassword; }
            set { isPassword = value; }
        }

        protected UI_DATA_TYPE editType = UI_DATA_TYPE.DATA_UNINTIAL;
        protected String methodTitle = String.Empty;
        protected String editHelp = String.Empty;
        protected SDCMethodDialogData editData = null;
        protected COMBO_BOX_TYPE comboType = COMBO_BOX_TYPE.UNKNOWN;
        protected List<String> selectionLabels = null;
        protected List<Int32> selectionValues = null;
        #endregion

        #region private function implementation
        protected void SetUpValue()
        {
            if (editData != null)
            {
                switch (editType)
                {
                    case UI_DATA_TYPE.DATA_DECIMAL_INPUT:
                    case UI_DATA_TYPE.DATA_TEXT_INPUT:
                    case UI_DATA_TYPE.DATA_PASSWORD_INPUT:
                        {
                            Int32 maxLength   = 0;
                            Int32 decimalNums = 0;
                            EditText = base.HeadText = editData.GetEditBoxValue(out maxLength, out decimalNums);
                            MaxChars = maxLength;
                            DecimalLimit = decimalNums;
                        }
                        break;
                    case UI_DATA_TYPE.DATA_SELECTION_INPUT:
                        {
                            if (editData.GetComboList(out selectionLabels, out selectionValues) == RETURNCODE.SDC_COMM_OK)
                            {
                                CurrentSelection = editData.GetCurrentComboSelection();
                                comboType = editData.GetComboType();
                                if (comboType == COMBO_BOX_TYPE.MULTIPLE_SELECTION)
                                {
                                    base.HeadText = System.Convert.ToUInt32(CurrentSelection).ToString("X02");
                                }
                                else if (comboType == COMBO_BOX_TYPE.SINGLE_SELECTION)
                                {
                                    if (CurrentSelection >= 0 && CurrentSelection < selectionLabels.Count)
                                    {
                                        base.HeadText = selectionLabels[CurrentSelection];
                                    }
                                }
                            }
                        }
                        break;
                    case UI_DATA_TYPE.DATA_SPECIAL_BUILTIN:
                        base.HeadText = "Some variable values have changed during the execution of this method .\r\nCommit or Cancel these changes after leaving the method execution dialog.";
                        base.ItemStyle = ListItemStyle.None;
                        this.Enabled = false;
                        break;
                    default:
                        // not support yet
                        break;
                }
            }
        }
        #endregion

        #region internal event handler
        protected virtual void SDCMethodListItem_Tapped(Object sender, EventArgs e)
        {
            switch (editType)
            {
                case UI_DATA_TYPE.DATA_DECIMAL_INPUT:
                case UI_DATA_TYPE.DATA_TEXT_INPUT:
                case UI_DATA_TYPE.DATA_PASSWORD_INPUT:
                    {
                        using (SDCMethodTextEditForm editForm = new SDCMethodTextEditForm(methodTitle, editHelp, editData))
                        {
                            if (editForm.InitialForm())
                            {
                                editForm.editPad.editBox.Text = EditText;
                                editForm.editPad.editBox.IsPassword = IsPassword;
                                if (MaxChars > 0)
                                    editForm.editPad.editBox.MaxLength = MaxChars;
                                editForm.editPad.editBox.DecimalLength = DecimalLimit;
                                editForm.editPad.editBox.InputIndex = EditText.Length - 1;
                                editForm.editPad.editBox.TextSelected = true;
                                editForm.editPad.editBox.Focus();
                                editForm.ShowDialog();
                                if (editForm.DialogResult == DialogResult.OK)
                                {
                                    EditText = editForm.EditText;
                                    base.HeadText = EditText;
                                }
                            }
                        }
                    }
                    break;
                case UI_DATA_TYPE.DATA_SELECTION_INPUT:
                    {
                        if (comboType == COMBO_BOX_TYPE.MULTIPLE_SELECTION)
                        {
                            using (SDCMethodMultiSelectionForm multiSelection = new SDCMethodMultiSelectionForm(methodTitle, editHelp))
                            {
                                if (multiSelection != null)
                                {
                                    multiSelection.SelectionLabels = selectionLabels;
                                    multiSelection.SelectionValues = selectionValues;
                                    multiSelection.CurrentSelection = (UInt32)CurrentSelection;
                                    if (multiSelection.InitialForm())
                                    {
                                        multiSelection.ShowDialog();
                                        if (multiSelection.DialogResult == DialogResult.OK)
                                        {
                                            CurrentSelection = (Int32)multiSelection.CurrentSelection;
                                            base.HeadText = Convert.ToUInt32(CurrentSelection).ToString("X02");
                                        }
                                    }
                                }
                            }
                        }
                        else if (comboType == COMBO_BOX_TYPE.SINGLE_SELECTION)
                        {
                            using(SDCMethodSingleSelectionForm singleSelection  = new SDCMethodSingleSelectionForm(methodTitle, editHelp))
                            {
                                if (singleSelection != null)
                                {
                                    singleSelection.SelectionLabels = selectionLabels;
                                    singleSelection.SelectionValues = selectionValues;
                                    singleSelection.CurrentSelection = CurrentSelection;
                                    if (singleSelection.InitialForm())
                                    {
                                        singleSelection.ShowDialog();
                                        if (singleSelection.DialogResult == DialogResult.OK)
                                        {
                                            CurrentSelection = singleSelection.CurrentSelection;
                                            if (CurrentSelection != -1)
                                            {
                                                if (CurrentSelection < selectionLabels.Count)
                                                {
                                                    base.HeadText = selectionLabels[CurrentSelection];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // not support yet
                        }
                    }
                    break;
                case UI_DATA_TYPE.DATA_SPECIAL_BUILTIN:
                    // do nothing
                    break;
                default:

                    break;
            }
        }
        #endregion

        #region destructor
        protected override void Dispose(bool disposing)
        {
            methodTitle = null;
            editHelp = null;
            editData = null;
            selectionLabels = null;
            selectionValues = null;
            EditText = null;

            base.Dispose(disposing);
        }
        #endregion
    }
}
