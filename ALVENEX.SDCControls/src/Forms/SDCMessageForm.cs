/*
 * Builds a borderless 640x480 form with a title bar across the top, a large bold label below it
 * for the message text, and a toolbar docked on the right that offers only Back. The constructor
 * runs InitializeComponent once, and callers then fill in the text through MessageBox and
 * MessageTitle. DisableStatusButton shows or hides the toolbar's device and communication status
 * buttons.
 */
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System.Windows.Forms;
using ALVENEX.Resources;

using R = System.Drawing;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Plain message form with a title and a message label. The help button is hidden, and the form
    /// is reused as a warning popup by SDCMethodDialog.
    /// </summary>
    public class SDCMessageForm : SDCBaseForm
    {
        #region SDC Instance Members
        /// <summary>
        /// The setter only swaps this reference, so a new label assigned later is not added to
        /// Controls and the first label stays on the form.
        /// </summary>
        private ucLabel m_messageBox;
        private ucTitleBar m_messageTitle;
        /// <summary>
        /// Created in InitializeComponent, and DisableStatusButton reads its buttons directly.
        /// </summary>
        protected SDCToolBar sdcToolBar;

        public ucLabel MessageBox
        {
            get
            {
                return this.m_messageBox;
            }
            set
            {
                this.m_messageBox = value;
            }
        }
        public ucTitleBar MessageTitle
        {
            get
            {
                return this.m_messageTitle;
            }
            set
            {
                this.m_messageTitle = value;
            }
        }

        /// <summary>
        /// Starts false, so setting false first does nothing and the status buttons keep the
        /// visibility the toolbar gave them.
        /// </summary>
        private bool disableStatusButton = false;
        /// <summary>
        /// The toolbar is changed only when the value actually changes, and hiding the status
        /// buttons is undone by setting false again.
        /// </summary>
        public bool DisableStatusButton
        {
            get { return disableStatusButton; }
            set
            {
                if (value != disableStatusButton)
                {
                    disableStatusButton = value;
                    if (disableStatusButton)
                    {
                        sdcToolBar.ButtonDeviceStatus.Visible = false;
                        sdcToolBar.ButtonCommStatus.Visible = false;
                    }
                    else
                    {
                        sdcToolBar.ButtonDeviceStatus.Visible = true;
                        sdcToolBar.ButtonCommStatus.Visible = true;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// The properties are assigned here, not the backing fields, so the public MessageBox and
        /// MessageTitle return these same controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCToolBar();
            this.MessageTitle = new ucTitleBar();
            this.MessageBox = new ucLabel();
            this.SuspendLayout();
            // 
            // sdcToolBar
            // 
            this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = TitleButtons.Back;
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;

            // 
            // MessageTitle
            // 
            this.MessageTitle.Image = null;
            this.MessageTitle.LocalizableTitleKeyword = "";
            this.MessageTitle.Location = new System.Drawing.Point(0, 0);
            this.MessageTitle.Name = "MessageTitle";
            this.MessageTitle.Size = new System.Drawing.Size(540, 55);
            this.MessageTitle.TabIndex = 1;
            this.MessageTitle.Title = "";
            // 
            // MessageBox
            // 
            this.MessageBox.Location = new System.Drawing.Point(0, 60);
            this.MessageBox.Name = "MessageBox";
            this.MessageBox.Size = new System.Drawing.Size(540, 350);
            this.MessageBox.TabIndex = 2;
            this.MessageBox.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.MessageBox.Font = new R.Font("Lucida Sans Unicode", 16, R.FontStyle.Bold); ;
            // 
            // SDCMessageForm
            // 
            this.AutoScaleMode =AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.MessageBox);
            this.Controls.Add(this.MessageTitle);
            this.Controls.Add(this.sdcToolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SDCMessageForm";
            this.ResumeLayout(false);
        }
        #region Public Methods 
        public SDCMessageForm()
        {
            InitializeComponent();

        }
        #endregion

        #region Protected Mehtods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

            }
            // The disposing branch frees nothing of its own, so all cleanup is left to the base
            // class.
            base.Dispose(disposing);
        }
        #endregion


    }
}
