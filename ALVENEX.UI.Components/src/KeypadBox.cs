/*
 * Shows an on-screen keypad dialog for editing one string in keypadTextBox, with optional
 * switching to Chinese input through a candidate bar. The constructor decides whether switching is
 * offered and wires the keyboard, candidate and toolbar events. Key presses go either into the
 * text box or, in Chinese mode, to the candidate bar, and chosen candidates are inserted into the
 * box. Done and keyboard Enter accept the text unless it is empty and IsEmptyable is false, while
 * Close sets Cancel. Callers set PadText, Title and MaxLength before showing the form and read
 * PadText afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using System.ComponentModel;
using ALVENEX.Windows;
using ALVENEX.Core;

namespace ALVENEX.UI.Components
{
    public class KeypadBox : ucForm
    {
        private ucToolBar toolBar;
        private ucTextBox keypadTextBox;
        private ucTitleBar titleBar;
        private ucKeypad liKeyboard;
        private ucCondidate liCondidate;

        /// <summary>
        /// Represents whether keypad text box could be empty
        /// </summary>
        public bool IsEmptyable
        {
            get { return this.isEmptyable; }
            set { this.isEmptyable = value; }
        }

        public string PadText
        {
            get { return this.keypadTextBox.Text; }
            // Replacing the text also sets TextSelected on the box, so the whole new value starts
            // selected.
            set { this.keypadTextBox.Text = value; this.keypadTextBox.TextSelected = true; }
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        public int MaxLength
        {
            get { return this.keypadTextBox.MaxLength; }
            set { this.keypadTextBox.MaxLength = value; }
        }

        public bool TextSelected
        {
            get { return this.keypadTextBox.TextSelected; }
            set { this.keypadTextBox.TextSelected = value; }
        }

        /// <summary>
        /// Asks for language switching and a single-line box; the other constructor still drops
        /// switching unless the UI language is simplified Chinese.
        /// </summary>
        public KeypadBox()
            : this(true, false)
        {
        }

        #region Privates

        private bool _isSupportLanguageChange = false;
        private bool _isChineseInput = false;
        private bool _isMultiLine = false;
        private bool _isUsedChinese = false;
        /// <summary>
        /// Read by both accept paths: when false, an empty box makes them play the error sound
        /// instead of setting DialogResult.OK.
        /// </summary>
        private bool isEmptyable = false;
        private IContainer components = null;

        #endregion

        public KeypadBox(bool isSupportLanguageChange, bool isMultiLine)
        {
            InitializeComponent();
            this.SuspendLayout();

            #region Toolbar
            // Both toolbar buttons carry DialogResult.None so the buttons set no result
            // themselves; btnDone_Click and btnClose_Click decide the result.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(btnDone_Click);
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(btnClose_Click);
            #endregion

            this._isMultiLine = isMultiLine;
            this._isSupportLanguageChange = isSupportLanguageChange;

            #region Initial
            // Switching survives only when the UI language is simplified Chinese and the caller
            // asked for it; in every branch input starts in non-Chinese mode.
            if (StringsManager.IsSimplifiedChinese)
            {
                if (this._isSupportLanguageChange)
                {
                    this._isSupportLanguageChange = true;
                    this._isChineseInput = false;
                }
                else
                {
                    this._isSupportLanguageChange = false;
                    this._isChineseInput = false;
                }
            }
            else
            {
                this._isSupportLanguageChange = false;
                this._isChineseInput = false;
            }


            keypadTextBox.Focused = true;
            keypadTextBox.TextSelected = true;
            keypadTextBox.BoxStyle = BoxStyle.KeypadBox;
            // Multi-line mode makes the box 95 pixels high instead of the 55 used for one line.
            if (this._isMultiLine)
            {
                keypadTextBox.MultiLine = true;
                keypadTextBox.Height = 95;
            }
            else
            {
                keypadTextBox.MultiLine = false;
                keypadTextBox.Height = 55;
            }

            // Because _isChineseInput is still false here, the Enter handler is wired in both
            // branches; candidate clicks get wired by liKeyboard_OnKeyboardLanguageChanged when
            // the user switches to Chinese.
            if (this._isSupportLanguageChange)
            {
                liKeyboard.OnKeyboardLanguageChanged += new OnKeyboardLanguageChangedEventHandler(liKeyboard_OnKeyboardLanguageChanged);
                if (this._isChineseInput)
                {
                    liCondidate.OnCandidateClick += new OnCandidateClickEventHandler(liCondidate_OnCandidateClick);
                }
                else
                {
                    liKeyboard.OnKeyboardEnter += new OnKeyboardEnterEventHander(liKeyboard_OnKeyboardEnter);
                }
            }
            else
            {
                this._isChineseInput = false;
                liKeyboard.OnKeyboardEnter += new OnKeyboardEnterEventHander(liKeyboard_OnKeyboardEnter);
            }

            liKeyboard.IsSupportLanguageChange = this._isSupportLanguageChange;
            liKeyboard.IsChinese = this._isChineseInput;
            liKeyboard.OnFullKeyboardClick += new OnFullKeyboardClickEventHander(liKeyboard_OnFullKeyboardClick);
            #endregion
            this.ResumeLayout(false);
        }

        /// <summary>
        /// In Chinese mode a key is handed to the candidate bar as TempChar instead of the text
        /// box; text then reaches the box through liCondidate_OnCandidateClick.
        /// </summary>
        private void liKeyboard_OnFullKeyboardClick(char keyChar)
        {
            if (this._isChineseInput)
            {
                liCondidate.TempChar = keyChar;
            }
            else
            {
                keypadTextBox.InputChar(keyChar.ToString());
            }
        }

        /// <summary>
        /// Enter accepts the text under the same empty check as btnDone_Click.
        /// </summary>
        private void liKeyboard_OnKeyboardEnter()
        {
            if (!IsEmptyable && this.keypadTextBox.Text == string.Empty)
            {
                ALVENEX.Core.Sound.Error();
            }
            else
                this.DialogResult = DialogResult.OK;
        }

        private void liCondidate_OnCandidateClick(string selectedCandidate)
        {
            keypadTextBox.InputChar(selectedCandidate);
        }

        /// <summary>
        /// Each switch removes the handler before adding it, so toggling languages repeatedly
        /// leaves one subscription instead of stacking duplicates. Choosing Chinese sets
        /// _isUsedChinese, which never goes back to false, so Done later saves the input cache;
        /// going back to non-Chinese clears pending candidates.
        /// </summary>
        private void liKeyboard_OnKeyboardLanguageChanged(bool isChinese)
        {
            this._isChineseInput = isChinese;
            if (this._isChineseInput)
            {
                liCondidate.OnCandidateClick -= new OnCandidateClickEventHandler(liCondidate_OnCandidateClick);
                liCondidate.OnCandidateClick += new OnCandidateClickEventHandler(liCondidate_OnCandidateClick);
                this._isUsedChinese = true;
            }
            else
            {
                liKeyboard.OnKeyboardEnter -= new OnKeyboardEnterEventHander(liKeyboard_OnKeyboardEnter);
                liKeyboard.OnKeyboardEnter += new OnKeyboardEnterEventHander(liKeyboard_OnKeyboardEnter);
                liCondidate.Clear();
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            if (!IsEmptyable && this.keypadTextBox.Text == string.Empty)
            {
                ALVENEX.Core.Sound.Error();
            }
            else
            {
                // The input cache is saved only if Chinese input was switched on at some point
                // while this box was open.
                if (this._isUsedChinese)
                    liCondidate.SaveInputCache();
                liCondidate.Clear();
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Candidates are cleared on cancel as well, so pending ones are dropped.
            liCondidate.Clear();
            this.DialogResult = DialogResult.Cancel;
        }


        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// Candidate bar starts hidden between the text box and the keypad; MaxLength starts at 20
        /// and the box at the 55-pixel single-line height.
        /// </summary>
        private void InitializeComponent()
        {
            this.keypadTextBox = new ALVENEX.Windows.Forms.ucTextBox();
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.liKeyboard = new ALVENEX.Windows.Forms.ucKeypad();
            this.liCondidate = new ALVENEX.Windows.Forms.ucCondidate();
            this.SuspendLayout();
            // 
            // keypadTextBox
            // 
            this.keypadTextBox.InputIndex = -1;
            this.keypadTextBox.Location = new System.Drawing.Point(10, 60);
            this.keypadTextBox.MaxLength = 20;
            this.keypadTextBox.Name = "keypadTextBox";
            this.keypadTextBox.Size = new System.Drawing.Size(520, 55);
            this.keypadTextBox.TabIndex = 1;
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 4;
            this.titleBar.Title = "";
            // 
            // liKeyboard
            // 
            this.liKeyboard.IsChinese = false;
            this.liKeyboard.IsSupportLanguageChange = false;
            this.liKeyboard.Location = new System.Drawing.Point(0, 254);
            this.liKeyboard.Name = "liKeyboard";
            this.liKeyboard.Size = new System.Drawing.Size(540, 221);
            this.liKeyboard.TabIndex = 0;
            // 
            // liCondidate
            // 
            this.liCondidate.Location = new System.Drawing.Point(0, 164);
            this.liCondidate.Name = "liCondidate";
            this.liCondidate.Size = new System.Drawing.Size(540, 90);
            this.liCondidate.TabIndex = 2;
            this.liCondidate.Visible = false;
            // 
            // KeypadBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.keypadTextBox);
            this.Controls.Add(this.liCondidate);
            this.Controls.Add(this.liKeyboard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "KeypadBox";
            this.Text = "ATC_Edit_FormKeyPad";
            this.ResumeLayout(false);
        }
    }
}
