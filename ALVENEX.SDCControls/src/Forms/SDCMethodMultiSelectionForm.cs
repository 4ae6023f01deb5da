/*
 * Method step form with a check box list over a set of bits. The caller sets SelectionLabels,
 * SelectionValues and CurrentSelection before InitialForm, which pairs labels with values and
 * passes CurrentSelection to the check box as its starting state. OK reads the checked items back
 * into CurrentSelection.
 */
using System;
using System.Collections.Generic;
using SDCModule;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>Check boxes for a method step whose value is a set of bits; CurrentSelection is the bits after OK.</summary>
    public class SDCMethodMultiSelectionForm : SDCMethodEditBaseForm
    {
        protected SDCCheckBox checkBox;

        public SDCMethodMultiSelectionForm(String methodTitle, String methodHelp)
            : base(methodTitle, methodHelp)
        {
            checkBox = new SDCCheckBox();
            checkBox.Location = new System.Drawing.Point(0, 60);
            this.Controls.Add(checkBox);
            sdcToolBar.BottomButton.Tapped += new EventHandler(this.ButtonOK_Tapped);
        }

        public List<string> SelectionLabels { get; set; }
        public List<Int32> SelectionValues { get; set; }
        public UInt32 CurrentSelection { get; set; }

        public override bool InitialForm()
        {
            // If either list is missing, the form reports false and builds no items.
            if (!base.InitialForm() || SelectionLabels == null || SelectionValues == null)
            {
                return false;
            }
            List<EnumData> items = new List<EnumData>();
            // Labels and values are paired by index, and the loop stops at the shorter list. For
            // example, three labels with two values give two items, and the third label is
            // dropped.
            for (int i = 0; i < SelectionLabels.Count && i < SelectionValues.Count; i++)
            {
                // The cast to uint turns a negative value into a large unsigned one, for example
                // -1 into 0xFFFFFFFF.
                items.Add(new EnumData((uint)SelectionValues[i], SelectionLabels[i], string.Empty));
            }
            checkBox.CheckItemList = items;
            return checkBox.GenerateCheckItemList(CurrentSelection);
        }

        protected void ButtonOK_Tapped(object sender, EventArgs e)
        {
            // Only OK writes CurrentSelection, so after a cancel it still holds the caller's
            // value.
            CurrentSelection = checkBox.GetCheckItemsValue();
        }
    }
}
