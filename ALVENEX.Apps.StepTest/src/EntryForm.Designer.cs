using System;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Base.Application.StepTest;

namespace ALVENEX.Apps.StepTest
{
    public partial class EntryForm
    {
        private const string SetpointSeparator = ", ";

        private System.ComponentModel.IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem SetPointsItem;
        private ucListOptionsItem CycleItem;
        private ucListItem StepTimeItem;
        private ucListOptionsItem StrokeItem;
        private ucListItem RangeItem;
        private ucListItem liCHsSetting;
        private ucToolButton btnOpen;
        private ucToolButton btnSave;
        private ucToolButton btnResultView;
        private ucPanel ucPanel1;
        private ucListItem liControlSetting;
        private ucLabel lblControllerSetting;
        private ucListOptionsItem liKeepRecord;
        private ucListItem liCustomRepeat;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose (disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnOpen = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnSave = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnResultView = new ALVENEX.Windows.Forms.ucToolButton();
            this.SetPointsItem = new ALVENEX.Windows.Forms.ucListItem();
            this.CycleItem = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.StepTimeItem = new ALVENEX.Windows.Forms.ucListItem();
            this.StrokeItem = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.RangeItem = new ALVENEX.Windows.Forms.ucListItem();
            this.liCHsSetting = new ALVENEX.Windows.Forms.ucListItem();
            this.ucPanel1 = new ALVENEX.Windows.Forms.ucPanel();
            this.liCustomRepeat = new ALVENEX.Windows.Forms.ucListItem();
            this.liControlSetting = new ALVENEX.Windows.Forms.ucListItem();
            this.lblControllerSetting = new ALVENEX.Windows.Forms.ucLabel();
            this.liKeepRecord = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.toolBar.SuspendLayout();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_StepTest";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Step Test";
            this.titleBar.HomeButtonVisible = true;
            //
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnOpen);
            this.toolBar.Controls.Add(this.btnSave);
            this.toolBar.Controls.Add(this.btnResultView);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            //
            // btnOpen
            //
            this.btnOpen.IsDownBorder = true;
            this.btnOpen.Location = new System.Drawing.Point(5, 80);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(90, 80);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.TransParent = false;
            this.btnOpen.Tapped += new System.EventHandler(this.btnOpen_Tapped);
            //
            // btnSave
            //
            this.btnSave.IsDownBorder = true;
            this.btnSave.Location = new System.Drawing.Point(5, 160);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 80);
            this.btnSave.TabIndex = 3;
            this.btnSave.TransParent = false;
            this.btnSave.Tapped += new System.EventHandler(this.btnSave_Tapped);
            //
            // btnResultView
            //
            this.btnResultView.IsUpBorder = true;
            this.btnResultView.Location = new System.Drawing.Point(5, 320);
            this.btnResultView.Name = "btnResultView";
            this.btnResultView.Size = new System.Drawing.Size(90, 80);
            this.btnResultView.TabIndex = 4;
            this.btnResultView.TransParent = false;
            this.btnResultView.Tapped += new System.EventHandler(this.btnResultView_Tapped);
            //
            // SetPointsItem
            //
            this.SetPointsItem.HeadText = "Set Points";
            this.SetPointsItem.LocalizableHeadTextKeyword = "ATC_Step_Setpoints";
            this.SetPointsItem.Location = new System.Drawing.Point(5, 275);
            this.SetPointsItem.Name = "SetPointsItem";
            this.SetPointsItem.Size = new System.Drawing.Size(530, 130);
            this.SetPointsItem.TabIndex = 12;
            this.SetPointsItem.Tapped += new System.EventHandler(this.SetPointsItem_Tapped);
            //
            // CycleItem
            //
            this.CycleItem.Border = true;
            this.CycleItem.HeadText = "Repeat";
            this.CycleItem.LocalizableHeadTextKeyword = "ATC_Step_Repeats";
            this.CycleItem.LocalizeableOptionsTextKeywords = null;
            this.CycleItem.Location = new System.Drawing.Point(5, 220);
            this.CycleItem.Name = "CycleItem";
            this.CycleItem.OptionCount = 3;
            this.CycleItem.OptionsTexts = new string[] {"1", "2", "3"};
            this.CycleItem.Size = new System.Drawing.Size(530, 55);
            this.CycleItem.TabIndex = 8;
            this.CycleItem.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.CycleItem_SelectedChanged);
            //
            // StepTimeItem
            // 
            this.StepTimeItem.HeadText = "Dwell Time";
            this.StepTimeItem.LocalizableHeadTextKeyword = "ATC_Step_DwellTime";
            this.StepTimeItem.Location = new System.Drawing.Point(5, 110);
            this.StepTimeItem.Name = "StepTimeItem";
            this.StepTimeItem.Size = new System.Drawing.Size(530, 55);
            this.StepTimeItem.TabIndex = 9;
            this.StepTimeItem.Tapped += new System.EventHandler(this.StepTimeItem_Tapped);
            //
            // StrokeItem
            // 
            this.StrokeItem.Border = true;
            this.StrokeItem.HeadText = "Stroke";
            this.StrokeItem.ItemStyle = ALVENEX.Windows.Forms.ListOptionsItemStyle.TextEdit;
            this.StrokeItem.LocalizableHeadTextKeyword = "ATC_Step_Stroke";
            this.StrokeItem.LocalizeableOptionsTextKeywords = null;
            this.StrokeItem.Location = new System.Drawing.Point(5, 55);
            this.StrokeItem.Name = "StrokeItem";
            this.StrokeItem.OptionCount = 3;
            this.StrokeItem.OptionsTexts = new string[0];
            this.StrokeItem.Size = new System.Drawing.Size(530, 55);
            this.StrokeItem.TabIndex = 10;
            this.StrokeItem.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.StrokeItem_OnOptionsSelectedChanged);
            //
            // RangeItem
            // 
            this.RangeItem.HeadText = "Range";
            this.RangeItem.LocalizableHeadTextKeyword = "ATC_Settings_Range";
            this.RangeItem.Location = new System.Drawing.Point(5, 0);
            this.RangeItem.Name = "RangeItem";
            this.RangeItem.Size = new System.Drawing.Size(530, 55);
            this.RangeItem.TabIndex = 11;
            this.RangeItem.Tapped += new System.EventHandler(this.RangeItem_Tapped);
            //
            // liCHsSetting
            // 
            this.liCHsSetting.HeadText = "CH1&CH2";
            this.liCHsSetting.LocalizableHeadTextKeyword = "";
            this.liCHsSetting.Location = new System.Drawing.Point(5, 405);
            this.liCHsSetting.Name = "liCHsSetting";
            this.liCHsSetting.Size = new System.Drawing.Size(530, 55);
            this.liCHsSetting.TabIndex = 13;
            this.liCHsSetting.Tapped += new System.EventHandler(this.liCHsSetting_Tapped);
            //
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.liCustomRepeat);
            this.ucPanel1.Controls.Add(this.liControlSetting);
            this.ucPanel1.Controls.Add(this.lblControllerSetting);
            this.ucPanel1.Controls.Add(this.liCHsSetting);
            this.ucPanel1.Controls.Add(this.SetPointsItem);
            this.ucPanel1.Controls.Add(this.StepTimeItem);
            this.ucPanel1.Controls.Add(this.RangeItem);
            this.ucPanel1.Controls.Add(this.CycleItem);
            this.ucPanel1.Controls.Add(this.StrokeItem);
            this.ucPanel1.Controls.Add(this.liKeepRecord);
            this.ucPanel1.Location = new System.Drawing.Point(0, 55);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 420);
            // 
            // liCustomRepeat
            // 
            this.liCustomRepeat.HeadText = "RepeatTimes";
            this.liCustomRepeat.IsSpecial = false;
            this.liCustomRepeat.LocalizableHeadTextKeyword = "ATC_Step_Repeats";
            this.liCustomRepeat.Location = new System.Drawing.Point(5, 220);
            this.liCustomRepeat.Name = "liCustomRepeat";
            this.liCustomRepeat.Size = new System.Drawing.Size(530, 55);
            this.liCustomRepeat.TabIndex = 17;
            this.liCustomRepeat.Visible = false;
            this.liCustomRepeat.Tapped += new System.EventHandler(this.liCustomRepeat_Tapped);
            // 
            // liControlSetting
            // 
            this.liControlSetting.HeadText = "Control Setting";
            this.liControlSetting.LocalizableHeadTextKeyword = "ATC_Apps_StepTest_ControlSetting";
            this.liControlSetting.Location = new System.Drawing.Point(5, 490);
            this.liControlSetting.Name = "liControlSetting";
            this.liControlSetting.Size = new System.Drawing.Size(530, 55);
            this.liControlSetting.TabIndex = 15;
            this.liControlSetting.Tapped += new System.EventHandler(this.liControlSetting_Tapped);
            // 
            // lblControllerSetting
            // 
            this.lblControllerSetting.Location = new System.Drawing.Point(5, 460);
            this.lblControllerSetting.Name = "lblControllerSetting";
            this.lblControllerSetting.Size = new System.Drawing.Size(530, 30);
            this.lblControllerSetting.TabIndex = 14;
            this.lblControllerSetting.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            this.lblControllerSetting.Transparent = false;
            // 
            // liKeepRecord
            // 
            this.liKeepRecord.Border = true;
            this.liKeepRecord.HeadText = "Keep Record";
            this.liKeepRecord.LocalizableHeadTextKeyword = "ATC_Step_KeepRecord";
            this.liKeepRecord.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_Enable",
        "ATC_Disable"};
            this.liKeepRecord.Location = new System.Drawing.Point(5, 165);
            this.liKeepRecord.Name = "liKeepRecord";
            this.liKeepRecord.OptionsTexts = new string[] {
        "",
        ""
    };
            this.liKeepRecord.Size = new System.Drawing.Size(530, 55);
            this.liKeepRecord.TabIndex = 16;
            this.liKeepRecord.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(liKeepRecord_OnOptionsSelectedChanged);
            //
            // EntryForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EntryForm";
            this.Text = "EntryForm";
            this.toolBar.ResumeLayout(false);
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public ALVENEX.UI.Base.Application.StepTest.AutoStepConfig CurrentConfig
        {
            get
            {
                return currentConfig;
            }
        }

    }
}
