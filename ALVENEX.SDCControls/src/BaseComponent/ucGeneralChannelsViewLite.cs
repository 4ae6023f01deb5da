using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.SDCControls.BaseComponent
{
    /// <summary>
    /// A view component for show SDC general channels
    /// </summary>
    public class ucGeneralChannelsViewLite : ucUserControl
    {
        /// <summary>
        /// Field initializers run before the constructor body, so all three channel views exist
        /// when the constructor adds them to Controls.
        /// </summary>
        private ucBaseChannelLite extChannelView = new ucBaseChannelLite(ExternalReferenceChannel.Entity);
        /// <summary>
        /// External Reference channel view
        /// </summary>
        public ucBaseChannelLite ExtChannelView
        {
            get
            {
                return this.extChannelView;
            }
        }

        private ucBaseChannelLite intChannelView = new ucBaseChannelLite(ALVENEX.Module.Controller.Controller.Entity);
        /// <summary>
        /// Internal Reference channel view
        /// </summary>
        public ucBaseChannelLite IntChannelView
        {
            get
            {
                return this.intChannelView;
            }
        }

        /// <summary>
        /// HARTChannel is read once, when the single instance is created. It must be assigned
        /// before the first Entity access, or this view gets null. Later assignments never reach
        /// the view.
        /// </summary>
        private ucBaseChannelLite loopCurrentChannelView = new ucBaseChannelLite(HARTChannel);
        /// <summary>
        /// Channel to get Current from HART Loop
        /// </summary>
        public static BaseChannel HARTChannel = null;

        /// <summary>
        /// Channel show Loop Current & Loop Measure
        /// </summary>
        public ucBaseChannelLite LoopCurrentChannelView
        {
            get
            {
                return this.loopCurrentChannelView;
            }
        }

        private System.ComponentModel.IContainer components = null;

        private static object syncObject = new object();
        private static ucGeneralChannelsViewLite entity = null;
        /// <summary>
        /// Singleton instance of ucGeneralChannelsViewLite
        /// </summary>
        public static ucGeneralChannelsViewLite Entity
        {
            get
            {
                // Double-checked lock. Only one instance is created even if Entity is first read
                // from two threads at once.
                if (entity == null)
                {
                    lock (syncObject)
                    {
                        if (entity == null)
                        {
                            entity = new ucGeneralChannelsViewLite();
                        }
                    }
                }
                return entity;
            }
        }

        /// <summary>
        /// Used to localization this view
        /// </summary>
        protected ucGeneralChannelsViewLite()
        {
            // The layout is set from the current online state before subscribing, so the first
            // change event only has to handle later transitions.
            InitializeComponent();
            this.Border = false;

            this.BackColor = ThemesManager.Theme.BackColor;
            this.Controls.Add(this.loopCurrentChannelView);
            this.Controls.Add(this.extChannelView);
            this.Controls.Add(this.intChannelView);

            //relayout views based on the status of SDCExtReference
            this.ReLayout(ExternalReferenceChannel.Entity.IsOnline);
            this.RegisterEvents();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucGeneralChannelsViewLite
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "ucGeneralChannelsViewLite";
            this.Size = new Size(540, 70);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Register necessary events
        /// </summary>
        public void RegisterEvents()
        {
            // Unsubscribing first means repeated RegisterEvents calls leave a single subscription.
            this.ClearAllEvents();
            ExternalReferenceChannel.Entity.OnlineStatusChanged += this.ExtRefOnlineStatusChanged;
        }

        /// <summary>
        /// Clear all events 
        /// </summary>
        public void ClearAllEvents()
        {
            // Removing a handler that is not attached is a no-op, so this is harmless when nothing
            // was registered.
            ExternalReferenceChannel.Entity.OnlineStatusChanged -= this.ExtRefOnlineStatusChanged;
        }

        #region Layout

        /// <summary>
        /// Both modes fill the 540-wide control. Online uses three 180-wide columns: loop at x 0,
        /// internal at x 180, external at x 360 (3 × 180 = 540). Offline hides the external view
        /// and uses two 270-wide columns (2 × 270 = 540).
        /// </summary>
        protected void ReLayout(bool isExtReferenceOnline)
        {
            this.SuspendLayout();
            if (isExtReferenceOnline)
            {
                this.loopCurrentChannelView.Size = new Size(180, 70);
                this.loopCurrentChannelView.Location = new Point(0, 0);
                this.extChannelView.Size = new Size(180, 70);
                this.extChannelView.Location = new Point(360, 0);
                this.extChannelView.Visible = true;
                this.intChannelView.Size = new Size(180, 70);
                this.intChannelView.Location = new Point(180, 0);
            }
            else
            {
                this.loopCurrentChannelView.Size = new Size(270, 70);
                this.loopCurrentChannelView.Location = new Point(0, 0);
                this.extChannelView.Visible = false;
                this.intChannelView.Size = new Size(270, 70);
                this.intChannelView.Location = new Point(270, 0);
            }
            // The internal and loop views also get the mode, so they can adapt their own content
            // to the new width.
            this.intChannelView.ReLayout(isExtReferenceOnline);
            this.loopCurrentChannelView.ReLayout(isExtReferenceOnline);
            this.ResumeLayout();
            // Refresh repaints at once instead of waiting for the next paint message.
            this.Refresh();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// A handler for External Reference's OnlineStatusChanged Event. 
        /// </summary>
        /// <param name="sender">SDCExtReference</param>
        /// <param name="isOnline">External reference is online or not</param>
        protected void ExtRefOnlineStatusChanged(ExternalReferenceChannel sender, bool isOnline)
        {
            // The status event may be raised off the UI thread, so ReLayout is marshalled through
            // UIHelper.UIThread.
            UIHelper.UIThread(this, () =>
            {
                this.ReLayout(isOnline);
            }, () =>
            {
                //After send notification, need to detach this event handler 
                this.ClearAllEvents();
            });
        }

        #endregion

        /// <summary>
        /// Realease resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>        
        protected override void Dispose(bool disposing)
        {
            // Clearing the static instance lets the next Entity access build a new view instead of
            // returning this disposed one.
            entity = null;
            // The external reference channel is a long-lived singleton. Its event would otherwise
            // keep a reference to this disposed control.
            this.ClearAllEvents();
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
