/*
 * Lets the user pick one key from a uint-to-string dictionary. The constructor copies the entries
 * into a list and builds a radio-style grid. The Load handler then fills that grid with the entry
 * texts, binds each cell to its key/value pair and preselects the entry found through SelectValue.
 * A tap on a bound cell goes back through SelectValue, so the stored key and the index move
 * together. The form then gets an OK result, and the caller reads SelectValue afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.HART
{
    /// <summary>
    /// Picker that lays dictionary entries out in a 3-column grid. Tapping an entry sets
    /// SelectValue and closes the form with OK.
    /// </summary>
    public class EnumEditForm : ucForm
    {
        private IContainer components = null;

        private string title = string.Empty;
        /// <summary>
        /// Position in list of the preselected entry. It is handed to the grid at Load as the only
        /// selected index.
        /// </summary>
        private int selectIndex = -1;

        private List<KeyValuePair<uint, string>> list = new List<KeyValuePair<uint, string>>();

        private ucGridView grid = null;

        private ALVENEX.UI.Components.ucToolBar toolBar;

        private ALVENEX.UI.Components.ucTitleBar titleBar;

        /// <summary>
        /// Reads as 0 until SelectValue finds a matching key, whether set by code or by a tap.
        /// </summary>
        private uint selectValue;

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
            this.SuspendLayout();
            // toolBar
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // titleBar
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "";
            // EnumEditForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EnumEditForm";
            this.Text = "EnumEditForm";
            this.Load += new System.EventHandler(this.EnumEditForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Keeps its own copy and pushes the text to the title bar, which exists once
        /// InitializeComponent has run.
        /// </summary>
        public string Title
        {
            set
            {
                title = value;
                titleBar.Title = value;
            }
            get { return title; }
        }

        public uint SelectValue
        {
            set
            {
                if (value < 0) value = 0;
                // A value matching no key leaves selectValue and selectIndex unchanged. Set it
                // after construction and before Load to preselect an entry.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Key == value)
                    {
                        selectValue = value;
                        selectIndex = i;
                        break;
                    }
                }
            }
            get { return selectValue; }
        }

        public EnumEditForm(Dictionary<uint, string> tables)
        {
            InitializeComponent();
            SuspendLayout();

            // The list follows the dictionary's enumeration order, and selectIndex indexes this
            // list.
            foreach (KeyValuePair<uint, string> item in tables)
            {
                list.Add(item);
            }
            // The grid starts at x 5 and is 530 wide, so it ends at 535, just left of the toolbar
            // at 540. At y 61 it sits below the 55-px title bar.
            grid = new ucGridView();
            grid.Size = new System.Drawing.Size(530, 419);
            grid.Location = new System.Drawing.Point(5, 61);
            grid.ItemHeight = 50;
            grid.Columns = 3;
            grid.MarginLeft = 4;
            grid.MarginTop = 4;
            grid.ItemHSpace = 5;
            grid.ItemWidth = 170;
            grid.TransParent = true;
            grid.Style = GVStyle.Radio;
            grid.Parent = this;
            grid.OnSingleSelectedChanged += grid_OnSingleSelectedChanged;
            // Opens scrolled to the top, whatever entry is preselected.
            grid.VScroller.Pos = 0;




            ResumeLayout();
        }

        private void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            // The cell is marked selected before the binding is checked, so an unbound cell still
            // shows as selected.
            selItem.Selected = true;
            // An item without a key/value binding plays the error sound and keeps the form open.
            if (selItem.BindingContext is KeyValuePair<uint, string>)
            {
                KeyValuePair<uint, string> item = (KeyValuePair<uint, string>)selItem.BindingContext;
                // Going through the setter, not the field, also updates selectIndex from the list.
                SelectValue = item.Key;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                ALVENEX.Core.Sound.Error();
            }
        }

        /// <summary>
        /// Wired to Load in InitializeComponent. Both lists come from list in the same order, so
        /// cell i shows entry i's text and binds entry i.
        /// </summary>
        private void EnumEditForm_Load(object sender, EventArgs e)
        {
            // The grid is filled at Load, not in the constructor, so a SelectValue set before
            // showing is used. selectIndex is -1 when none matched.
            grid.Initialize(new List<string>(list.ConvertAll<string>(item => item.Value)),
                list.ConvertAll<object>(item => item), new int[] { selectIndex });
        }
    }
}
