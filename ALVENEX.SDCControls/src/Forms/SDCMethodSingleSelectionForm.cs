using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
#if PocketPC
using SelreFen.OS;
#endif

namespace ALVENEX.SDCControls.Forms
{
    public class SDCMethodSingleSelectionForm : SDCMethodEditBaseForm
    {
        protected SDCComboBox comboBox;
        

        #region member property
        private List<string> selectionLabels = null;
        public System.Collections.Generic.List<string> SelectionLabels
        {
            get { return selectionLabels; }
            set { selectionLabels = value; }
        }
        private List<Int32> selectionValues = null;
        public System.Collections.Generic.List<Int32> SelectionValues
        {
            get { return selectionValues; }
            set { selectionValues = value; }
        }
        private int currentSelection = 0;
        public Int32 CurrentSelection
        {
            get { return currentSelection; }
            set { currentSelection = value; }
        }
        #endregion

        public SDCMethodSingleSelectionForm(String methodTitle, String methodHelp) :
            base(methodTitle, methodHelp)
        {
            this.SuspendLayout();

            comboBox = new SDCComboBox();
            comboBox.Location = new Point(0, 60);
            this.Controls.Add(comboBox);
            CurrentSelection = -1;
            sdcToolBar.BottomButton.Tapped += new EventHandler(ButtonOK_Tapped);

            this.ResumeLayout();
        }

        #region virtual interface implementation
        public override bool InitialForm()
        {
            bool initialResult = false;

            if (base.InitialForm())
            {
                // assume that SDCToolBar has been setup
                if (SelectionLabels != null && SelectionValues != null)
                {
                    initialResult = comboBox.GenerateRadioList(SelectionLabels, CurrentSelection);
                }
            }

            return initialResult;
        }
        #endregion

        #region internal event handler
        protected void ButtonOK_Tapped(Object sender, EventArgs e)
        {
            CurrentSelection = comboBox.GetRadioItemsValue();
        }
        #endregion

        #region destructor
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SelectionLabels = null;
                SelectionValues = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
