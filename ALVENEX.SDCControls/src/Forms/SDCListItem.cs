using System;
using ALVENEX.Windows.Forms;
using System.Windows.Forms;
using System.Drawing;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Customized SDC List item with specified extended properties. 
    /// Updated in 06/25/2008 to allow automatic truncation of long Headtext and Tailtext.
    /// </summary>
    public class SDCListItem :ALVENEX.Windows.Forms.ucListItem
    {
        /// <summary>
        /// Provides the additional text that can be displayed.
        /// </summary>
        private string _help;
        /// <summary>
        /// This property provides the additional text that can be displayed.
        /// </summary>
        public string Help
        {
            get { return _help; }
            set { _help = value; }
        }

        /// <summary>
        /// New constructor 
        /// </summary>
        public SDCListItem() : base()
        {
            // AdjustText replaces the base drawing routine, so every paint first truncates and
            // then draws head and tail.
            base.OnDrawItem = new ALVENEX.Windows.Forms.ucListItem.OnDrawItemHandler(AdjustText);
            Help = String.Empty;
        }

        /// <summary>
        /// Overwrite the backcolor properties, when change the backcolor trigger the refresh method.(For highlight)
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (value != base.BackColor)
                {
                    base.BackColor = value;
                    // Refresh repaints synchronously, so a highlight change shows at once. Setting
                    // the same color again costs no repaint.
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// New method that allows automatic text truncation to fit the width of ucListItem.
        /// It is an OnDrawItem event handler.
        /// </summary>
        /// <param name="listItem">Own ucListItem</param>
        /// <param name="g">Graphics object used to calculate appropriate text size.</param>
        protected void AdjustText(ucListItem listItem, Graphics g)
        {
            //Code to check for the width of the items against arbitrary limit.
            int headWidth = 0;
            int tailWidth = 0;
            SizeF headStringSize = g.MeasureString(HeadText, Font);
            SizeF tailStringSize = new SizeF(0, this.Width / 2);
            if (String.IsNullOrEmpty(this.TailText))
            {
                // Without a tail text the head may use the whole width less 8 pixels. Otherwise
                // head and tail get half the width each.
                headWidth = this.Width - 8;
            }
            else
            {
                headWidth = this.Width / 2;
                tailWidth = this.Width / 2;
                tailStringSize = g.MeasureString(TailText, Font);
            }

            //Truncation of head texts
            if (headStringSize.Width > headWidth)
            {
                // Keeps a share of characters in proportion to the fitting width, minus 10, then
                // appends "...". Example: a width of 530 with a tail gives 265, and a 40-character
                // head measuring 400 pixels keeps Math.Round(26.5) - 10 = 16 characters. The
                // truncated string replaces HeadText, so the full text is not kept.
                HeadText = HeadText.Substring(0, Math.Max(0, (int)Math.Round(HeadText.Length * headWidth / headStringSize.Width) - 10)) + "...";
            }

            //Truncation of tail texts
            if (!String.IsNullOrEmpty(TailText) && tailStringSize.Width > tailWidth)
            {
                TailText = TailText.Substring(0, Math.Max(0, (int)Math.Round(TailText.Length * tailWidth / tailStringSize.Width) - 10)) + "...";
            } 

            
            //Base paint methods
            base.OnDrawListHead(g);
            base.DrawListTail(g);
        }
    }
}
