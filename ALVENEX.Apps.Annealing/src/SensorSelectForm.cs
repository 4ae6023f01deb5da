/*
 * Lists the saved annealing setups found in AnnealingConfig.DirPath and lets the user open, add or
 * delete them. InitLbx reads the directory into Sensors, with factory setups first, and gives the
 * list box its callbacks. GetData pages names out of Sensors, DrawItem paints a name, GetTailImage
 * picks each row's icon, and OnItemClicked either toggles a selection or opens a setup.
 * btnDelete_Tapped starts delete mode, in which SelectedSensors collects names. The bottom toolbar
 * button then deletes them and the top one cancels, and both return to normal mode. Opening or
 * adding goes through ConfigForm and, after OK, AnnealingForm, and then the list is reloaded.
 */
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Base.Main.ElectricChannels;
using ALVENEX.Windows.Forms;
namespace ALVENEX.Apps.Annealing
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using ALVENEX.Core.Module;
    using ALVENEX.Module.Electric;
    using ALVENEX.Module.Electric.Enums;
    using ALVENEX.UI.Base.Main.ElectricChannels;
    using ALVENEX.Windows.Forms;

    public class SensorSelectForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Names shown in the list, without extension. Row i shows Sensors[i], and InitLbx rebuilds
        /// it from the directory.
        /// </summary>
        private List<string> Sensors = new List<string>();
        /// <summary>
        /// Names picked for deletion. It is filled only in delete mode and cleared each time delete
        /// mode ends, by delete or by cancel.
        /// </summary>
        private List<string> SelectedSensors = new List<string>();
        /// <summary>
        /// Switches both the tail icon of each row and the meaning of a tap on a row.
        /// </summary>
        private bool isDeleteModel = false;
        private System.ComponentModel.IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListBox lbx_Sensor;
        private ALVENEX.Windows.Forms.ucToolButton btnAdd;
        private ALVENEX.Windows.Forms.ucToolButton btnDelete;

        public SensorSelectForm()
        {
            // Must run first, because the lines below use titleBar, toolBar and lbx_Sensor, which
            // it creates.
            InitializeComponent();

            this.titleBar.Title = StringsManager.GetString("Applications_Annealing");
            // None keeps the form open so that TopButton_Tapped decides, after confirming, whether
            // to close.
            this.toolBar.TopButton.DialogResult = DialogResult.None;

            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.InitLbx();
        }

        private void InitLbx()
        {
            // If the directory is missing, Sensors keeps its previous contents and the list is
            // still wired.
            if (Directory.Exists(AnnealingConfig.DirPath))
            {
                DirectoryInfo dir = new DirectoryInfo(AnnealingConfig.DirPath);
                // Takes every file in the directory, whatever its extension.
                var fileArray = dir.GetFiles();
                // Newest first. The split below keeps this order, so factory setups come first and
                // each group stays newest first.
                var lists = fileArray.OrderByDescending(x => x.CreationTime);
                var sourceList = lists.ToList();
                List<FileInfo> defaulList = new List<FileInfo>();
                List<FileInfo> userList = new List<FileInfo>();
                foreach (var item in sourceList)
                {
                    // Names are shown without extension, so two files differing only by extension
                    // give the same entry.
                    string itemName = Path.GetFileNameWithoutExtension(item.Name);
                    if (AnnealingConfig.IsDefaultConfig(itemName))
                    {
                        defaulList.Add(item);
                    }
                    else
                    {
                        userList.Add(item);
                    }
                }
                this.Sensors.Clear();
                this.Sensors.AddRange(defaulList.ConvertAll(x => Path.GetFileNameWithoutExtension(x.Name)));
                this.Sensors.AddRange(userList.ConvertAll(x => Path.GetFileNameWithoutExtension(x.Name)));
            }
            // These override the height and style set in InitializeComponent.
            this.lbx_Sensor.ItemHeight = 60;
            // Tells the list box how many rows exist, so GetData is only asked for pages inside
            // Sensors.
            this.lbx_Sensor.TotalItemCount = this.Sensors.Count;
            this.lbx_Sensor.ItemStyle = ListItemStyle.None;

            // Callbacks are assigned, not added, so repeated calls do not stack them.
            this.lbx_Sensor.GetData = GetData;
            this.lbx_Sensor.DrawItem = DrawItem;
            this.lbx_Sensor.GetTailImage = GetTailImage;
            this.lbx_Sensor.OnItemClicked = OnItemClicked;

            // Redraws through the callbacks above, so the new names and icons appear.
            this.lbx_Sensor.Update();
        }

        private List<object> GetData(int index, int count)
        {
            List<object> datas = null;
            int max = this.Sensors.Count;
            // Clamps the page to the items left. With 12 items, index 10 and count 5, 2 names come
            // back. index must not exceed Sensors.Count.
            int last = ((index + count) > max) ? (max - index) : count;
            // The names are copied out as objects, and each one becomes the BindingContext that
            // DrawItem, GetTailImage and OnItemClicked read back as a string.
            datas = this.Sensors.GetRange(index, last).ConvertAll(info => info as object);
            return datas;
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // BindingContext holds one name taken from Sensors by GetData.
            string info = lbItem.BindingContext as string;
            Font textFont = lbItem.TextFont;
            Brush textBrush = lbItem.TextBrush;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            // The name is drawn in the left half of the row.
            g.DrawString(info, textFont, textBrush, new RectangleF(lbItem.Rect.Left, lbItem.Rect.Top, lbItem.Rect.Width / 2, lbItem.Rect.Height), sf);
        }

        private Image GetTailImage(LBItem lbItem)
        {
            if (this.isDeleteModel && (lbItem.BindingContext != null))
            {
                string name = lbItem.BindingContext as string;
                // Factory setups show no check mark in delete mode.
                if (AnnealingConfig.IsDefaultConfig(name))
                {
                    return null;
                }
                else if (this.SelectedSensors.Contains(name))
                {
                    return ImagesManager.List_Checked;
                }
                else
                {
                    return ImagesManager.List_UnChecked;
                }
            }
            else
            {
                // Outside delete mode, every row shows the arrow, because a tap opens that setup.
                return ImagesManager.DetailArrow;
            }
        }

        private void OnItemClicked(LBItem lbItem)
        {
            if ((lbItem != null) && (lbItem.BindingContext != null))
            {
                if (this.isDeleteModel)
                {
                    string deleteName = lbItem.BindingContext as string;
                    // A tap toggles the name, so it is never in SelectedSensors twice.
                    if (this.SelectedSensors.Contains(deleteName))
                    {
                        this.SelectedSensors.Remove(deleteName);
                    }
                    else
                    {
                        this.SelectedSensors.Add(deleteName);
                    }
                    this.lbx_Sensor.Update();
                }
                else
                {
                    string name = lbItem.BindingContext as string;
                    // Opens the tapped setup with isNew false, so ConfigForm works on the existing
                    // name.
                    this.StartConfigAndTest(name, false);
                }
            }
        }

        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            // The empty name is allowed here only because isNew is true, which skips the early
            // return in StartConfigAndTest.
            this.StartConfigAndTest(string.Empty, true);
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            this.isDeleteModel = true;
            // Hiding both side buttons leaves only the toolbar buttons to finish or cancel delete
            // mode.
            this.btnAdd.Visible = false;
            this.btnDelete.Visible = false;
            // The toolbar layout changes, and the bottom button now deletes while the top button
            // cancels.
            this.toolBar.TitleButtons = TitleButtons.LeftBackRightCustom;//选择和删除

            // With both results None, neither toolbar button closes the form while in delete mode.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.DialogResult = DialogResult.None;//由模式删除来触发

            this.lbx_Sensor.Update();
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // With nothing selected, no file is deleted and the list is only reloaded.
            foreach (var name in this.SelectedSensors)
            {
                // Delete is given the name shown in the list, without extension.
                AnnealingConfig.Delete(name);
            }
            // Cleared after the loop, so the next delete mode starts with nothing selected.
            this.SelectedSensors.Clear();
            this.isDeleteModel = false;
            this.btnAdd.Visible = true;
            this.btnDelete.Visible = true;
            // Restores the toolbar layout that InitializeComponent sets.
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            this.toolBar.TopButton.DialogResult = DialogResult.None;//由模式删除来触发
            // Reloads from the directory, so the deleted names drop out, and redraws the rows with
            // arrows again.
            this.InitLbx();
        }
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            // In delete mode this cancels: the selection is dropped and no file is deleted.
            if (this.isDeleteModel)
            {
                this.SelectedSensors.Clear();
                this.isDeleteModel = false;
                this.btnAdd.Visible = true;
                this.btnDelete.Visible = true;
                this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;

                this.toolBar.TopButton.DialogResult = DialogResult.None;//由模式删除来触发
                this.lbx_Sensor.Update();
            }
            else
            {
                if (System.Windows.Forms.DialogResult.Yes == IMessageBox.Show(StringsManager.GetString("Applications_Annealing_Exit"), StringsManager.GetString("Applications_Annealing"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // On a modal form this closes it with OK. After No, the form stays open
                    // because the button's own result is None.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        private void StartConfigAndTest(string sensorname, bool isNew)
        {
            // An existing setup needs a name. A new one may start with an empty name.
            if (!isNew && string.IsNullOrEmpty(sensorname))
            {
                return;
            }
            // dr stays None and config stays null unless ConfigForm returns OK.
            DialogResult dr = DialogResult.None;
            AnnealingConfig config = null;
            using (var configForm = new ConfigForm(sensorname, isNew))
            {
                if (configForm.ShowDialog() == DialogResult.OK)
                {
                    dr = DialogResult.OK;
                    // Config is read inside the using block, before configForm is disposed.
                    config = configForm.Config;
                }
            }

            // The annealing run opens only after the config form closed with OK, and with the
            // config it produced.
            if (dr == DialogResult.OK)
            {
                using (var message = new AnnealingForm(config))
                {
                    message.ShowDialog();
                }
            }

            // Reloads even after a cancel, so the list matches the directory on return.
            this.InitLbx();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless InitializeComponent sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. The title text and the list row height set here are replaced in
        /// the constructor and in InitLbx.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.lbx_Sensor = new ALVENEX.Windows.Forms.ucListBox();
            this.btnAdd = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnDelete = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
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
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TabIndex = 1;
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // lbx_Sensor
            // 
            this.lbx_Sensor.FirstBorder = false;
            this.lbx_Sensor.ItemHeight = 55;
            this.lbx_Sensor.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lbx_Sensor.Location = new System.Drawing.Point(1, 60);
            this.lbx_Sensor.Name = "lbx_Sensor";
            this.lbx_Sensor.ScrollerPos = 0;
            this.lbx_Sensor.Size = new System.Drawing.Size(535, 415);
            this.lbx_Sensor.TabIndex = 2;
            this.lbx_Sensor.TotalItemCount = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(4, 80);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Image = ImagesManager.File_Add;
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Size = new System.Drawing.Size(90, 80);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.TransParent = false;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(4, 160);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Image = Resources.ImagesManager.File_DeleteMgr;
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Size = new System.Drawing.Size(90, 80);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // SensorSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lbx_Sensor);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorSelectForm";
            this.Text = "SensorSelectForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
