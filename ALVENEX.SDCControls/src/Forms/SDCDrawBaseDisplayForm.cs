using System;
using System.ComponentModel;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// General Draw Display Form
    /// </summary>
    public class SDCDrawBaseDisplayForm : SDCBaseForm
    {
        #region protected Members
        /// <summary>
        /// SDCDrawBase object to be displayed and edited in this form
        /// </summary>
        protected SDCDrawBase mainDrawData = null;
        #endregion

        #region Constructors
        /// <summary>
        /// protected Constructor
        /// </summary>
        protected SDCDrawBaseDisplayForm()
        {
            // The public constructor chains here, so the toolbar exists before it hides the help
            // button.
            this.InitializeComponent();
        }

        /// <summary>
        /// constructor with SDCDrawBase as parameter
        /// </summary>
        /// <param name="mainDDItem">SDCDrawBase object to be displayed and edited in this form</param>
        public SDCDrawBaseDisplayForm(SDCDrawBase mainDDItem)
            : this()
        {
            this.mainDrawData = mainDDItem;
            // Help starts hidden. InitialHelpButton shows it only when the item has help text.
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;
        }
        #endregion

        #region Management of UI Controls events

        protected SDCToolBar sdcToolBar;

        /// <summary>
        /// Show Label & unit Label
        /// </summary>
        protected ucLabel sdcDisplayBox;

        /// <summary>
        /// Submenu item's title bar
        /// </summary>
        protected ucTitleBar ddItemTitleBar;

        /// <summary>
        /// Layout for a 640 × 480 client. The toolbar is docked right, 100 wide, at x 540, leaving
        /// 540 for the content. The title bar takes the top 55 pixels, and the display box starts
        /// at y 60.
        /// </summary>
        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCToolBar();

            this.ddItemTitleBar = new ucTitleBar();
            this.sdcDisplayBox = new ucLabel();

            this.SuspendLayout();

            // 
            // sdcToolBar
            // 
            this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";            
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Back;
            // 
            // ddItemTitleBar
            // 
            this.ddItemTitleBar.Image = null;
            this.ddItemTitleBar.LocalizableTitleKeyword = "";
            this.ddItemTitleBar.Location = new System.Drawing.Point(0, 0);
            this.ddItemTitleBar.Name = "ddItemTitleBar";
            this.ddItemTitleBar.Size = new System.Drawing.Size(540, 55);
            this.ddItemTitleBar.TabIndex = 1;
            this.ddItemTitleBar.Title = "";

            //
            //  sdcDisplayBox
            //
            this.sdcDisplayBox.Location = new System.Drawing.Point(0, 60);
            this.sdcDisplayBox.Name = "sdcDisplayBox";            
            this.sdcDisplayBox.Size = new System.Drawing.Size(540, 350);
            this.sdcDisplayBox.TabIndex = 2;
            this.sdcDisplayBox.TextImageRelationStyle = TextImageRelationStyle.TextBeforeImage;

            // 
            // SDCDrawBaseDisplayForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.sdcDisplayBox);
            this.Controls.Add(this.ddItemTitleBar);
            this.Controls.Add(this.sdcToolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SDCBaseDisplayForm";          

            this.ResumeLayout(false);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Initial Form
        /// </summary>
        public virtual bool InitialForm()
        {
            bool isSuccess = false;
            // Without draw data, no controls are touched and false is returned. Callers then skip
            // ShowDialog.
            if (this.mainDrawData != null)
            {
                this.ddItemTitleBar.Title = this.mainDrawData.GetLabel();
                // mainDrawData is known to be non-null here. InitialHelpButton and any override
                // rely on that.
                this.InitialToolBar();
                this.sdcDisplayBox.Text = this.mainDrawData.GetDisplayValue();
                isSuccess = true;
            }

            return isSuccess;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Initial the button list, if ToolBar contains buttons to show DualList.
        /// </summary>
        protected virtual void InitialToolBar()
        {
            this.InitialHelpButton();            
        }

        /// <summary>
        /// Initial Help button
        /// </summary>
        protected virtual void InitialHelpButton()
        {
            // Each call attaches another Tapped handler, so InitialForm should run once per form.
            // Otherwise one tap opens help once for each attachment.
            if (!string.IsNullOrEmpty(this.mainDrawData.GetHelp()))
            {
                this.sdcToolBar.ButtonHelp.Enabled = true;
                this.sdcToolBar.ButtonHelp.Visible = true;
                this.sdcToolBar.ButtonHelp.Tapped += this.ButtonHelp_Tapped;
            }
        }

        /// <summary>
        /// Help button event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        protected virtual void ButtonHelp_Tapped(object sender, EventArgs e)
        {
            if (this.mainDrawData != null)
            {
                // The help form is disposed as soon as its modal dialog closes.
                using (SDCHelpForm sdcHelpForm = new SDCHelpForm(this.mainDrawData.GetHelp(), this.mainDrawData.GetLabel()))
                {
                    sdcHelpForm.ShowDialog();
                }
            }
        }
        #endregion       

        /// <summary>
        /// Dispose unmanaged resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>         
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposing)
            {                
                // The reference is cleared only on explicit disposal, not from a finalizer.
                this.mainDrawData = null;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Draw display form that refreshes itself on SDC update notifications
    /// </summary>
    public class SDCDrawBaseUpdateDisplayForm : SDCDrawBaseDisplayForm
    {
        /// <summary>
        /// Delegate used to run an update on the UI thread
        /// </summary>
        public delegate void MethodInvoker();

        #region Constructors
        /// <summary>
        /// protected constructor
        /// </summary>
        protected SDCDrawBaseUpdateDisplayForm()
        {
        }

        /// <summary>
        /// constructor with SDCDrawBase as parameter
        /// </summary>
        /// <param name="mainDDItem">SDCDrawBase object to be displayed in this form</param>
        public SDCDrawBaseUpdateDisplayForm(SDCDrawBase mainDDItem)
            : base(mainDDItem)
        {
            if (this.mainDrawData != null)
            {
                // Only variables are added to the monitored list; other draw items get no value
                // updates.
                if (this.mainDrawData.IsVariable())
                {
                    this.activeVariableList.Add(this.mainDrawData.GetItem());
                }
            }
        }
        #endregion

        /// <summary>
        /// Form closing handler
        /// </summary>
        /// <param name="e">Cancel Event Args</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        /// <summary>
        /// Helper method for SDC update event, runs the update on the UI thread
        /// </summary>
        /// <param name="updateType">SDCModule.UpdateType</param>
        /// <param name="symbolID">Value changed variable symbol id</param>
        /// <returns>always false</returns>
        protected bool SDCUpdateHelper(SDCModule.UpdateType updateType, int symbolID)
        {
            // From a worker thread, BeginInvoke queues the update and returns without waiting. On
            // the UI thread with a handle, Invoke runs it at once; without a handle it is skipped.
            // The result of Update is never passed on.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Update(updateType, symbolID);
                }));
            }
            else if (this.IsHandleCreated)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.Update(updateType, symbolID);
                }));
            }
            return false;
        }

        /// <summary>
        /// Update method
        /// </summary>
        /// <param name="updateType">SDCModule.UpdateType</param>
        /// <param name="symbolID">Value changed variable symbol id</param>
        /// <returns>returns true if update succeeds</returns>
        protected virtual bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            // The default ignores every update; subclasses override it to refresh their controls.
            return false;
        }

        /// <summary>
        /// Realease unnecessary resources;
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>         
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            base.Dispose(disposing);
        }
    }
}
