/*
 * Shows a settings page with an average heading and one tappable row for the sample count. Tapping
 * the row opens a NumericBox dialog, and a confirmed entry is stored in SampleCount and shown as
 * the row's tail text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Core;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    public partial class SetMinMaxAvgForm : ucForm
    {
        public SetMinMaxAvgForm()
        {
            InitializeComponent();
            liAvgHead.BackColor = ThemesManager.Theme.ListDarkBackClr;
            liAvgHead.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
        }

        /// <summary>
        /// Get or set Title Text
        /// </summary>
        public string Title
        {
            set { this.titleBar.Title = value; }
            get { return this.titleBar.Title; }
        }

        /// <summary>
        /// The initial 0 is not written to the row; only the SampleCount setter below updates the
        /// tail text.
        /// </summary>
        int sampleCount = 0;
        public int SampleCount
        {
            set
            {

                sampleCount = value;
                this.liCountItem.TailText = value.ToString();
            }
            get
            {
                return sampleCount;
            }
        }

        /// <summary>
        /// The dialog allows whole numbers from 1 to 100 and shows that range as "(1~100)". After
        /// OK the value is cast to int, and the tail text written by the setter is then replaced by
        /// the box's own formatted text.
        /// </summary>
        private void liCountItem_Click(object sender, EventArgs e)
        {
            using (ALVENEX.UI.Components.NumericBox nb = new ALVENEX.UI.Components.NumericBox())
            {
                nb.Value = SampleCount;
                nb.Decimals = 0;
                nb.Style = TextStyle.Double;
                nb.HighLimit = 100;
                nb.LowLimit = 1;

                nb.Title = this.liCountItem.HeadText;
                nb.Message = string.Format("({0}~{1})", nb.LowLimit, nb.HighLimit);

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    SampleCount = (int)nb.Value;
                    liCountItem.TailText = nb.ValueText;
                }
            }
        }

    }
}
