/*
 * Collects one repair record (brief info, operator, date, content) into a RepairInfo exposed
 * through Info. Each list item opens an editor dialog seeded with the current field value. On OK,
 * both the field and the item's tail text are updated; on cancel nothing changes. The date
 * defaults to now. The bottom toolbar button closes the form with OK only when brief info and
 * operator are both non-empty; otherwise a localized error box is shown and the form stays open.
 */
using System;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Maintenance
{
    public partial class RepairInfoForm : ucForm
    {
        public RepairInfoForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // None stops the button from closing the form on its own, so BottomButton_Tapped can
            // check the required fields first.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(this.BottomButton_Tapped);
            // The tail text shows only the yyyy-MM-dd part, while RepairDate keeps the full
            // current time until the user picks a date.
            this.liDate.TailText = DateTime.Now.ToString("yyyy-MM-dd");
            this.info.RepairDate = DateTime.Now;
            this.ResumeLayout(false);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Only these two fields are required, and null and empty both count as missing;
            // RepairContent is not checked, so an empty content still lets the form close.
            if (!string.IsNullOrEmpty(this.info.BriefInfo) && !string.IsNullOrEmpty(this.info.Operator))
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("Maintenance_RepairInfoNotComplete"),
                    StringsManager.GetString("Maintenance_RepairInfo"), MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
        }

        /// <summary>
        /// Starts as a fresh record; the Info setter replaces it, but tail texts are set only by
        /// the constructor and the tap handlers, not by the setter.
        /// </summary>
        RepairInfo info = new RepairInfo();

        public RepairInfo Info
        {
            get { return info; }
            set { info = value; }
        }
        
        /// <summary>
        /// Shares one pattern with liOperator_Tapped and liContent_Tapped: the keypad opens on the
        /// current value with a 60-character limit, and only OK writes the result back to both the
        /// record and the displayed tail text.
        /// </summary>
        private void liBriefInfo_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liBriefInfo.HeadText;
                box.PadText = this.info.BriefInfo;
                box.MaxLength = 60;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.info.BriefInfo = box.PadText;
                    this.liBriefInfo.TailText = box.PadText;
                }
            }
        }

        private void liOperator_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liOperator.HeadText;
                box.PadText = this.info.Operator;
                box.MaxLength = 60;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.info.Operator = box.PadText;
                    this.liOperator.TailText = box.PadText;
                }
            }
        }

        private void liDate_Tapped(object sender, EventArgs e)
        {
            // The dialog is disposed explicitly after ShowDialog returns, on both OK and cancel;
            // on OK the chosen CurrentDate replaces RepairDate and the tail text is reformatted as
            // yyyy-MM-dd.
            DateEditForm frm = new DateEditForm(false);
            frm.Title = this.liDate.HeadText;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.info.RepairDate = frm.CurrentDate;
                this.liDate.TailText = this.info.RepairDate.ToString("yyyy-MM-dd");
            }
            frm.Dispose();
        }

        private void liContent_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liContent.HeadText;
                box.PadText = this.info.RepairContent;
                box.MaxLength = 60;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.info.RepairContent = box.PadText;
                    this.liContent.TailText = box.PadText;
                }
            }
        }
    }
}
