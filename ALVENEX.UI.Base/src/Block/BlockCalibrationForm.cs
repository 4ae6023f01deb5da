/*
 * Edits the name, date and note of one block, each row tap opening an editor and writing the
 * result straight onto the BlockStyle passed in. Those edits land on the caller's object as they
 * are made, before OK is pressed. The standard-channel row opens its own setup form, and this form
 * does not read that form's result. OK validates the name and saves through BlockMgr. Only after a
 * successful save under a new name is the file under the old name deleted.
 */
namespace ALVENEX.UI.Base.Block
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using ALVENEX.Core;
    using ALVENEX.Module.Controller.Blocks;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;

    #endregion

    /// <summary>
    /// 块校准: a block of the block library, its name, date and note, and the channel that
    /// measures the standard in it. OK stores the block through BlockMgr (renaming its file when
    /// the name changed).
    /// </summary>
    public class BlockCalibrationForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liName;
        private ucListItem liDate;
        private ucListItem liNote;
        private ucListItem liStandard;
        private System.ComponentModel.IContainer components = null;

        private readonly BlockStyle block;
        /// <summary>
        /// Captured before any edit. OK uses it to tell a rename from a re-save and to find the
        /// file to delete.
        /// </summary>
        private readonly string oldName;

        public BlockCalibrationForm(BlockStyle block)
        {
            this.InitializeComponent();
            this.block = block;
            this.oldName = block.Name;

            this.SuspendLayout();
            this.liName.TailText = block.Name;
            this.liDate.TailText = block.Date.ToDateString();
            this.liNote.TailText = block.Note;
            // None keeps the dialog open on tap; OnOk_Click sets OK once the block is stored.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.OnOk_Click);
            this.ResumeLayout(false);
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// On OK this returns the typed text trimmed, up to 32 characters. On cancel it returns the
        /// original text untouched. Example: typing "  B1 " gives "B1".
        /// </summary>
        private static string EditText(string title, string text)
        {
            using (KeypadBox kb = new KeypadBox())
            {
                kb.Title = title;
                kb.MaxLength = 32;
                kb.PadText = text;
                return kb.ShowDialog() == DialogResult.OK ? kb.PadText.Trim() : text;
            }
        }

        private void liName_Click(object sender, EventArgs e)
        {
            this.block.Name = EditText(this.liName.HeadText, this.block.Name);
            this.liName.TailText = this.block.Name;
        }

        private void liNote_Click(object sender, EventArgs e)
        {
            this.block.Note = EditText(this.liNote.HeadText, this.block.Note);
            this.liNote.TailText = this.block.Note;
        }

        private void liDate_Click(object sender, EventArgs e)
        {
            using (DateEditForm form = new DateEditForm(false, this.block.Date))
            {
                form.Title = this.liDate.HeadText;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.block.Date = form.CurrentDateEx;
                    this.liDate.TailText = this.block.Date.ToDateString();
                }
            }
        }

        private void liStandard_Click(object sender, EventArgs e)
        {
            using (BlockStandardMeasureSetupForm form = new BlockStandardMeasureSetupForm())
            {
                form.Title = this.liStandard.HeadText;
                // The dialog's result is not checked here.
                form.ShowDialog();
            }
        }

        private void OnOk_Click(object sender, EventArgs e)
        {
            // The name is the file name, so it must be a valid one; another block's name is refused.
            string name = this.block.Name;
            // The name is only taken when it differs from oldName and matches another file name,
            // both ignoring case. Changing only the case, such as "blk" to "BLK", therefore counts
            // as free.
            bool taken = !name.Equals(this.oldName, StringComparison.OrdinalIgnoreCase)
                && Array.Exists(BlockMgr.GetFilesNames(), x => x.Equals(name, StringComparison.OrdinalIgnoreCase));
            // The || chain short-circuits, so SaveBlockStyle runs only after every name check
            // passes. Any failure beeps and leaves the dialog open.
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || name.IndexOf('\\') >= 0 || taken
                || !BlockMgr.SaveBlockStyle(this.block))
            {
                Sound.Error();
                return;
            }
            // The delete comes after a successful save, so a failed save never loses the old file.
            // A case-only rename deletes nothing, since the names compare equal.
            if (!string.IsNullOrEmpty(this.oldName) && !name.Equals(this.oldName, StringComparison.OrdinalIgnoreCase))
                BlockMgr.DeleteBlock(this.oldName);
            // Setting DialogResult closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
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
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liName = new ALVENEX.Windows.Forms.ucListItem();
            this.liDate = new ALVENEX.Windows.Forms.ucListItem();
            this.liNote = new ALVENEX.Windows.Forms.ucListItem();
            this.liStandard = new ALVENEX.Windows.Forms.ucListItem();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.CancelOk;
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Next;
            this.liName.Location = new System.Drawing.Point(5, 60);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.Tapped += new System.EventHandler(this.liName_Click);
            // 
            // liDate
            // 
            this.liDate.HeadText = "Date";
            this.liDate.LocalizableHeadTextKeyword = "ATC_CalDate";
            this.liDate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Next;
            this.liDate.Location = new System.Drawing.Point(5, 115);
            this.liDate.Name = "liDate";
            this.liDate.Size = new System.Drawing.Size(530, 55);
            this.liDate.Tapped += new System.EventHandler(this.liDate_Click);
            // 
            // liNote
            // 
            this.liNote.HeadText = "Note";
            this.liNote.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Next;
            this.liNote.Location = new System.Drawing.Point(5, 170);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(530, 55);
            this.liNote.Tapped += new System.EventHandler(this.liNote_Click);
            // 
            // liStandard
            // 
            this.liStandard.HeadText = "Measuring standard channel";
            this.liStandard.LocalizableHeadTextKeyword = "ATC_Task_ElectricStd";
            this.liStandard.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Next;
            this.liStandard.Location = new System.Drawing.Point(5, 225);
            this.liStandard.Name = "liStandard";
            this.liStandard.Size = new System.Drawing.Size(530, 55);
            this.liStandard.Tapped += new System.EventHandler(this.liStandard_Click);
            // 
            // BlockCalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liStandard);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liDate);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BlockCalibrationForm";
            this.Text = "ATC_Setup_BlockCalibrationForm";
            this.ResumeLayout(false);
        }
    }
}
