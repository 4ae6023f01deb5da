/*
 * Lists the variables of one write-as-one relation and writes them to the device together.
 * InitialForm takes the relation's handles from SDCModule's single instance and adds a list item
 * for each variable that initializes, stacking them 55 pixels apart in a scrolling panel. A tap
 * opens the shared variable edit form, and all items are then refreshed, with changed variables
 * highlighted. OK sends the relation with WriteWAO and closes only on success, and any other close
 * calls DiscardWAO.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.SDCControls.Resources;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Edits the variables of a write-as-one relation (e.g. range unit and values, which one command writes):
    /// each new value is kept until OK writes them together; Cancel drops them.
    /// </summary>
    public class SDCWriteAsOneForm : SDCBaseUpdateForm
    {
        /// <summary>
        /// This ID selects the relation for every module call the form makes: GetWAOVariables,
        /// WriteWAO and DiscardWAO.
        /// </summary>
        private readonly uint waoID;
        private ucPanel variableBox;

        public SDCWriteAsOneForm(uint waoID)
        {
            this.waoID = waoID;
            this.variableBox = new ucPanel();
            this.variableBox.AutoScroll = true;
            this.variableBox.Location = new System.Drawing.Point(0, 60);
            this.variableBox.Size = new System.Drawing.Size(540, 350);
            this.Controls.Add(this.variableBox);
            this.sdcToolBar.TitleButtons = TitleButtons.CancelOk;
            // With DialogResult None, tapping OK does not close the form by itself;
            // ButtonOK_Tapped sets OK only after a successful write.
            this.sdcToolBar.BottomButton.DialogResult = DialogResult.None;
            this.sdcToolBar.BottomButton.Tapped += new EventHandler(this.ButtonOK_Tapped);
            this.sdcToolBar.ButtonHelp.Visible = false;
        }

        /// <summary>Lists the variables of the relation; false when it has none.</summary>
        public bool InitialForm()
        {
            ddItemTitleBar.Title = SDCControlResourceManager.GetString("SDC_Write_As_One_Title");
            activeVariableList.Clear();
            activeVariableList.AddRange(SDCModule.SDCModule.SDCInstance.GetWAOVariables(waoID));
            int index = 0;
            foreach (IntPtr handle in activeVariableList)
            {
                SDCVariable variable = new SDCVariable(handle);
                // A variable that fails to initialize gets no item, and index counts only the
                // items added, so there are no gaps. For example, if the third handle fails, the
                // fourth item is placed at y=110.
                if (variable.InitialVariable() == RETURNCODE.RETURN_SUCCESS)
                {
                    SDCListItem item = new SDCListItem();
                    item.Size = new System.Drawing.Size(530, 55);
                    item.Location = new System.Drawing.Point(0, 55 * index++);
                    item.Tag = variable;
                    item.Tapped += new EventHandler(this.VariableItem_Tapped);
                    variableBox.Controls.Add(item);
                }
            }
            UpdateItems();
            // Returns false when no variable initialized, even if the relation returned handles.
            return index > 0;
        }

        private void UpdateItems()
        {
            foreach (Control control in variableBox.Controls)
            {
                SDCListItem item = control as SDCListItem;
                // Controls that are not list items, or that carry no variable, are skipped.
                SDCVariable variable = item == null ? null : item.Tag as SDCVariable;
                if (variable != null)
                {
                    item.HeadText = variable.Label;
                    item.TailText = variable.GetDisplayValue();
                    item.BackColor = variable.IsValueChanged() ? SDCControlResourceManager.HighlightColor : variableBox.BackColor;
                }
            }
        }

        private void VariableItem_Tapped(object sender, EventArgs e)
        {
            SDCVariable variable = ((SDCListItem)sender).Tag as SDCVariable;
            // Each edit goes through the shared edit form, and UpdateItems then shows the pending
            // value and its highlight.
            SDCVariableBaseForm.RunVariableEditForm(variable.hCVarPtr, false, false);
            UpdateItems();
        }

        /// <summary>Writes the relation; when the device does not take it the user is told and the values stay to be changed.</summary>
        private void ButtonOK_Tapped(object sender, EventArgs e)
        {
            RETURNCODE result = SDCModule.SDCModule.SDCInstance.WriteWAO(waoID);
            // The items are refreshed before the result is checked, so the list shows the values
            // as they are after the write attempt, whether it succeeded or failed.
            UpdateItems();
            if (result != RETURNCODE.RETURN_SUCCESS)
            {
                IMessageBox.Show(string.Format(SDCControlResourceManager.GetString("SDC_Set_Value_Failed_Message"), result),
                    SDCControlResourceManager.GetString("SDC_Set_Value_Failed_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Any result other than OK (cancel, back or close) discards the pending values, and a
            // successful write is the only path that keeps them.
            if (this.DialogResult != DialogResult.OK)
            {
                SDCModule.SDCModule.SDCInstance.DiscardWAO(waoID);
            }
            base.OnClosed(e);
        }
    }
}
