/*
 * Lists the stored step-test setpoint slots read from a JSON file and lets the user either load a
 * slot or save the current setup into one. The constructor reads the JSON into json, then wires a
 * ucListBox through delegates: GetData supplies the rows, DrawItem paints each one, and the click
 * handler chosen by isViewMode acts on the clicked slot. Both handlers work on the slot objects
 * held in json, so a save-mode edit is already in json when SaveJson writes the whole file. A
 * ConfigDate equal to DateTime.MinValue marks a slot as empty throughout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using SelreFen.Application.Core;
using ALVENEX.UI.Base.Application.StepTest;
using ALVENEX.Windows.Forms;


namespace ALVENEX.Apps.StepTest
{
    public class SetpointsConfigForm : ucForm
    {
        /// <summary>
        /// Built in the constructor and kept as a field so the save handler can redraw it after
        /// writing a slot.
        /// </summary>
        ucListBox listBox = null;
        /// <summary>
        /// The current setup passed in by the caller; the save handler copies its values into the
        /// chosen slot and only reads from it.
        /// </summary>
        AutoStepConfig mStepConfig;
        /// <summary>
        /// Filled by ReadJson in the constructor; its StepConfigs list is both the data shown and
        /// the data written back.
        /// </summary>
        SetpointsJson json;
        private System.ComponentModel.IContainer components = null;

        #region Constructor

        /// <summary>
        /// isViewMode picks between two handlers: one loads a stored slot, the other saves the
        /// current setup into a slot.
        /// </summary>
        public SetpointsConfigForm(bool isViewMode, AutoStepConfig stepConfig)
        {
            // InitializeComponent must run first because it creates titleBar, whose title keyword
            // is set below.
            InitializeComponent();
            // 读取Json
            SetpointsJsonHelper.ReadJson(out json);

            mStepConfig = stepConfig;

            // Layout is suspended while the list is built and attached, then resumed once at the
            // end.
            this.SuspendLayout();

            listBox = new ucListBox(true);
            listBox.GetData = GetData;
            listBox.DrawItem = DrawItem;
            if (isViewMode)
            {
                listBox.OnItemClicked = OnItemClicked;
                titleBar.LocalizableTitleKeyword = "ATC_Step_LoadConfigs";
            }
            else
            {
                listBox.OnItemClicked = OnItemClicked_SelectItem;
                titleBar.LocalizableTitleKeyword = "ATC_Step_SaveToConfigs";
            }
            
            
            listBox.GetTailImage = GetTailImage;
            listBox.Location = new Point(0, 60);
            listBox.Size = new Size(540, 420);
            listBox.Visible = true;
            // The row count is fixed from the slots read at construction.
            listBox.TotalItemCount = json.StepConfigs.Count;
            // Setting Parent adds the list to this form's controls, placing it under the
            // 60-pixel-high title area.
            listBox.Parent = this;

            this.ResumeLayout(false);
        }
        
        #endregion

        #region Event Handler

        /// <summary>
        /// Each row is split into two halves: the left half holds the number on its top line and
        /// the description on its bottom line, and the right half holds the date across the full
        /// height. For a 540-wide row, itemRect is 530 wide, each left text is 265 wide, and the
        /// date starts at Left + 265 with a width of 255.
        /// </summary>
        void DrawItem(Graphics g, LBItem lbItem)
        {
            // The rectangle is trimmed by 10 pixels on the right.
            Rectangle itemRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            AutoStepConfig info = lbItem.BindingContext as AutoStepConfig;
            
            Font firstTextFont = lbItem.TextFont;
            Font secondTextFont = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;
            int secondTextX = (itemRect.Width - lbItem.TailImage.Width) / 2;
            int height = itemRect.Height/2;

            g.DrawString(info.Number.ToString(),
                firstTextFont, brush,
                new Rectangle(itemRect.Left, itemRect.Top, itemRect.Width / 2, itemRect.Height/2),
                ucGenericPageList<AutoStepConfig, AutoStepConfig>.MiddleLeftFormat);

            g.DrawString(info.Description.ToString(),
                    firstTextFont, brush,
                    new Rectangle(itemRect.Left, itemRect.Top + itemRect.Height / 2, itemRect.Width / 2, itemRect.Height / 2),
                    ucGenericPageList<AutoStepConfig, AutoStepConfig>.MiddleLeftFormat);

            // A ConfigDate of MinValue marks an empty slot, so a placeholder is drawn instead of a
            // date.
            string configDate = info.ConfigDate == DateTime.MinValue ? "------ --:--" : info.ConfigDate.ToDateTimeString(" ");
            g.DrawString(configDate,
                        firstTextFont, brush,
                        new Rectangle(itemRect.Left + itemRect.Width / 2, itemRect.Top, itemRect.Width / 2 - 10, itemRect.Height),
                        ucGenericPageList<AutoStepConfig, AutoStepConfig>.MiddleRightFormat);
        }

        /// <summary>
        /// Returns the whole slot list whatever index and count are passed.
        /// </summary>
        List<object> GetData(int index, int count)
        {
            List<object> retVal = null;
            List<AutoStepConfig> list = json.StepConfigs;
            // ConvertAll with an identity lambda keeps the same object references. Items edited
            // through BindingContext therefore change json's entries directly.
            retVal = list.ConvertAll<object>(info => info);
            return retVal;
        }

        /// <summary>
        /// Load-mode handler that opens the clicked slot for editing.
        /// </summary>
        void OnItemClicked(LBItem item)
        {
            AutoStepConfig pao = item.BindingContext as AutoStepConfig;
            // Empty slots cannot be loaded; the user gets a tip instead.
            if (pao.ConfigDate == DateTime.MinValue)
            {
                IMessageBox.Show(StringsManager.GetString("ALVENEX_EmptyConfigTip"), StringsManager.GetString("ATC_Step_LoadConfigs"), MessageBoxButtons.OK, MessageBoxIcon.Error, 5000);
                return;
            }
            // A slot with no step points is ignored without any message.
            if (pao.StepPoints.Count == 0)
            {
                return;
            }
            // EntryForm is given the slot in PartEdit mode; the using block disposes it once the
            // dialog returns.
            using (EntryForm entry = new EntryForm(Mode.PartEdit, pao))
            {
                if (DialogResult.OK == entry.ShowDialog())
                {
                    // Only a confirmed edit is saved and closes this form with OK.
                    AutoStepConfig.SaveStepConfig(entry.CurrentConfig);
                    this.DialogResult = DialogResult.OK;
                }                
            }           
        }
        /// <summary>
        /// Save-mode handler that asks for a description and writes the current setup into the
        /// clicked slot.
        /// </summary>
        void OnItemClicked_SelectItem(LBItem item)
        {
            // The keypad is disposed when the using block ends, whatever the dialog result.
            using (KeypadBox pad = new KeypadBox())
            {
                
                AutoStepConfig pao = item.BindingContext as AutoStepConfig;
                pad.Title = StringsManager.GetString("ATC_Step_Description");
                // Descriptions are capped at 14 characters.
                pad.MaxLength = 14;
                // The keypad starts with the slot's existing description, so confirming it
                // unchanged keeps the old text.
                pad.PadText = pao.Description;
                if (DialogResult.OK == pad.ShowDialog())
                {
                    // Because of the short-circuit, an empty slot is written without asking; only
                    // a used slot prompts before overwrite.
                    if (pao.ConfigDate == DateTime.MinValue 
                        || DialogResult.OK == IMessageBox.Show(StringsManager.GetString("ATC_Step_AskToOverwriteConfig"), StringsManager.GetString("ATC_Step_SaveToConfigs"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Error))
                    {
                        // Range, timing, stroke, cycle, record and step-point settings are copied
                        // from the current setup; the new description and the current time are set
                        // with them.
                        pao.RangeUnit = mStepConfig.RangeUnit;
                        pao.RangeLow = mStepConfig.RangeLow;
                        pao.RangeUpper = mStepConfig.RangeUpper;
                        pao.StepTime = mStepConfig.StepTime;
                        pao.Stroke = mStepConfig.Stroke;
                        pao.CycleTimes = mStepConfig.CycleTimes;
                        pao.CycleTimesCustom = mStepConfig.CycleTimesCustom;
                        pao.IsKeepRecord = mStepConfig.IsKeepRecord;
                        pao.StepPoints = mStepConfig.StepPoints;
                        pao.Description = pad.PadText;
                        pao.ConfigDate = DateTime.Now;
                        pao.ElectricChannelsAttached = mStepConfig.ElectricChannelsAttached;
                        // The channel infos are built as new objects from the current setup rather
                        // than assigned.
                        pao.Ch1Info = new ElectricChannelInfo(mStepConfig.Ch1Info);
                        pao.Ch2Info = new ElectricChannelInfo(mStepConfig.Ch2Info);

                        
                        // The whole file is rewritten, which includes this slot because pao is one
                        // of json.StepConfigs. Then the list is redrawn to show the new
                        // description and date.
                        SetpointsJsonHelper.SaveJson(json);
                        listBox.Update();
                    }                    
                }
            }
        }
        /// <summary>
        /// Every row gets the same detail arrow as its tail image.
        /// </summary>
        Image GetTailImage(LBItem item)
        {
            return ImagesManager.DetailArrow;
        }

        #endregion        

        /// <summary>
        /// Disposes the designer container if one exists, then lets the base form dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region windows form designer generated Code

        /// <summary>
        /// The form is 640 by 480 with no border; the toolbar sits at x 540, just right of the
        /// 540-wide list, and the title bar sits at the top left.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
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
            // SetpointsConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointsConfigForm";
            this.ResumeLayout(false);

        }

        ALVENEX.UI.Components.ucToolBar toolBar;
        ALVENEX.UI.Components.ucTitleBar titleBar;

        #endregion
    }

    
}
