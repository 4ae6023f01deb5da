/*
 * Builds a 540 by 350 panel with an SDCTextBox at the top and an on-screen keypad below it. Each
 * keypad key is checked through SDCTextEditBoxIsInputValidEvent before it is typed into the box,
 * and the keypad's Enter is forwarded to SDCTextEditBoxOnPadEnter.
 */
using System;
using ALVENEX.Windows.Forms;
using SelreFen.IO.Log;
using System.Windows.Forms;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCTextEditBox : ucPanel 
    {
        // Events
        public event SDCTextEditBoxIsInputValidEventHandler SDCTextEditBoxIsInputValidEvent = null;
        public EventHandler SDCTextEditBoxOnPadEnter = null;

        private ucKeypad keypad;
        public ucKeypad ucKeyPadNew1
        {
            get { return keypad; }
            set { keypad = value; }
        }
        private SDCTextBox textBox;
        public SDCTextBox editBox
        {
            get { return textBox; }
            set { textBox = value; }
        }
        public SDCTextEditBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The keypad starts at y 129 and is 221 high, so it ends at 350, the panel's height. The
        /// box takes the top 55 pixels and accepts at most 20 characters.
        /// </summary>
        private void InitializeComponent()
        {

            ucKeyPadNew1 = new ucKeypad();
            editBox = new SDCTextBox();
            SuspendLayout();
            // 
            // ucKeyPadNew1
            // 
            ucKeyPadNew1.IsChinese = false;
            ucKeyPadNew1.IsSupportLanguageChange = false;
            ucKeyPadNew1.Location = new System.Drawing.Point(0, 129);
            ucKeyPadNew1.Size = new System.Drawing.Size(540, 221);
            ucKeyPadNew1.TabIndex = 0;
            ucKeyPadNew1.OnFullKeyboardClick += new OnFullKeyboardClickEventHander(this.KeyPad_Click);
            ucKeyPadNew1.OnKeyboardEnter += new OnKeyboardEnterEventHander(this.KeyPad_Enter);
            // 
            // editBox
            // 
            editBox.InputIndex = -1;
            editBox.Location = new System.Drawing.Point(0, 0);
            editBox.MaxLength = 20;
            editBox.Size = new System.Drawing.Size(540, 55);
            editBox.TabIndex = 0;
            editBox.TabStop = true;
            editBox.BoxStyle = BoxStyle.KeypadBox;
            // 
            // SDCTextEditBox
            // 
            this.AutoScroll = false;
            this.Size = new System.Drawing.Size(540, 350);
            this.Controls.Add(ucKeyPadNew1);
            this.Controls.Add(editBox);
            ResumeLayout(false);
        }

        protected virtual void KeyPad_Enter()
        {
            if (SDCTextEditBoxOnPadEnter != null)
            {
                SDCTextEditBoxOnPadEnter(this, null);
            }
        }

        /// <summary>
        /// With no validation handler attached, every key is dropped; otherwise the handler gets
        /// the key, the current text and the selection state, and its result decides whether the
        /// key is typed.
        /// </summary>
        protected virtual void KeyPad_Click(char key)
        {
            if (SDCTextEditBoxIsInputValidEvent != null)
            {
                if (SDCTextEditBoxIsInputValidEvent(key, editBox.Text, editBox.TextSelected))
                {
                    editBox.InputChar(key.ToString());
                }
            }
        }

        /// <summary>
        /// Unsubscribing with a new delegate works because delegate equality compares target and
        /// method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.ucKeyPadNew1.OnFullKeyboardClick -= new OnFullKeyboardClickEventHander(KeyPad_Click);
            this.ucKeyPadNew1.OnKeyboardEnter -= new OnKeyboardEnterEventHander(KeyPad_Enter);
            SDCTextEditBoxIsInputValidEvent = null;
            base.Dispose(disposing);
        }
    }
}
