/*
 * Edits a combination formula as plain text on a touch screen dialog with a numeric keypad,
 * operator and bracket buttons, and A and B buttons. The constructor wires the keypad events and
 * enlarges the button font. Keypad keys insert their characters into the text box, and the other
 * buttons append their label. A pending All selection makes the next button tap replace the whole
 * formula instead. The caller sets Title and Value before showing the dialog, and reads Value back
 * once keypad Enter has set the result to OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;

using SelreFen.OS;

namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    /// <summary>
    /// Set combination function formulae .
    /// </summary>
    public class CombinationFuncBox : ucForm
    {
        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        public CombinationFuncBox()
        {
            //
            // Windows forms designer support
            //
            InitializeComponent();

            //
            // add enent handlers
            //
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(numericKeyPad_OnPadKeyPressed);
            // Keypad Enter is the only path in this class that sets DialogResult, so it is how the
            // dialog closes with OK.
            this.numericKeyPad.OnPadEnter += new OnPadEnterEventHandler(numericKeyPad_OnPadEnter);
            // These nine buttons all get the same larger font below.
            ucButton[] buttons = new ucButton[] { 
                this.btnSelectAll, this.btnRightBracket, this.btnPlus, 
                this.btnMulti, this.btnMinus, this.btnLeftBracket, 
                this.btnDivesion, this.btnCHB, this.btnCHA
            };
            // One Font instance is shared by all the buttons instead of one per button.
            Font tf = new Font("Lucida Sans Unicode", 24, FontStyle.Regular);
            // The All button is in the array too, and this runs after InitializeComponent, so it
            // overrides any font the designer set on these buttons.
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Font = tf;
            }
        }

        /// <summary>
        /// Release all resources used by CombinationFuncBox.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this check is what keeps Dispose
            // from throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets value of title bar 
        /// </summary>
        public string Title
        {
            // The designer starts the title empty, so callers set it after construction.
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// Gets or sets value of textbox
        /// </summary>
        public string Value
        {
            // The raw formula text is returned; nothing in this form parses or checks it.
            get { return this.txtFunction.Text; }
            // Set this before showing to preload an existing formula; the buttons append to
            // whatever text is already here.
            set { this.txtFunction.Text = value; }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.numericKeyPad = new ALVENEX.Windows.Forms.ucNumericKeyPad();
            this.txtFunction = new ALVENEX.Windows.Forms.ucTextBox();
            this.btnDivesion = new ALVENEX.Windows.Forms.ucButton();
            this.btnMulti = new ALVENEX.Windows.Forms.ucButton();
            this.btnMinus = new ALVENEX.Windows.Forms.ucButton();
            this.btnPlus = new ALVENEX.Windows.Forms.ucButton();
            this.btnLeftBracket = new ALVENEX.Windows.Forms.ucButton();
            this.btnRightBracket = new ALVENEX.Windows.Forms.ucButton();
            this.btnCHA = new ALVENEX.Windows.Forms.ucButton();
            this.btnCHB = new ALVENEX.Windows.Forms.ucButton();
            this.btnSelectAll = new ALVENEX.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.Location = new System.Drawing.Point(105, 194);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(430, 275);
            this.numericKeyPad.TabIndex = 2;
            // 
            // txtFunction
            // 
            this.txtFunction.Location = new System.Drawing.Point(5, 65);
            this.txtFunction.Name = "txtFunction";
            this.txtFunction.Size = new System.Drawing.Size(530, 62);
            this.txtFunction.TabIndex = 3;
            // 
            // btnDivesion
            // 
            this.btnDivesion.Border = true;
            this.btnDivesion.Location = new System.Drawing.Point(4, 200);
            this.btnDivesion.Name = "btnDivesion";
            this.btnDivesion.Size = new System.Drawing.Size(100, 60);
            this.btnDivesion.TabIndex = 4;
            this.btnDivesion.Text = "/";
            this.btnDivesion.TransParent = false;
            this.btnDivesion.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnMulti
            // 
            this.btnMulti.Border = true;
            this.btnMulti.Location = new System.Drawing.Point(4, 266);
            this.btnMulti.Name = "btnMulti";
            this.btnMulti.Size = new System.Drawing.Size(100, 60);
            this.btnMulti.TabIndex = 4;
            this.btnMulti.Text = "*";
            this.btnMulti.TransParent = false;
            this.btnMulti.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnMinus
            // 
            this.btnMinus.Border = true;
            this.btnMinus.Location = new System.Drawing.Point(4, 332);
            this.btnMinus.Name = "btnMinus";
            this.btnMinus.Size = new System.Drawing.Size(100, 60);
            this.btnMinus.TabIndex = 4;
            this.btnMinus.Text = "-";
            this.btnMinus.TransParent = false;
            this.btnMinus.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnPlus
            // 
            this.btnPlus.Border = true;
            this.btnPlus.Location = new System.Drawing.Point(4, 398);
            this.btnPlus.Name = "btnPlus";
            this.btnPlus.Size = new System.Drawing.Size(100, 60);
            this.btnPlus.TabIndex = 4;
            this.btnPlus.Text = "+";
            this.btnPlus.TransParent = false;
            this.btnPlus.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnLeftBracket
            // 
            this.btnLeftBracket.Border = true;
            this.btnLeftBracket.Location = new System.Drawing.Point(4, 134);
            this.btnLeftBracket.Name = "btnLeftBracket";
            this.btnLeftBracket.Size = new System.Drawing.Size(100, 60);
            this.btnLeftBracket.TabIndex = 4;
            this.btnLeftBracket.Text = "(";
            this.btnLeftBracket.TransParent = false;
            this.btnLeftBracket.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnRightBracket
            // 
            this.btnRightBracket.Border = true;
            this.btnRightBracket.Location = new System.Drawing.Point(111, 134);
            this.btnRightBracket.Name = "btnRightBracket";
            this.btnRightBracket.Size = new System.Drawing.Size(100, 60);
            this.btnRightBracket.TabIndex = 4;
            this.btnRightBracket.Text = ")";
            this.btnRightBracket.TransParent = false;
            this.btnRightBracket.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnCHA
            // 
            this.btnCHA.Border = true;
            this.btnCHA.Location = new System.Drawing.Point(218, 134);
            this.btnCHA.Name = "btnCHA";
            this.btnCHA.Size = new System.Drawing.Size(100, 60);
            this.btnCHA.TabIndex = 4;
            this.btnCHA.Text = "A";
            this.btnCHA.TransParent = false;
            this.btnCHA.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnCHB
            // 
            this.btnCHB.Border = true;
            this.btnCHB.Location = new System.Drawing.Point(325, 134);
            this.btnCHB.Name = "btnCHB";
            this.btnCHB.Size = new System.Drawing.Size(100, 60);
            this.btnCHB.TabIndex = 4;
            this.btnCHB.Text = "B";
            this.btnCHB.TransParent = false;
            this.btnCHB.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Border = true;
            this.btnSelectAll.Location = new System.Drawing.Point(432, 134);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(100, 60);
            this.btnSelectAll.TabIndex = 4;
            this.btnSelectAll.Text = "All";
            this.btnSelectAll.TransParent = false;
            this.btnSelectAll.Tapped += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // CombinationFuncBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnPlus);
            this.Controls.Add(this.btnMinus);
            this.Controls.Add(this.btnMulti);
            this.Controls.Add(this.btnCHB);
            this.Controls.Add(this.btnCHA);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnRightBracket);
            this.Controls.Add(this.btnLeftBracket);
            this.Controls.Add(this.btnDivesion);
            this.Controls.Add(this.txtFunction);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CombinationFuncBox";
            this.Text = "CombinationFuncBox";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Every button except btnSelectAll shares ucButton_Click, so a new operator button only
        /// needs its Text and that handler.
        /// </summary>
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucNumericKeyPad numericKeyPad;
        private ALVENEX.Windows.Forms.ucTextBox txtFunction;
        private ALVENEX.Windows.Forms.ucButton btnDivesion;
        private ALVENEX.Windows.Forms.ucButton btnMulti;
        private ALVENEX.Windows.Forms.ucButton btnMinus;
        private ALVENEX.Windows.Forms.ucButton btnPlus;
        private ALVENEX.Windows.Forms.ucButton btnLeftBracket;
        private ALVENEX.Windows.Forms.ucButton btnRightBracket;
        private ALVENEX.Windows.Forms.ucButton btnCHA;
        private ALVENEX.Windows.Forms.ucButton btnCHB;
        private ALVENEX.Windows.Forms.ucButton btnSelectAll;

        #region Events

        void numericKeyPad_OnPadKeyPressed(string value, Keys key)
        {
            // Keypad characters go through InputChar, while the operator and channel buttons edit
            // Text directly.
            txtFunction.InputChar(value);
        }

        void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            // Enter accepts the formula as typed; no syntax check is made here.
            DialogResult = DialogResult.OK;
        }

        private void ucButton_Click(object sender, EventArgs e)
        {
            // The sender is captured before the UI-thread call so the delegate can read the tapped
            // button's label.
            object id = sender;
            UIHelper.UIThread(this, delegate
            {
                // InitializeComponent wires only ucButton controls to this handler, so the cast
                // yields the tapped button and its label.
                ucButton btn = id as ucButton;
                // After All, the next tap replaces the whole formula and clears the selection;
                // otherwise the label is appended, so "A+" then B gives "A+B".
                if (txtFunction.TextSelected)
                {
                    // For example, with "A+B" selected, tapping "(" leaves just "(".
                    txtFunction.Text = btn.Text;
                    txtFunction.TextSelected = false;
                }
                else
                {
                    // No separator is inserted, so tapping A, *, B in turn builds "A*B", and the
                    // keypad adds digits at the text box's own input position.
                    txtFunction.Text += btn.Text;
                }
            });
        }
        /// <summary>
        /// Tapping All again while the flag is already set changes nothing; only an operator or
        /// channel tap clears it.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // This only marks the text as selected; the replacement happens on the next operator
            // or channel tap.
            txtFunction.TextSelected = true;
        }
        #endregion

    }
}
