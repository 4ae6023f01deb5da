/*
 * Shows a list of radio buttons, one per option, and records which one the user taps. Each
 * constructor builds a button per entry with CreateRadioButtons, stacks it in the scrolling panel,
 * and stores the entry's bind value in the button's Tag. btnItem_Click reads that Tag back into
 * selectedIndex and sets DialogResult to OK. Int32.MinValue marks the custom entry: tapping it
 * first asks for a number, and the form sets OK only if that prompt returns OK.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
    public class RadioListForm : ucForm
    {
        private const int mLeft = 5;
        private const int mTop = 5;

        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucPanel ucPanel1;

        public int SelectedIndex
        { get { return this.selectedIndex; } }

        /// <summary>
        /// True after the custom entry is tapped, since its Tag is Int32.MinValue; a RadioListItem
        /// whose Value is Int32.MinValue counts as custom too.
        /// </summary>
        public bool IsCustomOption
        { get { return this.selectedIndex == Int32.MinValue; } }

        private int selectedIndex;
        private float customValue;

        /// <summary>
        /// Holds the number from the custom prompt; it stays 0 unless that prompt returned OK.
        /// </summary>
        public float CustomValue
        { get { return this.customValue; } }

        public RadioListForm(string title, string[] options) : this(title, options, -1, false) { }

        public RadioListForm(string title, string[] options, int selIdx) : this(title, options, selIdx, false) { }

        public RadioListForm(string title, string[] options, bool isSupportCustom) : this(title, options, -1, isSupportCustom) { }

        /// <summary>
        /// selIdx is a position in options; -1, which the shorter overloads pass, matches no
        /// position, so no button starts checked.
        /// </summary>
        public RadioListForm(string title, string[] options, int selIdx, bool isSupportCustom)
        {
            InitializeComponent();

            SuspendLayout();

            this.selectedIndex = selIdx;
            this.titleBar.Title = title;

            int tmpIdx = 0;
            foreach (string str in options)
            {
                // The bind value is the option's position, so SelectedIndex reports positions; the
                // text key is empty, so the plain text is used.
                ucRadioButton ub = this.CreateRadioButtons(str, string.Empty, tmpIdx);
                // Buttons stack downward by their own height: with the 55-pixel height from
                // CreateRadioButtons, position 2 sits at y = 5 + 2 * 55 = 115.
                ub.Location = new System.Drawing.Point(mLeft, mTop + tmpIdx * ub.Height);

                if (tmpIdx == selIdx) ub.Checked = true;

                tmpIdx++;
            }

            if (isSupportCustom)
            {
                ucRadioButton ub = this.CreateRadioButtons(string.Empty, "ATC_Custom", Int32.MinValue);
                // The custom button takes the slot after the last option, so with three options it
                // lands at y = 5 + 3 * 55 = 170.
                ub.Location = new System.Drawing.Point(mLeft, mTop + tmpIdx * ub.Height);
            }

            ResumeLayout(false);
        }

        /// <summary>
        /// Here each item's Value is the bind value, so SelectedIndex returns that Value rather
        /// than a position; no button is checked and selectedIndex keeps its default 0 until a tap.
        /// </summary>
        public RadioListForm(string title, RadioListItem[] items)
        {
            InitializeComponent();

            SuspendLayout();

            this.titleBar.Title = title;
            for (int i = 0; i < items.Length; i++)
            {
                ucRadioButton ub = this.CreateRadioButtons(items[i].OptionText, items[i].OptionTextLocalizableTextKeyWord, items[i].Value);
                ub.Location = new System.Drawing.Point(mLeft, mTop + i * ub.Height);
            }

            ResumeLayout(false);
        }

        private ucRadioButton CreateRadioButtons(string text, string localizableTextKeyword, int bindValue)
        {
            ucRadioButton rbtn = new ucRadioButton();
            rbtn.Image = null;
            rbtn.Size = new System.Drawing.Size(530, 55);

            rbtn.LocalizableTextKeyword = localizableTextKeyword;
            rbtn.Name = string.Format("rbtn{0}", bindValue);
            rbtn.Tag = bindValue;
            rbtn.Text = text;
            rbtn.Tapped += new EventHandler(btnItem_Click);
            // Setting Parent places the button in ucPanel1, whose AutoScroll lets a long list
            // scroll.
            rbtn.Parent = this.ucPanel1;

            return rbtn;
        }

        private void btnItem_Click(object sender, EventArgs e)
        {
            ucRadioButton rbtn = sender as ucRadioButton;
            if (rbtn != null)
            {
                // selectedIndex is set before the custom prompt, so a cancelled prompt still
                // leaves IsCustomOption true while the form stays open.
                this.selectedIndex = (int)rbtn.Tag;
                if (this.selectedIndex == Int32.MinValue)
                {
                    NumericBox nb = new NumericBox();
                    nb.LowLimit = 0;
                    nb.HighLimit = 100;
                    nb.Title = string.Format("({0}-{1})", nb.LowLimit, nb.HighLimit);
                    // Only an OK from the prompt stores ValueF and sets this form's result; the
                    // prompt is disposed either way.
                    if (nb.ShowDialog() == DialogResult.OK)
                    {
                        this.customValue = nb.ValueF;
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                    nb.Dispose();
                }
                else
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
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
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.ucPanel1 = new ucPanel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.Back;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Location = new System.Drawing.Point(0, 60);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 420);
            // 
            // RadioListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RadioListForm";
            this.ResumeLayout(false);
        }

        public struct RadioListItem
        {
            public string OptionText;
            public string OptionTextLocalizableTextKeyWord;
            public int Value;

            public RadioListItem(string text, string textLocalizeableKeyWord, int value)
            {
                this.OptionText = text;
                this.OptionTextLocalizableTextKeyWord = textLocalizeableKeyWord;
                this.Value = value;
            }

            public RadioListItem(string text, int value)
            {
                this.OptionText = text;
                this.OptionTextLocalizableTextKeyWord = string.Empty;
                this.Value = value;
            }
        }
    }
}
