/*
 * Edits one SDCDrawEditDisplay on a full form. The upper box holds disabled rows showing display
 * variables. The lower box holds tappable rows for edit variables. Each row is an SDCListItem
 * whose Tag is an SDCVariable built from a pointer that GetDisplayList or GetEditList returns.
 * InitialForm must run before the form loads: it fills both lists and adds every pointer to
 * activeVariableList. OnLoad reads those variables and starts a one-second timer, and each tick
 * refreshes the tail texts and edit-row highlights. Tapping an edit row pauses the timer, runs an
 * edit dialog, and refreshes the form on OK.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using ALVENEX.SDCControls.Resources;
using ALVENEX.SDCControls.DrawBaseListItem;

using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCDrawEditDisplayForm : SDCBaseForm
    {    
        protected SDCToolBar sdcToolBar;
        protected ucTitleBar ddItemTitleBar;
        protected ucPanel displayBox;
        protected ucPanel editBox;
        protected SDCDrawEditDisplay drawEditDisplay;
        /// <summary>
        /// Set from the first edit row's BackColor and used to unhighlight edit rows.
        /// </summary>
        protected System.Drawing.Color originalColor;
        /// <summary>
        /// Created in OnLoad, so it is null until the form loads.
        /// </summary>
        protected Timer updateTimer;
        /// <summary>
        /// Lays out a 640×480 form: a 100-wide toolbar on the right, a 55-high title bar, a display
        /// box at y 60 and an edit box at y 235, each 175 high.
        /// </summary>
        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCToolBar();
            this.ddItemTitleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.displayBox = new ALVENEX.Windows.Forms.ucPanel();
            this.editBox = new ALVENEX.Windows.Forms.ucPanel();
            this.SuspendLayout();

            this.sdcToolBar.Dock = DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Back;

            this.ddItemTitleBar.Image = null;
            this.ddItemTitleBar.LocalizableTitleKeyword = "";
            this.ddItemTitleBar.Location = new System.Drawing.Point(0, 0);
            this.ddItemTitleBar.Name = "ddItemTitleBar";
            this.ddItemTitleBar.Size = new System.Drawing.Size(540, 55);
            this.ddItemTitleBar.TabIndex = 1;
            this.ddItemTitleBar.Title = "Edit Display Form";

            this.displayBox.AutoScroll = true;
            this.displayBox.Location = new System.Drawing.Point(0, 60);
            this.displayBox.Name = "displayBox";
            this.displayBox.Size = new System.Drawing.Size(540, 175);
            this.displayBox.Enabled = false;

            this.editBox.AutoScroll = true;
            this.editBox.Location = new System.Drawing.Point(0, 235);
            this.editBox.Name = "editBox";
            this.editBox.Size = new System.Drawing.Size(540, 175);

            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.editBox);
            this.Controls.Add(this.displayBox);
            this.Controls.Add(this.ddItemTitleBar);
            this.Controls.Add(this.sdcToolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SDCDrawEditDisplayForm";

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only lays out the form. drawEditDisplay stays null, so InitialForm builds nothing and
        /// returns false.
        /// </summary>
        protected SDCDrawEditDisplayForm()
        {
            InitializeComponent();
        }
 
        /// <summary>
        /// The help button starts hidden, and InitialHelpButton shows it only when help text
        /// exists. activeVariableList is cleared so that ReadVariables on load gets only the pointers added by the
        /// two list builders.
        /// </summary>
        public SDCDrawEditDisplayForm(SDCDrawEditDisplay mainDDItem) : this()
        {
            drawEditDisplay = mainDDItem;
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;

            activeVariableList.Clear();
        }

        /// <summary>
        /// The result comes only from GenerateEditList, so it is true only when at least one edit
        /// row was added. Rows found only in the display list do not count.
        /// </summary>
        public virtual bool InitialForm()
	    {
		    bool			eReturn = false;
    		
		    SuspendLayout();

            if (this.drawEditDisplay != null)
            {
                ddItemTitleBar.Title = this.drawEditDisplay.GetLabel();
                InitialToolBar();
                GenerateDisplayList();
                eReturn = GenerateEditList();
            }

            ResumeLayout();

            return eReturn;
    	}

        /// <summary>
        /// Returns true once a display row is added. If GetDisplayList fails, it adds no rows and
        /// no pointers.
        /// </summary>
        protected bool GenerateDisplayList()
        {
            bool eReturn = false;
            List<System.IntPtr> displayList;
            if (this.drawEditDisplay.GetDisplayList(out displayList) == RETURNCODE.RETURN_SUCCESS)
            {
                SDCVariable sdcVariable = null;
                SDCListItem listItem = null;
                int itemIndex = 0;

                // Each pointer is added to activeVariableList before its variable is initialised, so one that
                // fails still goes to ReadVariables.
                foreach (System.IntPtr cvarPtr in displayList)
                {
                    activeVariableList.Add(cvarPtr);
                    sdcVariable = new SDCVariable(cvarPtr);
                    if (sdcVariable.InitialVariable() == RETURNCODE.RETURN_SUCCESS)
                    {
                        listItem = GenerateDisplayItem(sdcVariable);

                        if (listItem != null)
                        {
                            // itemIndex advances only for added rows, so a skipped variable leaves
                            // no gap; the second added row sits at y 55.
                            listItem.Location = new System.Drawing.Point(0, listItem.Size.Height * itemIndex);
                            this.displayBox.Controls.Add(listItem);
                            itemIndex++;
                            eReturn = true;
                        }
                    }
                }
            }

            return eReturn;
        }

        /// <summary>
        /// The row is disabled and gets no tap handler. Its Tag keeps the variable for
        /// UpdateDisplayBox.
        /// </summary>
        protected SDCListItem GenerateDisplayItem(SDCVariable itemData)
        {
            SDCListItem listItem = new SDCListItem();

            if (listItem != null)
            {
                listItem.Size = new System.Drawing.Size(530, 55);
                listItem.HeadText = itemData.Label;
                listItem.TailText = itemData.GetDisplayValue();
                listItem.ItemStyle = ListItemStyle.None;
                listItem.Tag = itemData;
                listItem.Enabled = false;
            }

            return listItem;
        }

        /// <summary>
        /// Works like GenerateDisplayList, but fills editBox with tappable rows.
        /// </summary>
        protected bool GenerateEditList()
        {
            bool eReturn = false;
            List<System.IntPtr> editList;
            if (this.drawEditDisplay.GetEditList(out editList) == RETURNCODE.RETURN_SUCCESS)
            {
                SDCVariable sdcVariable = null;
                SDCListItem listItem = null;
                int itemIndex = 0;

                foreach (System.IntPtr cvarPtr in editList)
                {
                    activeVariableList.Add(cvarPtr);
                    sdcVariable = new SDCVariable(cvarPtr);
                    if (sdcVariable.InitialVariable() == RETURNCODE.RETURN_SUCCESS)
                    {
                        listItem = GenerateEditItem(sdcVariable);

                        if (listItem != null)
                        {
                            listItem.Location = new System.Drawing.Point(0, listItem.Size.Height * itemIndex);
                            this.editBox.Controls.Add(listItem);
                            itemIndex++;
                            eReturn = true;
                        }
                    }
                }
            }

            return eReturn;
        }

        protected SDCListItem GenerateEditItem(SDCVariable itemData)
        {
            SDCListItem listItem = new SDCListItem();

            if (listItem != null)
            {
                // IsEmpty holds only while the field is the default Color, so only the first edit
                // row's color is kept. A form with no edit rows never sets it.
                if (this.originalColor.IsEmpty)
                {
                    this.originalColor = listItem.BackColor;
                }

                listItem.Size = new System.Drawing.Size(530, 55);
                listItem.HeadText = itemData.Label;
                listItem.TailText = itemData.GetDisplayValue();
                listItem.Tag = itemData;
                listItem.Enabled = true;
                listItem.Tapped += new System.EventHandler(this.EditItem_Tapped);
            }

            return listItem;
        }

        /// <summary>
        /// The timer stops first so no tick refreshes rows while the modal editor is open. editBox
        /// is disabled to block further taps until the dialog returns. The handler needs
        /// updateTimer, which exists only after OnLoad.
        /// </summary>
        protected void EditItem_Tapped(object sender, System.EventArgs e)
        {
            updateTimer.Enabled = false;
            if (sender is SDCListItem)
            {
                SDCListItem tempListItem = sender as SDCListItem;
                editBox.Enabled = false;

                if (tempListItem.Tag != null && tempListItem.Tag is SDCVariable)
                {
                    SDCVariable editVariable = tempListItem.Tag as SDCVariable;

                    // Only an OK result triggers an immediate refresh. Other results wait for the
                    // next tick once the timer restarts.
                    if (RunEditForm(editVariable) == System.Windows.Forms.DialogResult.OK)
                    {
                        UpdateForm();
                    }
                }

                editBox.Enabled = true;
            }

            updateTimer.Enabled = true;
        }

        /// <summary>
        /// A non-zero write-as-one relation id opens the write-as-one form for that id. An id of 0
        /// opens the single-variable editor on the variable's pointer. A null variable returns
        /// Cancel.
        /// </summary>
        protected DialogResult RunEditForm(SDCVariable editVariable)
        {
            DialogResult eReturn = System.Windows.Forms.DialogResult.Cancel;

            if (editVariable != null)
            {
                uint triggerId = editVariable.GetWAORelationID();
                if (triggerId != 0)
                {
                    eReturn = RunWriteAsOneForm(triggerId);
                }
                else
                {
                    eReturn = SDCVariableBaseForm.RunVariableEditForm(editVariable.hCVarPtr, true, true);
                }
            }

            return eReturn;
        }

        /// <summary>
        /// Returns Cancel when InitialForm fails. The form is disposed either way.
        /// </summary>
        protected DialogResult RunWriteAsOneForm(uint waoID)
        {
            DialogResult eReturn = System.Windows.Forms.DialogResult.Cancel;

            using (SDCWriteAsOneForm wao = new SDCWriteAsOneForm(waoID))
            {
                if (wao.InitialForm())
                {
                    eReturn = wao.ShowDialog();
                }
            }
            return eReturn;
        }
        
        protected virtual void InitialToolBar()
        {
            InitialHelpButton();
        }

        /// <summary>
        /// The button is shown and its handler attached only when the display has non-empty help
        /// text.
        /// </summary>
        protected virtual void InitialHelpButton()
        {
            if (!string.IsNullOrEmpty(drawEditDisplay.GetHelp()))
            {
                this.sdcToolBar.ButtonHelp.Enabled = true;
                this.sdcToolBar.ButtonHelp.Visible = true;
                this.sdcToolBar.ButtonHelp.Tapped += new System.EventHandler(this.ButtonHelp_Tapped);
            }
        }

        protected virtual void ButtonHelp_Tapped(object sender, System.EventArgs e)
        {
            if (drawEditDisplay != null)
            {
                using (SDCHelpForm helpForm = new SDCHelpForm(drawEditDisplay.GetHelp(), drawEditDisplay.GetLabel()))
                {
                    helpForm.ShowDialog();
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops and unhooks the timer before closing, so no tick reaches the form after it
            // closes.
            updateTimer.Enabled = false;
            updateTimer.Tick -= this.OnTimer;
            base.OnClosing(e);
	    }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Created after base.OnLoad and ticks every 1000 ms.
            updateTimer = new Timer();
            updateTimer.Tick += this.OnTimer;
            updateTimer.Interval = 1000;
            updateTimer.Enabled = true;

            // Read All Cvars in this page for next UpdateForm() searching.
            SDCModule.SDCModule.SDCInstance.ReadVariables(activeVariableList);
        }

        protected void OnTimer(object sender, System.EventArgs e)
        {
            UpdateForm();
        }

        /// <summary>
        /// Refreshes display values, then edit values and highlights, then repaints.
        /// </summary>
        protected void UpdateForm()
        {
            UpdateDisplayBox();
            UpdateEditBox();

            this.Refresh();
        }

        /// <summary>
        /// Only rows tagged with an SDCVariable are updated. GetDisplayValue is called for each row
        /// on every tick.
        /// </summary>
        protected void UpdateDisplayBox()
        {
            SDCListItem tempListItem = null;
            SDCVariable extendVariable = null;

            foreach (Control itemControl in displayBox.Controls)
            {
                if (itemControl is SDCListItem)
                {
                    tempListItem = itemControl as SDCListItem;

                    if (tempListItem.Tag is SDCVariable)
                    {
                        extendVariable = (SDCVariable)tempListItem.Tag;
                        tempListItem.TailText = extendVariable.GetDisplayValue();
                    }
                }
            }
            this.Refresh();
        }

        protected void UpdateEditBox()
        {
            SDCListItem tempListItem = null;
            SDCVariable extendVariable = null;

            foreach (Control itemControl in editBox.Controls)
            {
                if (itemControl is SDCListItem)
                {
                    tempListItem = itemControl as SDCListItem;

                    if (tempListItem.Tag is SDCVariable)
                    {
                        extendVariable = (SDCVariable)tempListItem.Tag;
                        tempListItem.TailText = extendVariable.GetDisplayValue();
                        // IsValueChanged picks HighlightColor. Otherwise the row goes back to
                        // originalColor.
                        if (extendVariable.IsValueChanged())
                        {
                            // changed to highlight
                            tempListItem.BackColor = SDCControlResourceManager.HighlightColor;
                        }
                        else
                        {
                            // changed to OriginalItem
                            tempListItem.BackColor = this.originalColor;
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is disabled and disposed only on an explicit dispose, and the display
            // reference is cleared.
            if (disposing)
            {
                this.drawEditDisplay = null;

                if (updateTimer != null)
                {
                    updateTimer.Enabled = false;
                    updateTimer.Dispose();
                    updateTimer = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
