/*
 * Method step form with a radio list. The constructor places the combo box and hooks the OK
 * button, InitialForm fills the list from the menu's labels, and OK hands the chosen value back
 * through Select.
 */
using System;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>A method step that offers a menu of choices; the choice goes back to the method on OK.</summary>
    public class SDCMethodMenu : SDCMethodEditBaseForm
    {
        protected SDCComboBox comboBox;
        protected SDCMethodMenuData menuData;

        public SDCMethodMenu(SDCMethodMenuData menuData, IntPtr showData, IntPtr userInputData)
            : base(menuData.Title, string.Empty)
        {
            this.menuData = menuData;
            comboBox = new SDCComboBox();
            comboBox.Location = new System.Drawing.Point(0, 60);
            this.Controls.Add(comboBox);
            sdcToolBar.BottomButton.Tapped += new EventHandler(this.ButtonOK_Tapped);
        }

        public override bool InitialForm()
        {
            // The radio list is built only when the base initialization succeeds, and a failure in
            // either step makes the form report false.
            return base.InitialForm() && comboBox.GenerateRadioList(menuData.Labels, -1);
        }

        protected void ButtonOK_Tapped(object sender, EventArgs e)
        {
            // This runs on every OK tap and only passes the chosen value on; closing the form is
            // left to the button.
            menuData.Select(comboBox.GetRadioItemsValue());
        }
    }
}
