/*
 * Holds a text box above a numeric keypad in one panel, with keypad presses passed to a
 * caller-supplied validator and Enter relayed through a public delegate. The keypad is
 * scientific-mode and sits at y 87, under the 55-pixel box.
 */
using System;
using System.Windows.Forms;
using ALVENEX;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Edit box above a numeric keypad. Key presses are added to the text only when a validator is
    /// attached and accepts them.
    /// </summary>
    public class SDCNumericEditBox : ucPanel
    {
        #region SDC Instance Members
        /// <summary>
        /// These back the two public properties, which InitializeComponent assigns through.
        /// </summary>
        private ucNumericKeyPad numericKeyPad = null;
        private SDCTextBox textBox = null;

        public ucNumericKeyPad ucNumericKeyPadNew1
        {
            get
            {
                return this.numericKeyPad;
            }
            set
            {
                this.numericKeyPad = value;
            }
        }
        public SDCTextBox editBox
        {
            get
            {
                return this.textBox;
            }
            set
            {
                this.textBox = value;
            }
        }
        #endregion

        public event SDCNumericEditBoxIsInputValidEventHandler SDCNumericEditBoxIsInputValidEvent  = null;
        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or call it
        /// directly.
        /// </summary>
        public EventHandler SDCNumericEditBoxOnPadEnter = null;

        public SDCNumericEditBox()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.ucNumericKeyPadNew1 = new ucNumericKeyPad();
            this.editBox = new SDCTextBox();
            this.SuspendLayout();
            // 
            // ucNumericKeyPadNew1
            // 
            this.ucNumericKeyPadNew1.IsScientificNum = true;
            this.ucNumericKeyPadNew1.Location = new System.Drawing.Point(0, 87);
            this.ucNumericKeyPadNew1.Name = "ucNumericKeyPadNew1";
            this.ucNumericKeyPadNew1.Size = new System.Drawing.Size(540, 263);
            this.ucNumericKeyPadNew1.TabIndex = 1;
            this.ucNumericKeyPadNew1.OnPadKeyPressed += new OnKeyboardClickEventHander(this.NumericPad_Click);
            this.ucNumericKeyPadNew1.OnPadEnter += new OnPadEnterEventHandler(NumericPad_Enter);
            // 
            // editBox
            // 
            this.editBox.InputIndex = -1;
            this.editBox.Location = new System.Drawing.Point(0, 0);
            this.editBox.MaxLength = 20;
            this.editBox.Size = new System.Drawing.Size(540, 55);
            this.editBox.TabIndex = 0;
            this.editBox.TabStop = true;
            this.editBox.BoxStyle = BoxStyle.NumericBox;          
            // 
            // SDCNumericEditBox
            // 
            this.Size = new System.Drawing.Size(540, 350);
            this.AutoScroll = false;
            this.Controls.Add(this.ucNumericKeyPadNew1);
            this.Controls.Add(this.editBox);
            this.ResumeLayout(false);
        }

        protected virtual void NumericPad_Enter(object sender, EventArgs e)
        {
            // With nothing assigned, an Enter press on the pad is silently dropped.
            if (SDCNumericEditBoxOnPadEnter != null)
            {
                SDCNumericEditBoxOnPadEnter(sender, e);
            }
        }

        /// <summary>
        /// With no validator subscribed, every key is ignored, so the box cannot be edited.
        /// </summary>
        protected virtual void NumericPad_Click(string value,Keys key)
        {
            if (SDCNumericEditBoxIsInputValidEvent != null)
            {
                // The validator gets the pressed value, the key, the current text and whether text
                // is selected. With several subscribers, only the last one's return value decides.
                if (SDCNumericEditBoxIsInputValidEvent(value, key, this.editBox.Text, editBox.TextSelected))
                {
                    editBox.InputChar(value);
                }
            }
        }

        /// <summary>
        /// The validator is cleared so the panel no longer keeps its subscribers alive once
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // clear hook delegate
            SDCNumericEditBoxIsInputValidEvent = null;
            
            base.Dispose(disposing);
        }

       

    }
}
