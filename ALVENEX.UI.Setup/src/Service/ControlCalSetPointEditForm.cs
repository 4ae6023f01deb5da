/*
 * Edits a list of up to ten calibration set points for a channel. The constructor copies the given
 * array, so the caller's array is left alone; after OK the caller reads the result from CalPoints.
 * Ten fixed rows, each a value button and a delete button, are created once, and ShowCaliData
 * rebinds them after every add or delete, so each button's Tag matches its array index. Values are
 * edited through a NumericBox bounded by the channel range, and OK refuses any unset (NaN) point
 * and sorts the rest in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ALVENEX.Resources;
using compact = SelreFen.Conversion;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.UI.Components;
namespace ALVENEX.UI.Setup.Service
{
    public partial class ControlCalSetPointEditForm : ALVENEX.Windows.Forms.ucForm
    {
        private float[] _calPoints;

        public ControlCalSetPointEditForm(float[] calPoints, ALVENEX.Core.Module.IChannel channel, string lblCalPointsTitle, System.Drawing.Image image, string channelName)
        {
            InitializeComponent();
            this.titleBar.Image = image;
            this._calPoints = new float[calPoints.Length];
            Array.Copy(calPoints, _calPoints, calPoints.Length);
            Channel = channel;
            // The buttons must exist before ShowCaliData runs, because it indexes pointButtons and
            // DeleteButtons directly.
            DrawButtons();
            this.lblCalPointsTitle.Text = lblCalPointsTitle;
            ShowCaliData(_calPoints);
            // The button carries no result of its own, so the form stays open until Ok_Click sets
            // DialogResult.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);
        }

        public float[] CalPoints { get { return _calPoints; } }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// Shown for a point that is still NaN, that is, one just added and not yet entered.
        /// </summary>
        const string NotExistString = "--------";

        //校准点数量
        private ALVENEX.Windows.Forms.ucButton[] pointButtons = new ALVENEX.Windows.Forms.ucButton[10];
        private ALVENEX.Windows.Forms.ucButton[] DeleteButtons = new ALVENEX.Windows.Forms.ucButton[10];
        private ALVENEX.Core.Module.IChannel Channel = null;

        private void DrawButtons()
        {
            this.SuspendLayout();
            int height = 50;

            // Row i sits at y = 20 + (i + 1) * 50. Row 0 is at 70, just under the title label at
            // 20, and row 9 is at 520, below the 425-high panel, which scrolls. The null checks
            // stop a second call from adding duplicate rows.
            for (int i = 0; i < 10; i++)
            {
                if (pointButtons[i] == null)
                {
                    var pointBtn = new ALVENEX.Windows.Forms.ucButton();
                    pointBtn.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
                    pointBtn.Location = new System.Drawing.Point(85, 20 + (i + 1) * height);
                    pointBtn.Size = new System.Drawing.Size(150, height);
                    pointBtn.Tag = i;
                    pointBtn.Border = true;
                    this.panel.Controls.Add(pointBtn);
                    pointBtn.TransParent = true;
                    pointButtons[i] = pointBtn;
                }
                if (DeleteButtons[i] == null)
                {
                    var deleteBtn = new ALVENEX.Windows.Forms.ucButton();
                    deleteBtn.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
                    deleteBtn.Location = new System.Drawing.Point(235, 20 + (i + 1) * height);
                    deleteBtn.Size = new System.Drawing.Size(height, height);
                    this.panel.Controls.Add(deleteBtn);
                    deleteBtn.TransParent = true;
                    deleteBtn.Tag = i;
                    DeleteButtons[i] = deleteBtn;
                }
            }
            this.ResumeLayout(false);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // A single NaN, as in {3, NaN}, shows a warning and returns, leaving the form open and
            // the data unchanged.
            foreach (float cal in CalPoints)
            {
                if (float.IsNaN(cal))
                {
                    IMessageBox.Show(ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_NotNumber"), ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_CalPoint"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            List<float> calPointsArray = _calPoints.ToList();
            // Sorting happens only on OK, turning {5.5, 1.2} into {1.2, 5.5}, so the rows keep
            // their entry order while editing.
            calPointsArray.Sort();
            _calPoints = calPointsArray.ToArray();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void ShowCaliData(float[] calPoints)
        {
            this.SuspendLayout();
            ClearButtonsMessage();
            // Expects at most ten points, one per slot; with ten points no slot is left for the
            // add button.
            int count = calPoints.Length;
            for (int i = 0; i < count; i++)
            {
                var btnPoint = pointButtons[i];
                btnPoint.Visible = true;
                if (!(float.IsNaN(calPoints[i])))
                {
                    btnPoint.Text = compact.TextConverter.Format(calPoints[i], 3, false);
                }
                else
                {
                    btnPoint.Text = NotExistString;
                }
                // Handlers are attached on every redraw; ClearButtonsMessage detaches them first,
                // so each button holds at most one of each.
                btnPoint.Tapped += new EventHandler(pointBtn_Click);
                var dltBtn = DeleteButtons[i];
                dltBtn.Visible = true;
                dltBtn.Image = ALVENEX.Resources.ImagesManager.Decrease;
                dltBtn.Tapped += new EventHandler(deleteBtn_Click);
            }
            // The add button takes the first unused slot; with 3 points, for example, it is row 3.
            if (count < 10)
            {
                var btnPoint = pointButtons[count];
                btnPoint.Visible = true;
                btnPoint.Image = ALVENEX.Resources.ImagesManager.Add;
                btnPoint.Tapped += new EventHandler(AddButton_Click);
            }
            this.ResumeLayout(true);
        }

        private void ClearButtonsMessage()
        {
            foreach (var btnPoint in pointButtons)
            {
                btnPoint.Text = string.Empty;
                btnPoint.Image = null;
                btnPoint.Visible = false;
                // A new delegate for the same method and instance detaches the earlier one,
                // because delegates compare by target and method.
                btnPoint.Tapped -= new EventHandler(pointBtn_Click);
                btnPoint.Tapped -= new EventHandler(AddButton_Click);
            }
            foreach (var dltBtn in DeleteButtons)
            {
                dltBtn.Image = null;
                dltBtn.Visible = false;
                dltBtn.Tapped -= new EventHandler(deleteBtn_Click);
            }
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            ALVENEX.Windows.Forms.ucButton dltBtn = sender as ALVENEX.Windows.Forms.ucButton;
            int index = (int)dltBtn.Tag;
            var list = CalPoints.ToList();
            // The later points shift down one slot, and the full redraw realigns the rows with
            // their new indexes.
            list.RemoveAt(index);
            _calPoints = list.ToArray();
            this.ShowCaliData(CalPoints);
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            var list = CalPoints.ToList();
            // A new point starts as NaN, shown as dashes, and needs a value before OK accepts the
            // list.
            list.Add(float.NaN);
            _calPoints = list.ToArray();
            this.ShowCaliData(CalPoints);
        }

        private void pointBtn_Click(object sender, EventArgs e)
        {
            ALVENEX.Windows.Forms.ucButton pointBtn = sender as ALVENEX.Windows.Forms.ucButton;
            int index = (int)pointBtn.Tag;
            var valueInput = new NumericBox();
            valueInput.Value = _calPoints[index];
            valueInput.Decimals = Channel.Decimals;
            // The limits are LRV and URV rounded to the channel's decimals; for example, LRV 0.126
            // with 2 decimals gives 0.13.
            valueInput.LowLimit = (float)Math.Round(Channel.LRV, Channel.Decimals);
            valueInput.HighLimit = (float)Math.Round(Channel.URV, Channel.Decimals);
            valueInput.Title = ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_CalPoint");
            valueInput.Message = string.Format("{0}~{1}", compact.TextConverter.Format(valueInput.LowLimit, 3), compact.TextConverter.Format(valueInput.HighLimit, 3));
            if (valueInput.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (pointBtn != null)
                {
                    // The value is stored rounded to 3 places whatever the channel's decimals, and
                    // only this row's text is updated, with no full redraw.
                    _calPoints[index] = (float)Math.Round(valueInput.ValueF, 3);
                    pointBtn.Text = compact.TextConverter.Format(_calPoints[index], 3, false);
                }
            }
            valueInput.Dispose();
        }
    }
}
