/*
 * Method step form with a text keypad. It accepts every key, and OK copies the edit box text into
 * EditText.
 */
using System;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>The keypad a method step's text or number is typed on; EditText is the text after OK.</summary>
    public class SDCMethodTextEditForm : SDCMethodEditBaseForm
    {
        public SDCTextEditBox editPad;
        protected SDCMethodDialogData methodData;

        public SDCMethodTextEditForm(String methodTitle, String methodHelp, SDCMethodDialogData data)
            : base(methodTitle, methodHelp)
        {
            methodData = data;
            editPad = new SDCTextEditBox();
            editPad.Location = new System.Drawing.Point(0, 60);
            // The handler always returns true, so no key is refused and the typed text is not
            // checked here.
            editPad.SDCTextEditBoxIsInputValidEvent += (key, text, isSelected) => true;
            this.Controls.Add(editPad);
            sdcToolBar.BottomButton.Tapped += new EventHandler(this.ButtonOK_Tapped);
        }

        /// <summary>
        /// EditText stays null until OK is tapped, so a null value means the user never confirmed.
        /// </summary>
        public string EditText { get; private set; }

        protected void ButtonOK_Tapped(object sender, EventArgs e)
        {
            EditText = editPad.editBox.Text;
        }
    }
}
