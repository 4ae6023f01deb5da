/*
 * Shows the variables under a HART device menu in a paged list and lets the user edit the writable
 * ones. The constructor collects the Param objects tagged on the menu's children, and OnLoad reads
 * each one from the online device before sizing the list. The draw handler shows a value only when
 * the param reports it good. A click picks an editor by param type; Write sends the value through
 * a copy of the param and then reads the related params again so their shown values follow.
 * Subclasses can override OnItemClicked and reuse Read and Write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.FieldBus.HARTDD;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.FieldBus.HART.Inst.Forms
{
    /// <summary>
    /// The variables of a device menu with their values, read from the connected device when the form
    /// opens. Tapping a writable variable edits it (a number, a named value or a text) and writes it to
    /// the device; the variables that depend on it are read again.
    /// </summary>
    public class ItemList : ucForm
    {
        /// <summary>
        /// May be null; the form then lists nothing and keeps its default title.
        /// </summary>
        protected readonly HartMenu menu;
        protected readonly ElectricalHartChannel channel;
        /// <summary>
        /// Holds only the child menus whose Tag is a Param, in menu order. This list is pageList's
        /// whole data source.
        /// </summary>
        protected readonly List<Param> items = new List<Param>();
        protected ucTitleBar titleBar;
        protected ucToolBar toolBar;
        protected ucListBox pageList;

        private System.ComponentModel.IContainer components = null;

        public ItemList(HartMenu menu, ElectricalHartChannel channel)
        {
            this.menu = menu;
            this.channel = channel;
            InitializeComponent();
            if (menu != null)
            {
                foreach (HartMenu child in menu.ChildMenuList)
                {
                    Param param = child.Tag as Param;
                    if (param != null) items.Add(param);
                }
            }
        }

        protected HartDDDevice Device
        {
            // Looked up on every access, so it follows the channel's current online device and can
            // be null.
            get { return channel.HART.OnlineHartDDDevice; }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (menu != null)
                titleBar.Title = StringsManager.GetString(string.Format("ATC_HART_{0}", menu.Label));
            // Values are read first and TotalItemCount is set after them, so the list is sized
            // only once the reads are done. A failed read is not reported here.
            foreach (Param param in items)
                Read(param);
            pageList.TotalItemCount = items.Count;
            base.OnLoad(e);
        }

        /// <summary>Reads the variable from the device; false when the device does not answer.</summary>
        protected bool Read(Param param)
        {
            if (param.ReadCommand == null || Device == null) return false;
            try
            {
                // Only HartException is caught. A response counts as success only when IsNoError
                // is true.
                return Device.SendCommand(param.ReadCommand, param.ReadCommand.GetRequestData()).IsNoError;
            }
            catch (HartException)
            {
                return false;
            }
        }

        /// <summary>Writes the value to the device; a refused value shows the device's response code.</summary>
        protected bool Write(Param param, object value)
        {
            // The new value goes into a clone, so the listed param is not given it here. A missing
            // write command, or SetValue returning -1, ends with false before anything is sent.
            Param writeParam = param.Clone();
            if (writeParam.WriteCommand == null || writeParam.SetValue(value) == -1) return false;
            HartError error;
            try
            {
                error = Device.SendCommand(writeParam.WriteCommand, writeParam.WriteCommand.GetRequestData());
            }
            catch (HartException ex)
            {
                // A thrown error is handled the same way as a returned one.
                error = ex.Error;
            }
            if (!HartError.IsNullOrNoError(error))
            {
                // Warning codes show an information icon and still count as written. Error codes
                // show a warning icon and return false without the reads below. Codes of other
                // classes show a warning icon and continue.
                ResponseCode code = Device.GetResponseCode(error, writeParam.WriteCommand);
                IMessageBox.Show(StringsManager.GetString("ATC_HART_Error_" + code.Description), StringsManager.GetString("ATC_HART"), MessageBoxButtons.OK,
                    code.CodeType == ResponseCodeClass.Warning ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                if (code.CodeType == ResponseCodeClass.Error) return false;
            }
            // Dependent and unit-related params are read again so their shown values follow the
            // write; the results of these reads are ignored.
            foreach (Param related in param.RefreshRelatedParams)
                Read(related);
            foreach (Param related in param.UnitRelatedParams)
                Read(related);
            return true;
        }

        /// <summary>Asks for a new value of a writable variable and writes it.</summary>
        protected virtual void OnItemClicked(Param param)
        {
            if (!param.IsCanWrite) return;
            string title = StringsManager.GetString(string.Format("ATC_HART_{0}", param.Label));
            EnumParam enumParam = param as EnumParam;
            if (enumParam != null)
            {
                // Keys and Values come from the same Names, so position i in the radio list pairs
                // names[i] with keys[i]. A null value, or one not among the keys, gives -1, and
                // nothing is preselected.
                List<byte> keys = new List<byte>(enumParam.Names.Keys);
                List<string> names = new List<string>(enumParam.Names.Values);
                int index = enumParam.Value == null ? -1 : keys.IndexOf((byte)enumParam.Value);
                using (RadioListForm form = new RadioListForm(title, names.ToArray(), index))
                {
                    if (form.ShowDialog() == DialogResult.OK && form.SelectedIndex >= 0)
                        Write(param, keys[form.SelectedIndex]);
                }
            }
            else if (param is PropertyParam)
            {
                using (NumericBox box = new NumericBox())
                {
                    box.Title = title;
                    PropertyParam property = (PropertyParam)param;
                    box.Value = property.Value == null ? 0 : Convert.ToDouble(property.Value);
                    // Single and double params get four decimals and are written as double. Other
                    // property params go through Convert.ToUInt32, which rounds to the nearest
                    // even number (2.5 gives 2) and throws OverflowException for a negative entry.
                    box.Decimals = param is SingleParam || param is DoubleParam ? 4 : 0;
                    if (box.ShowDialog() == DialogResult.OK)
                        Write(param, param is SingleParam || param is DoubleParam ? (object)box.Value : (object)Convert.ToUInt32(box.Value));
                }
            }
            else
            {
                using (KeypadBox pad = new KeypadBox())
                {
                    pad.Title = title;
                    AsciiParam text = param as AsciiParam;
                    // ASCII params limit the keypad to their length.
                    if (text != null) pad.MaxLength = text.Length;
                    pad.PadText = param.ToString();
                    if (pad.ShowDialog() == DialogResult.OK)
                        Write(param, pad.PadText);
                }
            }
            // Redraws after every click, including a cancelled one.
            pageList.Update();
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            // Clamps the last page: an index of 20 and a count of 10 over 25 items takes 5.
            int restCount = index + count > items.Count ? items.Count - index : count;
            return items.GetRange(index, restCount).ConvertAll<object>(x => x);
        }

        /// <summary>The label on the left, the value on the right.</summary>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            Param param = lbItem.BindingContext as Param;
            Rectangle r = lbItem.Rect;
            string label = StringsManager.GetString(string.Format("ATC_HART_{0}", param.Label));
            // A value the param does not report as good is shown as "----".
            string value = param.IsGood ? param.ToString() : "----";
            // When the lookup gives null or empty, the raw label is shown with underscores as
            // spaces, so Upper_Range shows as Upper Range. The label takes the left half of the
            // row, and the value takes the right half less 10 pixels.
            g.DrawString(string.IsNullOrEmpty(label) ? param.Label.Replace('_', ' ') : label, lbItem.TextFont, lbItem.TextBrush,
                new Rectangle(r.Left, r.Top, r.Width / 2, r.Height), ucGenericPageList<Param, Param>.MiddleLeftFormat);
            g.DrawString(value, lbItem.TextFont, lbItem.TextBrush,
                new Rectangle(r.Left + r.Width / 2, r.Top, r.Width / 2 - 10, r.Height), ucGenericPageList<Param, Param>.MiddleRightFormat);
        }

        private void PageList_OnItemClicked(LBItem lbItem)
        {
            Param param = lbItem.BindingContext as Param;
            if (param != null) OnItemClicked(param);
        }

        public static void ShowSetupForm(HartMenu menu, ElectricalHartChannel channel)
        {
            // Opens the form as a modal dialog and disposes of it when the dialog closes.
            using (ItemList form = new ItemList(menu, channel))
            {
                form.ShowDialog();
            }
        }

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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pageList = new ucListBox();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Title = "HART";
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new Size(100, 480);
            // 
            // pageList
            // 
            this.pageList.AutoScroll = true;
            this.pageList.Location = new Point(5, 61);
            this.pageList.Size = new Size(530, 419);
            this.pageList.ItemHeight = 50;
            this.pageList.ItemStyle = ListItemStyle.None;
            this.pageList.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
            this.pageList.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            this.pageList.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            // 
            // ItemList
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.pageList);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ItemList";
            this.ResumeLayout(false);
        }
    }
}
