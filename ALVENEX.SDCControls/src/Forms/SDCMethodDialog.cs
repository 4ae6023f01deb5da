/*
 * Hosts a step-by-step method dialog that is driven from outside the form: the public constructor
 * wraps a native method-call pointer in an SDCMethodDialogData object and exposes ShowMethodUI and
 * CloseMethodDialog as delegates for the caller to invoke. Each ShowMethodUI call either refreshes
 * the message text in place or tears down the previous step's controls and builds new ones from
 * the current data. The Load handler signals the wait event passed to the constructor, releasing
 * whoever waits for the form to exist. The Abort and Next buttons report back through the data
 * object, and Next validates user input first.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using ALVENEX;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.SDCControls.BaseComponent;
using ALVENEX.SDCControls.Resources;
using ALVENEX.Resources;

using SelreFen.OS;

using R = System.Drawing;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCMethodDialog : ucSDCBaseForm
    {
        #region SDC Instance Members
        /// <summary>
        /// Owns the native-backed data for the whole dialog life; CloseMethodDialog and Dispose
        /// both release it and set it to null, so whichever runs second skips it.
        /// </summary>
        protected SDCModule.SDCDrawClass.SDCMethodDialogData CurrentMethodData = null;
        /// <summary>
        /// Set once in Load and then cleared, so a waiting thread is released exactly once per
        /// form.
        /// </summary>
        protected AutoResetEvent constructEvent = null;
        /// <summary>
        /// Public delegates bound to ShowMethodUI and CloseMethodDialog in the public constructor;
        /// they stay null when only the protected constructor is used.
        /// </summary>
        public SDCModule.SDCSupportModule.ShowMethodsDataSyncEventHandler ShowMethodsDataSyncEvent = null;
        public SDCModule.SDCSupportModule.CloseMethodDialogSyncEventHandler CloseMethodDialogEvent = null;
        #endregion
        protected ucPanel ucPanel1;
        protected SDCToolBar sdcToolBar;
        protected SDCMethodListItem methodItem;
        /// <summary>
        /// Help text of the current step, shared by the Help button and the list item; empty means
        /// the Help button is hidden.
        /// </summary>
        protected string currentHelp = String.Empty;
        protected ucTitleBar methodTitleBar;
        protected ucLabel informationBox;

        /// <summary>
        /// Read-only and password flags are refreshed on each rebuild, before SetUpEditListItem
        /// reads them.
        /// </summary>
        protected bool isReadOnly;
        protected bool isPassword;
        /// <summary>
        /// Records which controls the last rebuild added, so RemovePreviousControl knows what to
        /// take off the panel on the next step.
        /// </summary>
        protected SDCModule.UI_DATA_TYPE previousControlType;

        protected SDCMethodDialog()
        {
            InitializeComponent();
        }
        ~SDCMethodDialog()
        {
            Dispose(false);
        }
        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the delegates that
        /// use them are created.
        /// </summary>
        public SDCMethodDialog(IntPtr hCmethodCallPtr, AutoResetEvent waitEvent) : this()
        {
            this.CurrentMethodData = new SDCModule.SDCDrawClass.SDCMethodDialogData(hCmethodCallPtr);
            constructEvent = waitEvent;
            ShowMethodsDataSyncEvent = new SDCModule.SDCSupportModule.ShowMethodsDataSyncEventHandler(ShowMethodUI);
            CloseMethodDialogEvent = new SDCModule.SDCSupportModule.CloseMethodDialogSyncEventHandler(CloseMethodDialog);
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCToolBar();
            this.methodTitleBar = new ucTitleBar();
            this.ucPanel1 = new ucPanel();
            this.informationBox = new ucLabel();
            this.SuspendLayout();
            // 
            // sdcToolBar
            // 
            this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            this.sdcToolBar.ButtonHelp.Tapped += new System.EventHandler(this.HelpButton_Click);
            this.sdcToolBar.BottomButton.Tapped += new System.EventHandler(this.NextButton_Click);
            this.sdcToolBar.BottomButton.Visible = true;
            this.sdcToolBar.BottomButton.Enabled = true;
            this.sdcToolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;
            this.sdcToolBar.TopButton.Tapped += new System.EventHandler(this.AbortButton_Click);
            this.sdcToolBar.TopButton.Visible = true;
            this.sdcToolBar.TopButton.Enabled = true;
            this.sdcToolBar.TopButton.Image = ImagesManager.Cancel;
            // 
            // methodTitleBar
            // 
            this.methodTitleBar.Image = null;
            this.methodTitleBar.LocalizableTitleKeyword = "";
            this.methodTitleBar.Location = new System.Drawing.Point(0, 0);
            this.methodTitleBar.Name = "methodTitleBar";
            this.methodTitleBar.Size = new System.Drawing.Size(540, 55);
            this.methodTitleBar.TabIndex = 1;
            this.methodTitleBar.Title = "";
            // 
            // informationBox
            // 
            this.informationBox.Enabled = false;
            this.informationBox.Location = new System.Drawing.Point(0, 0);
            this.informationBox.AutoAdjustmentFont = true;
            this.informationBox.Alignment = Alignment.MiddleLeft;
            this.informationBox.Font = new R.Font("Lucida Sans Unicode", 16, R.FontStyle.Bold);

            // 
            // ucPanel1
            // 
            this.ucPanel1.SuspendLayout();
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Size = new System.Drawing.Size(540, 350);
            this.ucPanel1.Location = new System.Drawing.Point(0, 60);
            this.ucPanel1.Controls.Add(this.informationBox);
            this.ucPanel1.ResumeLayout();
			// 
            // SDCMethodDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.sdcToolBar);
            this.Controls.Add(this.methodTitleBar);
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SDCMethodDialog";
            this.Load += new System.EventHandler(this.SDCMethodDialog_Load);
            this.ResumeLayout(false);


        }

        /// <summary>
        /// Setting the title here makes it available to SetUpEditListItem and the Help form, which
        /// both read methodTitleBar.Title.
        /// </summary>
        private void SDCMethodDialog_Load(object sender, EventArgs e)
        {
            methodTitleBar.Title = CurrentMethodData.GetMethodDialogName();
            // Signalling only after the title is set lets the waiting side start sending show
            // requests once the form is loaded.
            constructEvent.Set();
            constructEvent = null;
        }
        #endregion ========================================
        /// <summary>
        /// The pointer argument is not used; the method releases the native-backed data and then
        /// closes the form.
        /// </summary>
        protected void CloseMethodDialog(IntPtr currentMethodCall)
        {
            if (this.CurrentMethodData != null)
            {
                this.CurrentMethodData.Dispose();
                this.CurrentMethodData = null;
            }
            Close();
        }
        /// <summary>
        /// Layout is suspended across the whole update and resumed on both exit paths, including
        /// the early return for dynamic display.
        /// </summary>
        protected void ShowMethodUI(IntPtr curretMethodCall, IntPtr showData, IntPtr userInputData)
        {
            SuspendLayout();
            // When either pointer is zero nothing is changed and the current controls stay on
            // screen.
            if (showData != IntPtr.Zero && userInputData != IntPtr.Zero)
            {
                if (CurrentMethodData.SetExchangeData(showData, userInputData) == true)
                {
                    // Dynamic display only swaps the message text for the listed types and
                    // returns, keeping the existing controls, buttons and flags. This path sets
                    // the raw text without the trimming and line wrapping done by
                    // SetUpInformationBox.
                    if (CurrentMethodData.IsDynamicDisplay())
                    {
                        switch (CurrentMethodData.GetMethodDialogShowType())
                        {
                            case SDCModule.UI_DATA_TYPE.MESSAGE_BOX:
                            case SDCModule.UI_DATA_TYPE.EDIT_BOX_1:
                            case SDCModule.UI_DATA_TYPE.COMBINATION_BOX:
                            case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_1:
                            case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_2:
                                informationBox.Text = CurrentMethodData.GetMethodDialogTextMessage();
                                informationBox.Size = this.ucPanel1.Size;
                                break;
                            case SDCModule.UI_DATA_TYPE.NOT_USED:
                                break;
                        }
                        ResumeLayout();
                        return;
                    }
                }
                // The full rebuild below runs when SetExchangeData returns false or the display is
                // not dynamic.
                if (CurrentMethodData.IsReadOnly())
                {
                    isReadOnly = true;
                }
                else
                {
                    isReadOnly = false;
                }
                if (CurrentMethodData.IsPassword())
                {
                    isPassword = true;
                }
                else
                {
                    isPassword = false;
                }
                // Order matters: old controls are removed using the previous type before
                // UpdateDynamicControls overwrites previousControlType.
                RemovePreviousControl();
                UpdateButtonsStatus();
                UpdateDynamicControls();
                ucPanel1.InitializeScrollBar();
            }
            ResumeLayout();
        }
        protected void UpdateButtonsStatus()
        {
            // InitialButtonStatus is called before the two enable flags are read, so they reflect
            // the current step.
            this.CurrentMethodData.InitialButtonStatus();
            // Hidden buttons are also disabled, so they cannot fire Tapped.
            if (this.CurrentMethodData.IsAbortButtonEnable == true)
            {
                this.sdcToolBar.TopButton.Enabled = true;
                this.sdcToolBar.TopButton.Visible = true;
            }
            else
            {
                this.sdcToolBar.TopButton.Enabled = false;
                this.sdcToolBar.TopButton.Visible = false;
            }
            if (this.CurrentMethodData.IsNextButtonEnable == true)
            {
                this.sdcToolBar.BottomButton.Enabled = true;
                this.sdcToolBar.BottomButton.Visible = true;
            }
            else
            {
                this.sdcToolBar.BottomButton.Enabled = false;
                this.sdcToolBar.BottomButton.Visible = false;
            }

            currentHelp = String.Empty;
            currentHelp = this.CurrentMethodData.GetMethodDialogHelp();
            // Help is offered only when the data returns non-empty help text.
            if (currentHelp != String.Empty)
            {
                this.sdcToolBar.ButtonHelp.Enabled = true;
                this.sdcToolBar.ButtonHelp.Visible = true;
            }
            else
            {
                this.sdcToolBar.ButtonHelp.Enabled = false;
                this.sdcToolBar.ButtonHelp.Visible = false;
            }
        }
        protected void UpdateDynamicControls()
        {
            // CONFIRM_SAMPLE_1 and CONFIRM_SAMPLE_2 are built and recorded exactly like
            // EDIT_BOX_1. The information box is set up first in each case because
            // SetUpEditListItem places the item just below it.
            switch (CurrentMethodData.GetMethodDialogShowType())
            {
                case SDCModule.UI_DATA_TYPE.NOT_USED:
                    this.previousControlType = SDCModule.UI_DATA_TYPE.NOT_USED;
                    break;
                case SDCModule.UI_DATA_TYPE.MESSAGE_BOX:
                    this.previousControlType = SDCModule.UI_DATA_TYPE.MESSAGE_BOX;
                    SetUpInformationBox();
                    break;
                case SDCModule.UI_DATA_TYPE.EDIT_BOX_1:
                case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_1:
                case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_2:
                    this.previousControlType = SDCModule.UI_DATA_TYPE.EDIT_BOX_1;
                    SetUpInformationBox();
                    SetUpEditListItem(SDCModule.UI_DATA_TYPE.EDIT_BOX_1);
                    break;
                case SDCModule.UI_DATA_TYPE.COMBINATION_BOX:
                    this.previousControlType = SDCModule.UI_DATA_TYPE.COMBINATION_BOX;
                    SetUpInformationBox();
                    SetUpEditListItem(SDCModule.UI_DATA_TYPE.COMBINATION_BOX);
                    break;
            }
        }
        protected void SetUpEditListItem(SDCModule.UI_DATA_TYPE type)
        {
            // A new item is created for every rebuild; the old one was disposed in
            // RemovePreviousControl.
            methodItem = new SDCMethodListItem(methodTitleBar.Title, currentHelp, type, CurrentMethodData);
            if (isReadOnly)
            {
                methodItem.ItemStyle = ListItemStyle.None;
                methodItem.Enabled = false;
            }
            else
            {
                methodItem.ItemStyle = ListItemStyle.Next;
                methodItem.Enabled = true;
            }
            if (isPassword)
            {
                methodItem.IsPassword = isPassword;
                // Masks the head text with one asterisk per character, so "1234" is shown as
                // "****".
                methodItem.HeadText = new String('*', methodItem.HeadText.Length);
            }
            // Places the item 5 pixels below the information box, e.g. a box at Y 0 with height 80
            // puts the item at Y 85.
            methodItem.Location = new Point(0, informationBox.Location.Y + informationBox.Size.Height + 5);
            ucPanel1.Controls.Add(methodItem);
        }

        //Set Information box size according to the long of text
        protected void SetUpInformationBox()
        {
            // Text is trimmed and escape sequences converted before wrapping, so the measured
            // width matches what is displayed.
            string text = this.CurrentMethodData.GetMethodDialogTextMessage();
            text = text.Trim();
            text = SDCStringFormatHelper.ConvertEscapeCharacter(text);
            SetUpInformationBoxRect(ref text);
            informationBox.Text = text;
            // Re-added on each rebuild because RemovePreviousControl takes the box off the panel.
            ucPanel1.Controls.Add(this.informationBox);

        }
        protected void SetUpInformationBoxRect(ref string text)
        {
            Graphics g = CreateGraphics();
            // The box is first set to the panel width so that ClientRectangle gives the wrapping
            // width; the 55 height is replaced by the measured size below.
            informationBox.Size = new Size(ucPanel1.Width, 55);//calculte 2 rows string size

            text = GetMultiText(g, text, informationBox.Font, informationBox.ClientRectangle.Width);

            // The final size comes from the native measurement of the wrapped text, so the box
            // grows to fit as many lines as GetMultiText produced.
            informationBox.Size = SelreFen.OS.Native.MeasureString(informationBox.Handle, text, informationBox.ClientRectangle, informationBox.Font);
        }
        /// <summary>
        /// Breaks the text into lines no wider than width by inserting '\n'. Text that already fits
        /// is returned unchanged, and an empty string is returned as is.
        /// </summary>
        protected string GetMultiText(Graphics gImage, string txtValue, R.Font font, float width)
        {
            string restulstring = txtValue;
            float setWidth = width;
            string remainString = txtValue;

            List<string> seperatestring = new List<string>();
            // Each pass cuts one line off the front of remainString until the rest fits on a
            // single line.
            while (gImage.MeasureString(remainString, font).Width > setWidth)
            {
                int index = 0;
                for (int j = 0; j < remainString.Length; j++)
                {
                    // Finds the first prefix that is too wide; index ends at the last character
                    // that still fits.
                    if (gImage.MeasureString(remainString.Substring(0, j + 1), font).Width > setWidth)
                    {
                        index = j - 1;
                        break;
                    }
                }

                // For a language code containing "en", a break that falls inside a word is moved
                // back to the last whitespace in the fitting prefix. If the prefix has no
                // whitespace, the break stays where it was.
                if(SDCModule.SDCModule.SDCInstance.SDCLanguage.Contains("en"))
                {
                    // Tracing this with ten characters per line and "hello world again": "hello
                    // worl" fits, so the break is moved back to the space, giving "hello ", then
                    // "world ", then "again".
                    if (remainString.Substring(index, 1).Trim() != "" && remainString.Length > (index + 1) && remainString.Substring(index + 1, 1).Trim() != "")
                    {
                        string tempstring = remainString.Substring(0, index + 1);
                        for (int j = tempstring.Length-1; j >= 0; j--)
                        {
                            if (tempstring.Substring(j, 1).Trim() == "")
                            {
                                index = j;
                                break;
                            }
                        }
                    }
                }
                // The line keeps its trailing space, and the rest of the loop continues from the
                // next character.
                seperatestring.Add(remainString.Substring(0, index + 1));
                remainString = remainString.Remove(0, index + 1);
            }
            if (seperatestring.Count > 0)
            {
                restulstring = String.Empty;
                foreach (string item in seperatestring)
                {
                    // Joins the cut lines with '\n' and appends the final piece that fits, e.g.
                    // "hello \nworld \nagain".
                    restulstring += item + '\n';
                }
                restulstring += (remainString);
            }
            else
            {
                restulstring = remainString;
            }
            return restulstring;
        }

        /// <summary>
        /// Removal follows previousControlType, the type recorded by the last rebuild, not the type
        /// of the incoming step.
        /// </summary>
        protected void RemovePreviousControl()
        {
            switch (previousControlType)
            {
                case SDCModule.UI_DATA_TYPE.NOT_USED:
                    break;
                case SDCModule.UI_DATA_TYPE.MESSAGE_BOX:
                    // A message box step added only the information box, so only that box is
                    // cleared and removed; it is reused on the next step.
                    informationBox.Text = String.Empty;
                    ucPanel1.Controls.Remove(informationBox);
                    break;
                case SDCModule.UI_DATA_TYPE.EDIT_BOX_1:
                case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_1:
                case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_2:
                    ucPanel1.Controls.Remove(methodItem);
                    ucPanel1.Controls.Remove(informationBox);
                    // Dispose runs through the item's Invoke, on the thread that owns its handle,
                    // and the reference is cleared so later code sees no item.
                    this.methodItem.Invoke((MethodInvoker)delegate
                    {
                        methodItem.Dispose();
                    });
                    methodItem = null;
                    informationBox.Text = String.Empty;
                    break;
                case SDCModule.UI_DATA_TYPE.COMBINATION_BOX:
                    ucPanel1.Controls.Remove(methodItem);
                    ucPanel1.Controls.Remove(informationBox);
                    this.methodItem.Invoke((MethodInvoker)delegate
                    {
                        methodItem.Dispose();
                    });
                    methodItem = null;
                    informationBox.Text = String.Empty;
                    break;
            }
        }

        #region handler method
        /// <summary>
        /// Both buttons are disabled before reporting so a second tap cannot send another abort or
        /// next while the step is handled.
        /// </summary>
        private void AbortButton_Click(object sender, EventArgs e)
        {
            this.sdcToolBar.BottomButton.Enabled = false;
            this.sdcToolBar.TopButton.Enabled = false;
            this.CurrentMethodData.OnAbortButton();
        }
        private void HelpButton_Click(object sender, EventArgs e)
        {
            // The help form is shown modally with the stored help text and title and is disposed
            // when closed.
            using (SDCHelpForm helpform = new SDCHelpForm(currentHelp, methodTitleBar.Title))
            {
                helpform.ShowDialog();
            }
        }
        /// <summary>
        /// Edit and combination steps are validated before moving on; other step types go straight
        /// to OnNextButton.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            switch (this.CurrentMethodData.GetMethodDialogShowType())
            {
                case SDCModule.UI_DATA_TYPE.EDIT_BOX_1:
                case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_1:
                case SDCModule.UI_DATA_TYPE.CONFIRM_SAMPLE_2:
                    string errmsg = String.Empty;
                    string updatedEditData = methodItem.EditText;
                    // On failure the error text from the data object is shown, and the method
                    // returns with both buttons still enabled so the user can correct the input.
                    if (this.CurrentMethodData.ValidateAndUpdateEditBoxValue(updatedEditData, ref errmsg) != true)
                    {
                        using (SDCMessageForm warningForm = new SDCMessageForm())
                        {
                            warningForm.MessageTitle.Title = SDCControlResourceManager.GetString("SDC_Method_Invalid_Input_Title");
                            warningForm.MessageBox.Text = errmsg;
                            warningForm.ShowDialog();
                        }
                        return;
                    }
                    break;
                case SDCModule.UI_DATA_TYPE.COMBINATION_BOX:
                    // The combination box check uses the item's current selection, and failure
                    // shows a fixed resource message instead of a returned error.
                    if (this.CurrentMethodData.ValidateAndUpdateComboBoxValue(methodItem.CurrentSelection) != true)
                    {
                        using (SDCMessageForm warningForm = new SDCMessageForm())
                        {
                            warningForm.MessageTitle.Title = SDCControlResourceManager.GetString("SDC_Method_Invalid_Input_Title");
                            warningForm.MessageBox.Text = SDCControlResourceManager.GetString("SDC_Method_ComboBox_Invalid_Input_Message");
                            warningForm.ShowDialog();
                        }
                        return;
                    }
                    break;
            }
            this.sdcToolBar.BottomButton.Enabled = false;
            this.sdcToolBar.TopButton.Enabled = false;
            this.CurrentMethodData.OnNextButton();
        }
        #endregion

        /// <summary>
        /// Child controls are disposed only when disposing is true. The native-backed data is
        /// released on both paths, so the finalizer's Dispose(false) still frees it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (methodItem != null)
                {
                    ucPanel1.Controls.Remove(methodItem);
                    methodItem.Dispose();
                    methodItem = null;
                }
                if (informationBox != null)
                {
                    ucPanel1.Controls.Remove(informationBox);
                    informationBox.Dispose();
                    informationBox = null;
                }
            }
            if (this.CurrentMethodData != null)
            {
                this.CurrentMethodData.Dispose();
                this.CurrentMethodData = null;
            }
            constructEvent = null;
            base.Dispose(disposing);
        }
    }
}
