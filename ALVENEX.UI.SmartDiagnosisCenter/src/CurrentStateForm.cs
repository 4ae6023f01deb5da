/*
 * Runs diagnostic checks found by reflection and lists their results as rows in a scrolling panel.
 * When the form loads, a background thread builds one StatesOfSystem for the present controller
 * type. It then calls every public static method of DiagnosisFunctions that takes that object and
 * returns ComplexType. Each result goes through UIHelper.UIThreadSafe to AddItem, which appends a
 * row and wires a tap to a detail dialog. The volatile closing flag, set as the form begins to
 * close, stops the loop before the next check.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SelreFen.OS;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.SmartDiagnosisCenter.DiagnosisFuncs;
using ALVENEX.UI.SmartDiagnosisCenter.NewTypes;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
    /// <summary>
    /// The present state of the boards: runs every check of DiagnosisFunctions that fits this
    /// controller type (ControllerTypeAttribute) on a worker thread and lists each result as it
    /// comes, pass or fail with its reading. A tap on a row shows the whole result.
    /// </summary>
    public class CurrentStateForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        private Thread worker;
        /// <summary>
        /// Written by the UI thread in OnClosing and read by the worker thread. Being volatile, the
        /// worker sees the change on its next pass through the loop.
        /// </summary>
        private volatile bool closing = false;
        private int itemTop = 0;

        public CurrentStateForm()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnl = new ucPanel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Title = StringsManager.GetString("ATC_SmartDiagnosisCenter");
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.pnl.AutoScroll = true;
            this.pnl.Location = new Point(0, 55);
            this.pnl.Size = new Size(540, 425);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CurrentStateForm";
            this.ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A background thread, so a check that is still running does not keep the process
            // alive at exit.
            worker = new Thread(RunChecks) { IsBackground = true };
            worker.Start();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            closing = true;
            base.OnClosing(e);
        }

        private void RunChecks()
        {
            ControllerType type = Controller.Entity.ControllerType;
            // The board-state object is chosen once per run: low-temperature dry blocks get the LT
            // variant and all other types get the HT one.
            StatesOfControllerBoard board = type == ControllerType.LowTemperatureDryBlock ? (StatesOfControllerBoard)new StatesOfControllerBoardLT() : new StatesOfControllerBoardHT();
            StatesOfSystem states = new StatesOfSystem(board, new StatesOfElectricBoard());
            // Rows appear in the order reflection returns the methods, which is not guaranteed to
            // be declaration order.
            foreach (MethodInfo check in typeof(DiagnosisFunctions).GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (closing)
                    return;
                // Only methods of the shape ComplexType Method(StatesOfSystem) are run; any other
                // public static method is skipped.
                if (check.ReturnType != typeof(ComplexType) || check.GetParameters().Length != 1 || check.GetParameters()[0].ParameterType != typeof(StatesOfSystem))
                    continue;
                ControllerTypeAttribute[] types = (ControllerTypeAttribute[])check.GetCustomAttributes(typeof(ControllerTypeAttribute), false);
                // A method with no ControllerTypeAttribute runs on every controller type. A method
                // with attributes runs only when one of them names the present type.
                if (types.Length > 0 && Array.FindIndex(types, t => t.MType == type) < 0)
                    continue;
                ComplexType result;
                try
                {
                    result = (ComplexType)check.Invoke(null, new object[] { states });
                }
                catch (Exception ex)
                {
                    // Invoke wraps a thrown exception in TargetInvocationException, so the inner
                    // message is the check's own. A failing check still gets a row instead of
                    // ending the thread.
                    result = new ComplexType(null, (ex.InnerException ?? ex).Message, 0, DateTime.UtcNow);
                }
                // Drops the seven-character prefix StateOf, so a method StateOfHeater would be
                // listed as Heater.
                string name = check.Name.StartsWith("StateOf") ? check.Name.Substring(7) : check.Name;
                // The row is built through UIHelper.UIThreadSafe with this form rather than
                // directly on the worker thread, since it adds controls.
                UIHelper.UIThreadSafe(this, () => AddItem(name, result));
            }
        }

        private void AddItem(string name, ComplexType result)
        {
            ucListItem item = new ucListItem();
            item.HeadText = name;
            // Any MResult other than 1 shows Fail. A reading, when present, follows after two
            // spaces, as in "OK  35.2".
            item.TailText = (result.MResult == 1 ? "OK" : "Fail") + (result.MValue != null ? "  " + result.MValue : string.Empty);
            item.Location = new Point(0, this.itemTop);
            item.Size = new Size(536, 55);
            item.Tapped += delegate
            {
                // The detail text has three lines: the row's tail text, then MInfo, then
                // MDateText.
                using (ShowContentForm form = new ShowContentForm(name, string.Format("{0}\r\n{1}\r\n{2}", item.TailText, result.MInfo, result.MDateText)))
                    form.ShowDialog();
            };
            this.pnl.Controls.Add(item);
            this.itemTop += item.Height;
        }
    }
}
