/*
 * Lets a user edit an IP address on a touch keypad, where every keypad event ends in the
 * object-sender overload of numericKeyPad_OnPadKeyPressed, which edits only the octet currently
 * selected in ipAddressTextBox. The form keeps no editing state of its own: the selection, the
 * cursor position and the selection mode all live in the address box and are read back on each
 * key. Title and IPAddressText simply forward to the title bar and the address box, so they work
 * only after InitializeComponent has created those controls.
 */
using System;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// IP address entry driven by an on-screen keypad, one octet selected at a time.
    /// </summary>
    public class IPEditBoxForm : ucForm
    {
        /// <summary>
        /// Stays null because InitializeComponent never creates it, and Dispose checks for null
        /// before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ucIPAddressTextBox ipAddressTextBox;
        private ucNumericKeyPad numericKeyPad;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;

        public IPEditBoxForm()
        {
            InitializeComponent();
            // The keypad style and both event subscriptions must follow InitializeComponent,
            // because the keypad field is null until that call creates it.
            this.numericKeyPad.Style = TextStyle.Double;

            this.numericKeyPad.OnPadEnter += numericKeyPad_OnPadEnter;
            this.numericKeyPad.OnPadKeyPressed += numericKeyPad_OnPadKeyPressed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ipAddressTextBox = new ucIPAddressTextBox();
            this.numericKeyPad = new ucNumericKeyPad();
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // ipAddressTextBox
            // 
            this.ipAddressTextBox.IPAddressText = "0.0.0.0";
            this.ipAddressTextBox.Location = new System.Drawing.Point(13, 72);
            this.ipAddressTextBox.Name = "ipAddressTextBox";
            this.ipAddressTextBox.SelectedAddressText = "0";
            this.ipAddressTextBox.Size = new System.Drawing.Size(512, 60);
            this.ipAddressTextBox.TabIndex = 1;
            this.ipAddressTextBox.Text = "ucIPAddressTextBox1";
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 2;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // IPEditBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.ipAddressTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "IPEditBoxForm";
            this.Text = "ATC_Edit_IPEdit";
            this.ResumeLayout(false);
        }

        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            // Enter takes the same path as the decimal key and moves to the next octet.
            numericKeyPad_OnPadKeyPressed(this, System.Windows.Forms.Keys.Enter);
        }
        private void numericKeyPad_OnPadKeyPressed(string value, System.Windows.Forms.Keys key)
        {
            // The pad's string value is ignored. Passing this (not a string) binds to the object
            // overload, so this call does not recurse.
            numericKeyPad_OnPadKeyPressed(this, key);
        }
        /// <summary>
        /// Chaining to the parameterless constructor builds the controls and wires the keypad
        /// first, so the two property writes below land on controls that already exist.
        /// </summary>
        public IPEditBoxForm(string title, string ipAddressStr)
            : this()
        {
            this.Title = title;
            this.IPAddressText = ipAddressStr;
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        public string IPAddressText
        {
            // This form does no parsing or range check, so the text passes unchanged to and from
            // the address box.
            get { return ipAddressTextBox.IPAddressText; }
            set { ipAddressTextBox.IPAddressText = value; }
        }

        /// <summary>
        /// Picks one action per key: Decimal and Enter move to the next octet, Back and Clear edit
        /// the selected octet, Left and Right move the selection, Subtract does nothing, and any
        /// other key is treated as a digit.
        /// </summary>
        void numericKeyPad_OnPadKeyPressed(object sender, System.Windows.Forms.Keys key)
        {

            if (key == System.Windows.Forms.Keys.Decimal || key == System.Windows.Forms.Keys.Enter)  //小数点按键  
            {
                this.ipAddressTextBox.SetAutoNextIPAddressSelected();
            }
            else if (key == System.Windows.Forms.Keys.Back)     //退格键  
            {
                // Backspace on an octet that is already "0" steps back to the previous octet.
                if (this.ipAddressTextBox.SelectedAddressText == "0")
                {
                    this.ipAddressTextBox.SetAutoPrevIPAddressSelected();
                }
                else if (this.ipAddressTextBox.CurrentSelectedIsAllOrEdit == ucIPAddressTextBox.CurrentSelectedAs.All)
                {
                    // With the whole octet selected, Backspace clears it to "0" rather than
                    // removing one character.
                    this.ipAddressTextBox.SelectedAddressText = "0";
                }
                else
                {
                    // Reached only when the octet is not "0" and is not wholly selected, so just
                    // the character at the cursor is deleted.
                    string value = this.ipAddressTextBox.SelectedAddressText;
                    // Removes the character at the cursor. "192" with CurrentSelectChar 1 becomes
                    // "12".
                    this.ipAddressTextBox.SelectedAddressText = value.Remove(this.ipAddressTextBox.CurrentSelectChar, 1);
                }
            }
            else if (key == System.Windows.Forms.Keys.Clear)    //Clear键  
            {
                // Clear resets only the selected octet.
                ipAddressTextBox.SelectedAddressText = "0";
            }
            else if (key == System.Windows.Forms.Keys.Left || key == System.Windows.Forms.Keys.Right)  //左右按键  
            {
                if (key == System.Windows.Forms.Keys.Right)
                    this.ipAddressTextBox.SetAutoNextIPAddressSelected();
                else
                    this.ipAddressTextBox.SetAutoPrevIPAddressSelected();
            }
            else if (key == System.Windows.Forms.Keys.Subtract)   //负号  
            {
            }
            else
            {
                // Only Keys.D0 to D9 (48 to 57) map to digits 0 to 9. For example, D7 (55) gives
                // 7.
                int keyNum = (int)key - 48;

                // How a digit lands depends on the box's selection mode: All replaces the whole
                // octet with the digit, Edit overwrites the character at the cursor, and any other
                // mode appends it.
                if (ipAddressTextBox.CurrentSelectedIsAllOrEdit == ucIPAddressTextBox.CurrentSelectedAs.All)
                {
                    ipAddressTextBox.SelectedAddressText = keyNum.ToString();
                }
                else if (ipAddressTextBox.CurrentSelectedIsAllOrEdit == ucIPAddressTextBox.CurrentSelectedAs.Edit)
                {
                    ipAddressTextBox.SelectedCurrentCharChange(keyNum.ToString());
                }
                else
                {
                    // Appends while the octet has fewer than three digits, for example "1", then
                    // "12", then "123".
                    if (ipAddressTextBox.SelectedAddressText.Length < 3)
                    {
                        // Concatenation keeps a leading zero, so "0" followed by 5 gives "05", and
                        // the length check above counts that zero.
                        ipAddressTextBox.SelectedAddressText = ipAddressTextBox.SelectedAddressText + keyNum.ToString();

                        if (ipAddressTextBox.CurrentSelectedIsAllOrEdit != ucIPAddressTextBox.CurrentSelectedAs.All)
                        {
                            // After the third digit, with the cursor on index 2, selection jumps
                            // to the next octet.
                            if (ipAddressTextBox.SelectedAddressText.Length == 3 && ipAddressTextBox.CurrentSelectChar == 2)
                                ipAddressTextBox.SetAutoNextIPAddressSelected();
                        }
                    }
                    else
                    {
                        // A digit typed into a full octet starts it over with that digit.
                        ipAddressTextBox.SelectedAddressText = keyNum.ToString();
                    }
                }
            }
        }
    }
}
