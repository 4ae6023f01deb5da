/*
 * Builds a sensor-record editor as a scrolling stack of rows, each bound to one field by a getter
 * and a setter. Subclasses add rows in order; the base places each row under the last and wires a
 * tap to the matching editor dialog, after which the row rereads its value. OK calls the
 * subclass's Save, which ends in Store for the library write. Only a true result closes the form
 * with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// What the sensor editors (RTD, SPRT, CVD, NTC, standard TC) share: a page of 530 x 55 rows,
    /// each showing a value and editing it through the keypad, the numeric box or the date form
    /// when tapped; OK stores the record in the sensor library through Save.
    /// </summary>
    public abstract class SensorsInfoFormBase : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel panel;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Top of the next row. Each AddRow moves it to the bottom of the row just added, so the
        /// third row lands at y 110.
        /// </summary>
        private int rowTop = 0;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        protected SensorsInfoFormBase()
        {
            InitializeComponent();
            // The button must not close the dialog on its own: OK is given only when Save stores
            // the record.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
        }

        /// <summary>
        /// Checks and stores the edited record; false keeps the form open.
        /// </summary>
        protected abstract bool Save();

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // A refused save plays an error sound and leaves the form open for correction.
            if (Save())
                DialogResult = DialogResult.OK;
            else
                Sound.Error();
        }

        /// <summary>
        /// The name, SN, range, calibration date, validity days and note rows of any record.
        /// </summary>
        protected void AddCommonRows(TemperatureSensorInfo info, bool withName)
        {
            // When withName is false the name row is left out; the other six rows always follow in
            // this order.
            if (withName)
                AddTextRow("Name", () => info.Name, v => info.Name = v);
            AddTextRow("SN", () => info.SN, v => info.SN = v);
            AddNumberRow("TMin (°C)", () => info.TMin, v => info.TMin = v);
            AddNumberRow("TMax (°C)", () => info.TMax, v => info.TMax = v);
            AddDateRow("Cal Date", () => info.CalibrateDate, v => info.CalibrateDate = v);
            // The entered value is truncated to whole days; for example, 30.9 becomes 30.
            AddNumberRow("Indate days", () => info.IndateDays, v => info.IndateDays = (int)v);
            AddTextRow("Note", () => info.Note, v => info.Note = v);
        }

        protected ucListItem AddRow(string head, Func<string> show, EventHandler edit)
        {
            ucListItem item = new ucListItem();
            item.HeadText = head;
            // Rows without an editor show no arrow and get no tap handlers.
            item.ItemStyle = edit == null ? ListItemStyle.None : ListItemStyle.Next;
            item.Location = new Point(5, rowTop);
            item.Size = new Size(510, 55);
            item.TailText = show();
            if (edit != null)
            {
                // Handlers run in subscription order, so the dialog finishes and sets the field
                // before the second handler redraws the row's text from the getter.
                item.Tapped += edit;
                item.Tapped += delegate { item.TailText = show(); };
            }
            panel.Controls.Add(item);
            rowTop = item.Bottom;
            return item;
        }

        protected ucListItem AddTextRow(string head, Func<string> get, Action<string> set)
        {
            return AddRow(head, get, delegate(object sender, EventArgs e)
            {
                using (KeypadBox kb = new KeypadBox())
                {
                    kb.Title = ((ucListItem)sender).HeadText;
                    // Entries are limited to 32 characters and stored trimmed. Cancel leaves the
                    // field as it was.
                    kb.MaxLength = 32;
                    kb.PadText = get();
                    if (kb.ShowDialog() == DialogResult.OK)
                        set(kb.PadText.Trim());
                }
            });
        }

        protected ucListItem AddNumberRow(string head, Func<double> get, Action<double> set)
        {
            return AddRow(head, () => get().ToString(), delegate(object sender, EventArgs e)
            {
                using (NumericBox nb = new NumericBox())
                {
                    nb.Title = ((ucListItem)sender).HeadText;
                    // Scientific notation is accepted. The row shows the value in
                    // double.ToString's default format.
                    nb.IsScientificNum = true;
                    nb.Value = get();
                    if (nb.ShowDialog() == DialogResult.OK)
                        set(nb.Value);
                }
            });
        }

        protected ucListItem AddDateRow(string head, Func<DateTime> get, Action<DateTime> set)
        {
            return AddRow(head, () => get().ToShortDateString(), delegate(object sender, EventArgs e)
            {
                DateTime date = get();
                // Stored dates older than the cutoff in the code, such as DateTime.MinValue, open
                // the editor on the current date instead.
                using (DateEditForm form = new DateEditForm(false, date < new DateTime(2000, 1, 1) ? DateTime.Now : date))
                {
                    form.Title = ((ucListItem)sender).HeadText;
                    if (form.ShowDialog() == DialogResult.OK)
                        set(form.CurrentDate);
                }
            });
        }

        protected ucListItem AddOptionRow(string head, string[] options, Func<int> get, Action<int> set)
        {
            // An index outside the options, such as -1, shows an empty tail. A dialog that closes
            // with no selection leaves the field unchanged.
            return AddRow(head, () => get() >= 0 && get() < options.Length ? options[get()] : string.Empty, delegate(object sender, EventArgs e)
            {
                using (RadioListForm form = new RadioListForm(head, options, get()))
                {
                    if (form.ShowDialog() == DialogResult.OK && form.SelectedIndex >= 0)
                        set(form.SelectedIndex);
                }
            });
        }

        /// <summary>
        /// Adds a new or copied record under a new Id, or updates an edited one. A new name (or SN,
        /// where the family shows SNs) that the family already holds is refused.
        /// </summary>
        protected static bool Store(TemperatureSensorInfo info, bool isNew, SensorsCheck family, SensorDisplay display)
        {
            // Equal TMin and TMax pass. An empty name, or TMax below TMin, is refused before
            // anything is written.
            if (string.IsNullOrEmpty(info.Name) || info.TMax < info.TMin)
                return false;
            if (isNew)
            {
                bool isName;
                // The duplicate check runs only for new records; updates keep their name without a
                // check.
                if (!SensorMgrForm.NameRepetitionCheck(info.Name, info.SN, display, family, out isName))
                    return false;
                // A fresh Id is set before adding, so a record copied from an existing one is
                // stored beside it rather than over it.
                info.Id = Guid.NewGuid();
                TableUUTSensor.AddSensor(info);
            }
            else
            {
                // Updates the record under the Id it already carries.
                TableUUTSensor.UpdateSensor(info);
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel under the 55-pixel title bar is 425 high and scrolls, so about seven rows show
        /// at once. The Cancel/OK toolbar sits to its right at x 540.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.panel = new ucPanel();
            this.SuspendLayout();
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
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.CancelOk;
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // SensorsInfoFormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsInfoFormBase";
            this.Text = "ATC_Setup_SensorsInfoForm";
            this.ResumeLayout(false);
        }
    }
}
