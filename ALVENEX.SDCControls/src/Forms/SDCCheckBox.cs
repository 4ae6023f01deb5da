/*
 * Builds a scrollable panel of check-style list items, one per bit flag, and converts the user's
 * ticks back into a bit mask. GenerateCheckItemList walks CheckItemList, creates an item for each
 * entry through GenerateCheckItem, and stacks the items vertically. Each item keeps its starting
 * state in Tag, so Bit_Click can highlight items whose state now differs from it. When IsReadOnly
 * is set, a tap shows a status message instead of toggling. GetCheckItemsValue then maps the check
 * items back to CheckItemList by position, so the panel's controls and that list must stay in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using ALVENEX.Windows.Forms;
using System.Drawing;
using ALVENEX.SDCControls.Resources;


namespace ALVENEX.SDCControls.Forms
{
    public class SDCCheckBox : ucPanel
    {
        #region General Parameters
        /// <summary>
        /// Background of the first item created, captured once, so an item toggled back to its
        /// starting state can lose its highlight.
        /// </summary>
        protected Color originalBitColor;

        private bool isReadOnly = false;
        /// <summary>
        /// When true, Bit_Click shows a status dialog instead of toggling the item.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                isReadOnly = value;
            }
        }
        #endregion 
        #region SDCCheckBox

        /// <summary>
        /// Index i of this list must match the i-th check item in Controls, because
        /// GetCheckItemsValue pairs them by position.
        /// </summary>
        private List<EnumData> checkItemList;
        /// <summary>
        /// Gets or sets the display items property. 
        /// </summary>
        /// <value>
        /// Contains a list of EnumData items to be displayed in the form .
        /// </value>
        public List<EnumData> CheckItemList
        {
            get
            {
                return checkItemList;
            }
            set
            {
                checkItemList = value;
            }
        }


        public SDCCheckBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.AutoScroll = true;
            this.Size = new System.Drawing.Size(540, 350);
        }

        /// <summary>
        /// Returns true if at least one item was added, and false for a null or empty
        /// CheckItemList.
        /// </summary>
        public virtual bool GenerateCheckItemList(uint bitEnumValue)
        {
            bool result = false;
            int i = 0;
            SDCListItem bitItem = null;
            if (CheckItemList != null && CheckItemList.Count > 0)
            {
                foreach (EnumData data in CheckItemList)
                {
                    // An item starts checked when its EnumValue shares any bit with the mask, e.g.
                    // mask 0x6 and EnumValue 0x4 gives checked.
                    bitItem = GenerateCheckItem(data, ((bitEnumValue & data.EnumValue) != 0));
                    if (bitItem != null)
                    {
                        // Items are stacked by index, so with the 55-pixel item height the third
                        // item lands at y = 110.
                        bitItem.Location = new System.Drawing.Point(0, i * bitItem.Size.Height);
                        i++;
                        this.Controls.Add(bitItem);
                        bitItem = null;
                        result = true;
                    }
                }
                
            }
            return result;
        }


        /// <summary>
        /// Creates one check item as wide as the panel, adds it to Controls at the origin, and
        /// returns it so the caller can position it.
        /// </summary>
        protected virtual SDCListItem GenerateCheckItem(EnumData bitData, bool bitValue)
        {
            SDCListItem bitItem = new SDCListItem();
            if (bitItem != null)
            {
                if (originalBitColor.IsEmpty)
                {
                    originalBitColor = bitItem.BackColor;
                }
                bitItem.ItemStyle = ListItemStyle.Check;
                bitItem.Size = new Size(this.Size.Width, 55);
                bitItem.HeadText = bitData.DescriptionString;
                bitItem.Checked = bitValue;
                bitItem.Help = bitData.HelpString;
                // The starting checked state is kept here for Bit_Click to compare against later.
                bitItem.Tag = bitValue; // Initial Value!
                bitItem.Tapped += new EventHandler(Bit_Click);
                bitItem.Location = new System.Drawing.Point(0, 0);
                this.Controls.Add(bitItem);
            }
            return bitItem;
        }

        /// <summary>
        /// Builds a single check item whose label, state and help come from the SDCDrawBit, and
        /// returns true once it has been added.
        /// </summary>
        public virtual bool GenerateCheckItem(SDCDrawBit bitData)
        {
            bool result = false;
            SDCListItem bitItem = new SDCListItem();
            if (bitItem != null)
            {
                if (originalBitColor.IsEmpty)
                {
                    originalBitColor = bitItem.BackColor;
                }
                bitItem.ItemStyle = ListItemStyle.Check;
                bitItem.Size = new Size(this.Size.Width, 55);
                bitItem.HeadText = bitData.GetLabel();
                bitItem.Checked = bitData.ReadValue();
                bitItem.Help = bitData.GetHelp();
                // Same reason as the EnumData overload: Tag holds the starting value for change
                // highlighting.
                bitItem.Tag = bitData.ReadValue(); // Initial Value!
                bitItem.Tapped += new EventHandler(Bit_Click);
                this.Controls.Add(bitItem);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Handles the check box events
        /// </summary>
        /// <param name="sender">Listening object</param>
        /// <param name="e">Associated Event arguments </param>
        protected virtual void Bit_Click(object sender, EventArgs e)
        {
            // Senders that are not an SDCListItem are ignored.
            SDCListItem item = sender as SDCListItem;
            if (item != null)
            {
                if (!IsReadOnly)
                {
                    item.Checked = !item.Checked;
                    // The highlight marks a change from the starting value: an item that started
                    // checked and is now unchecked is highlighted, and tapping it again restores
                    // originalBitColor.
                    if (item.Checked != Convert.ToBoolean(item.Tag))
                    {
                        item.BackColor = SDCControlResourceManager.HighlightColor;
                    }
                    else
                    {
                        item.BackColor = originalBitColor;
                    }
                    item.Refresh();
                }
                else
                {
                    // In read-only mode the tap only reports the item's label and whether it is
                    // set, plus help text when any exists.
                    string message = item.HeadText + Environment.NewLine + Environment.NewLine + (item.Checked ? "STATUS:Set" : "STATUS:Clear" );
                    string help = item.Help;
                    if (!string.IsNullOrEmpty(help))
                    {
                        message = message + Environment.NewLine + "Help:" + help;
                    }
                    string title = item.HeadText;
                    using (SDCMessageForm SDCMF = new SDCMessageForm())
                    {
                        SDCMF.MessageBox.Text = message;
                        SDCMF.MessageTitle.Title = title;
                        SDCMF.ShowDialog();
                    }

                }
            }
        }

        /// <summary>
        /// ORs the EnumValue of every checked item, matching the i-th check item to
        /// CheckItemList[i]; e.g. values 0x1 and 0x4 with only the second checked gives 0x4.
        /// </summary>
        public virtual uint GetCheckItemsValue()
        {
            uint result = 0;
            SDCListItem item = null;
            int i = 0;
            foreach (Control control in this.Controls)
            {
                if (control is SDCListItem)
                {
                    item = control as SDCListItem;
                    if (item.ItemStyle == ListItemStyle.Check)
                    {
                        result = result | (uint)(item.Checked ? CheckItemList[i].EnumValue : 0);
                        i++;
                    }
                    item = null;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the state of the first check-style item only, and false when there is none.
        /// </summary>
        public virtual bool GetCheckItemValue()
        {
            bool result = false;
            SDCListItem item = null;
            foreach (Control control in this.Controls)
            {
                if (control is SDCListItem)
                {
                    item = control as SDCListItem;
                    if (item.ItemStyle == ListItemStyle.Check)
                    {
                        result |= item.Checked;
                        break;
                    }
                    item = null;
                }
            }
            return result;
        }
        #endregion


    }
}
