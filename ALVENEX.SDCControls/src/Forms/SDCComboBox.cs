/*
 * Builds a scrollable column of radio buttons, one per list entry, from either EnumData items or
 * plain strings. Each button is 55 high and 5 narrower than the panel. It is placed at y = index ×
 * 55 and carries its value in Tag. EnumData entries are preselected by matching description text,
 * and string entries by matching their index. A tap only checks the tapped button.
 * GetRadioItemsValue scans the child controls for the first checked radio and returns its Tag as
 * an int, or -1 if none is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SDCModule;
using ALVENEX.Windows.Forms;

namespace ALVENEX.SDCControls.Forms
{
	public class SDCComboBox : ucPanel
	{
        public SDCComboBox()
		{
            InitializeComponent();
		}

        private void InitializeComponent()
        {
            // 
            // ucPanel
            // 
            this.AutoScroll = true;
            this.Size = new System.Drawing.Size(540, 350); 
        }
        
        /// <summary>
        /// Returns true once at least one button is added. A null or empty list adds nothing and
        /// returns false. Every entry whose description equals selectedEnum gets Checked set.
        /// </summary>
        public virtual bool GenerateRadioList(List<EnumData> radioItemList, string selectedEnum)
        {
		    bool eReturn = false;

		    // the first one will be radio type
		    ucRadioButton radioButton = null;
            int itemIndex = 0;

            if (radioItemList != null)
            {
                foreach (EnumData rdioEnum in radioItemList)
                {
                    radioButton = GenerateRadioItem(rdioEnum, selectedEnum);

                    if (radioButton != null)
                    {
                        // itemIndex counts only added buttons, so the third button sits at y = 2 ×
                        // 55 = 110.
                        radioButton.Location = new System.Drawing.Point(0, itemIndex * radioButton.Size.Height);
                        itemIndex++;
                        this.Controls.Add(radioButton);
                        radioButton = null;
                        eReturn = true;
                    }
                }
            }

            return eReturn;
        }

        /// <summary>
        /// selectedEnum is compared with a uint index. Both are widened to long, so a value of -1
        /// matches no entry and nothing is preselected.
        /// </summary>
        public virtual bool GenerateRadioList(List<string> radioItemList, int selectedEnum)
        {
            bool eReturn = false;

            // the first one will be radio type
            ucRadioButton radioButton = null;
            UInt32 itemIndex = 0;

            if (radioItemList != null)
            {
                foreach (string rdioEnum in radioItemList)
                {
                    radioButton = GenerateRadioItem(rdioEnum, itemIndex, selectedEnum == itemIndex);

                    if (radioButton != null)
                    {
                        // The product is computed as uint and cast back to int for the Point.
                        radioButton.Location = new System.Drawing.Point(0, (int)(itemIndex * radioButton.Size.Height));
                        itemIndex++;
                        this.Controls.Add(radioButton);
                        radioButton = null;
                        eReturn = true;
                    }
                }
            }

            return eReturn;
        }

        protected virtual ucRadioButton GenerateRadioItem(EnumData radioData, string selectedEnum)
        {
            ucRadioButton radioButton = new ucRadioButton();

            if (radioButton != null)
            {
                radioButton.Image = null;
                // With the default 540 width, each button is 535 × 55.
                radioButton.Size = new System.Drawing.Size(this.Size.Width - 5, 55);
                radioButton.Tag = radioData.EnumValue;
                radioButton.Text = radioData.DescriptionString;
                radioButton.Tapped += new System.EventHandler(this.RadioItem_Click);
                // ucPanel is derived with ucContainer
                radioButton.Parent = this;

                // Default Selected Enum
                if (radioData.DescriptionString == selectedEnum)
                {
                    radioButton.Checked = true;
                }
            }

            return radioButton;
        }
        protected virtual ucRadioButton GenerateRadioItem(string radioString, UInt32 radioValue, bool isSelected)
        {
            ucRadioButton radioButton = new ucRadioButton();

            if (radioButton != null)
            {
                radioButton.Image = null;
                radioButton.Size = new System.Drawing.Size(this.Size.Width - 5, 55);
                radioButton.Tag = radioValue;
                radioButton.Text = radioString;
                radioButton.Tapped += new System.EventHandler(this.RadioItem_Click);
                // ucPanel is derived with ucContainer
                radioButton.Parent = this;

                // Default Selected Enum
                if (isSelected)
                {
                    radioButton.Checked = true;
                }
            }

            return radioButton;
        }
        
        /// <summary>
        /// Tapping an unchecked button checks it; tapping a checked one leaves it as is.
        /// </summary>
        protected virtual void RadioItem_Click(object sender, System.EventArgs e)
        {
            ucRadioButton mSender = sender as ucRadioButton;
            if (mSender != null && !mSender.Checked)
            {
                mSender.Checked = true;
            }
        }

        /// <summary>
        /// Returns the Tag of the first checked radio in Controls order, or -1 when none is
        /// checked.
        /// </summary>
        public virtual int GetRadioItemsValue()
        {
            int returnValueIndex = -1;

            ucRadioButton tempRadioButton = null;
            foreach (Control itemControl in this.Controls)
            {
                if (itemControl is ucRadioButton)
                {
                    tempRadioButton = itemControl as ucRadioButton;

                    if (tempRadioButton.Checked)
                    {
                        // Unboxes Tag as uint, the type the string overload stores, then converts
                        // it to int.
                        returnValueIndex = (int)(uint)tempRadioButton.Tag;
                        break;
                    }

                    tempRadioButton = null;
                }
            }

            return returnValueIndex;
        }
	}
}
