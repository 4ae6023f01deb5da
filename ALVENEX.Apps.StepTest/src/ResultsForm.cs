using System;
using System.Collections.Generic;

using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.Apps.StepTest
{
    /// <summary>
    /// Lists the saved step test records, newest page from the database; a tap opens the record.
    /// </summary>
    public partial class ResultsForm : ucForm
    {
        public ResultsForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            int top = 0;
            // EntryForm allows at most 100 records, so one page holds them all.
            foreach (StepTestResult record in StepTestDataManager.LoadHeadPage(0, 100))
            {
                ucListItem item = new ucListItem();
                item.HeadText = ((DateTimeEx)record.RecordDate).ToDateString() + " " + record.RecordDate.ToString("HH:mm:ss");
                item.TailText = record.RecordOperator;
                item.Location = new System.Drawing.Point(1, top);
                item.Size = new System.Drawing.Size(530, 55);
                item.Tag = record.Guid;
                item.Tapped += new EventHandler(item_Tapped);
                pnlList.Controls.Add(item);
                top += 55;
            }
            this.ResumeLayout(false);
        }

        private void item_Tapped(object sender, EventArgs e)
        {
            StepTestResult result = StepTestDataManager.LoadInfo((string)((ucListItem)sender).Tag);
            if (result == null)
                return;
            using (ResultForm form = new ResultForm(result))
                form.ShowDialog();
        }
    }
}
