using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ElectricalCalibration
{
    public partial class ElecCalSetPointEditForm : ucForm
    {
        const string NotExistString = "--------";

        ucButton[] pointButtons = new ucButton[7];
        ucButton[] DeleteButtons = new ucButton[7];

        float[] _calPoints;
        public float[] CalPoints
        {
            get { return _calPoints; }
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        Module.Electric.ElectricalChannel Channel = null;

        System.ComponentModel.IContainer components = null;

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucLabel lblCalPointsTitle;
        private ALVENEX.Windows.Forms.ucLabel lblChannelName;

        public ElecCalSetPointEditForm(float[] calPoints, Module.Electric.ElectricalChannel channel, string lblCalPointsTitle, Image image, string channelName)
        {
            InitializeComponent();
            this.titleBar.Image = image;
            this.lblChannelName.Text = channelName;
            _calPoints = new float[calPoints.Length];
            Array.Copy(calPoints, _calPoints, calPoints.Length);
            Channel = channel;
            DrawButtons();
            this.lblCalPointsTitle.Text = lblCalPointsTitle;
            ShowCaliData(_calPoints);
            toolBar.TitleButtons = TitleButtons.BackOk;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);
        }

        void Ok_Click(object sender, EventArgs e)
        {
            // check the data is valid or not
            foreach (float f in CalPoints)
            {
                if (float.IsNaN(f))
                {
                    IMessageBox.Show(Resources.StringsManager.GetString("ATC_Calibration_NotNumber"),
                        Resources.StringsManager.GetString("ATC_Calibration_CalPoint"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
            }
            // sort the data from the min to max
            List<float> tmpList = _calPoints.ToList();
            tmpList.Sort();
            _calPoints = tmpList.ToArray();
            //set the return value
            this.DialogResult = DialogResult.OK;
        }

        private void DrawButtons()
        {
            this.SuspendLayout();
            int height = 50;
            for (int i = 0; i < 7; i++)
            {
                ucButton btn = pointButtons[i];
                if (btn == null)
                {
                    btn = new ucButton();
                    btn.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
                    btn.Location = new System.Drawing.Point(85, 70 + (i + 1) * height);
                    btn.Size = new System.Drawing.Size(150, height);
                    btn.Tag = i;
                    btn.Border = true;
                    this.Controls.Add(btn);
                    btn.TransParent = true;
                    pointButtons[i] = btn;
                }

                ucButton deleteButton = DeleteButtons[i];
                if (deleteButton == null)
                {
                    deleteButton = new ucButton();
                    deleteButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
                    deleteButton.Location = new System.Drawing.Point(235, 70 + (i + 1) * height);
                    deleteButton.Size = new System.Drawing.Size(height, height);
                    this.Controls.Add(deleteButton);
                    deleteButton.TransParent = true;
                    deleteButton.Tag = i;
                    DeleteButtons[i] = deleteButton;
                }
            }
            this.ResumeLayout(false);
        }
        private void ClearButtonsMessage()
        {
            foreach (ucButton btn in pointButtons)
            {
                btn.Text = string.Empty;
                btn.Image = null;
                btn.Visible = false;
                btn.Tapped -= pointBtn_Click;
                btn.Tapped -= AddButton_Click;
            }
            foreach (ucButton btn in DeleteButtons)
            {
                btn.Image = null;
                btn.Visible = false;
                btn.Tapped -= deleteBtn_Click;
            }
        }
        private void ShowCaliData(float[] calPoints)
        {
            this.SuspendLayout();
            ClearButtonsMessage();
            int length = calPoints.Length;
            for (int i = 0; i < length; i++)
            {
                ucButton btn = pointButtons[i];
                btn.Visible = true;
                if (!float.IsNaN(calPoints[i]))
                {
                    btn.Text = SelreFen.Conversion.TextConverter.Format(calPoints[i], Channel.Decimals + 1, false);
                }
                else
                {
                    btn.Text = NotExistString;
                }
                btn.Tapped += pointBtn_Click;
                ucButton deleteBtn = DeleteButtons[i];
                deleteBtn.Visible = true;
                deleteBtn.Image = Resources.ImagesManager.Decrease;
                deleteBtn.Tapped += deleteBtn_Click;
            }
            if (length < 7)
            {
                ucButton btn = pointButtons[length];
                btn.Visible = true;
                btn.Image = Resources.ImagesManager.Add;
                btn.Tapped += AddButton_Click;
            }
            this.ResumeLayout(true);
        }
        #region Event
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            ucButton btn = sender as ucButton;
            int index = (int)btn.Tag;
            List<float> pointList = CalPoints.ToList<float>();
            pointList.RemoveAt(index);
            _calPoints = pointList.ToArray();
            ShowCaliData(CalPoints);
        }
        private void AddButton_Click(object sender, EventArgs e)
        {
            List<float> pointList = CalPoints.ToList<float>();
            pointList.Add(float.NaN);
            _calPoints = pointList.ToArray();
            ShowCaliData(CalPoints);
        }
        private void pointBtn_Click(object sender, System.EventArgs e)
        {
            ucButton btn = sender as ucButton;
            int index = (int)btn.Tag;
            NumericBox tBoard = new NumericBox();
            tBoard.Value = _calPoints[index];
            tBoard.Decimals = Channel.Decimals;
            if (Channel.Item == Module.Electric.ElectricalChannelItem.PressureCalibration)
            {
                tBoard.LowLimit = 0;
                tBoard.HighLimit = 100;
            }
            else
            {
                tBoard.LowLimit = (float)Math.Round(Channel.LRV, Channel.Decimals);
                tBoard.HighLimit = (float)Math.Round(Channel.URV, Channel.Decimals);
            }
            tBoard.Title = Resources.StringsManager.GetString("ATC_Calibration_CalPoint");
            tBoard.Message = string.Format("{0}~{1}", SelreFen.Conversion.TextConverter.Format(tBoard.LowLimit, 3), SelreFen.Conversion.TextConverter.Format(tBoard.HighLimit, 3));
            if (tBoard.ShowDialog() == DialogResult.OK)
            {
                if (btn != null)
                {
                    _calPoints[index] = (float)Math.Round(tBoard.ValueF, Channel.Decimals + 1);
                    btn.Text = SelreFen.Conversion.TextConverter.Format(_calPoints[index], Channel.Decimals + 1, false);
                }
            }
            tBoard.Dispose();
        }
        #endregion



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
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.lblCalPointsTitle = new ALVENEX.Windows.Forms.ucLabel();
            this.lblChannelName = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 0;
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
            // lblCalPointsTitle
            // 
            this.lblCalPointsTitle.Border = true;
            this.lblCalPointsTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCalPointsTitle.Location = new System.Drawing.Point(85, 70);
            this.lblCalPointsTitle.Name = "lblCalPointsTitle";
            this.lblCalPointsTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalPointsTitle.TabIndex = 4;
            this.lblCalPointsTitle.Text = "校准点";
            this.lblCalPointsTitle.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblChannelName.Location = new System.Drawing.Point(0, 0);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(80, 52);
            this.lblChannelName.TabIndex = 13;
            this.lblChannelName.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblChannelName.Transparent = true;
            // 
            // ElecCalSetPointEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblChannelName);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblCalPointsTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElecCalSetPointEditForm";
            this.Text = "ElecCalItemEditForm";
            this.Text = "ATC_Setup_ElecCalItemEditForm";
            this.ResumeLayout(false);

        }
    }
}
