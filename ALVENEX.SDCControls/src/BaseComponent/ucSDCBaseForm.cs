/*
 * Hosts the channels view taken from ucGeneralChannelsViewLite.Entity on a borderless 640 by 480
 * form. The view is attached while the form is active and detached on deactivation and on
 * disposal. A caller-supplied GetChannelTextEventHandler is kept in a field and subscribed to the
 * external, internal and loop-current views inside it, and that stored delegate is the one
 * unregistration removes.
 */
using System;
using ALVENEX.Windows.Forms;


namespace ALVENEX.SDCControls.BaseComponent
{
    public class ucSDCBaseForm : ALVENEX.Windows.Forms.ucForm
    {
        protected override void Dispose(bool disposing)
        {
            // Detached before base.Dispose, which disposes the form's child controls, so the view
            // taken from Entity is not disposed along with this form.
            base.Controls.Remove(this.channelsView);

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.SuspendLayout();
            // 
            // ucSDCBaseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Text = "SDCBaseFormWithGeneralChannels";
            this.AutoScroll = true;
            this.ResumeLayout(false);

        }

        #endregion
	
        private ucGeneralChannelsViewLite channelsView = null;
        private GetChannelTextEventHandler getChannelTextEventHandler = null;

        public ucSDCBaseForm()
        {
            InitializeComponent();
            // Taken from Entity rather than constructed here; y = 410 places it 70 pixels above
            // the bottom of the 480-pixel client area.
            channelsView = ucGeneralChannelsViewLite.Entity;
            //If the form height changed, please update the height parameter.
            channelsView.Location = new System.Drawing.Point(0, 410);
        }

        protected override void OnActivated(EventArgs e)
        {
            // Added before base.OnActivated, so the view is already in place when derived
            // activation code runs; deactivation removes it again.
            base.Controls.Add(channelsView);
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.Controls.Remove(channelsView);
            base.OnDeactivate(e);
        }


        /// <summary>
        /// A null argument is ignored and keeps any earlier handler. Removing before adding means
        /// repeated calls with the same delegate leave one subscription per view.
        /// </summary>
        public void RegisterGetChannelTextEventHandler(GetChannelTextEventHandler getChannelTextEvent)
        {
            if (getChannelTextEvent != null)
            {
                getChannelTextEventHandler = getChannelTextEvent;

                //For External channels
                channelsView.ExtChannelView.GetChannelTextEvent -= getChannelTextEventHandler;
                channelsView.ExtChannelView.GetChannelTextEvent += getChannelTextEventHandler;

                //For Internal channels
                channelsView.IntChannelView.GetChannelTextEvent -= getChannelTextEventHandler;
                channelsView.IntChannelView.GetChannelTextEvent += getChannelTextEventHandler;

                //For Current loop
                channelsView.LoopCurrentChannelView.GetChannelTextEvent -=getChannelTextEventHandler;
                channelsView.LoopCurrentChannelView.GetChannelTextEvent +=getChannelTextEventHandler;

                
            }
        }

        /// <summary>
        /// Unregister the event handle for channel indicator
        /// </summary>
        public void UnregisterGetChannelTextEventHandler()
        {
                // Removes the delegate stored by the last successful register call; the field
                // itself stays set.
                channelsView.ExtChannelView.GetChannelTextEvent -= getChannelTextEventHandler;
                channelsView.IntChannelView.GetChannelTextEvent -= getChannelTextEventHandler;
                channelsView.LoopCurrentChannelView.GetChannelTextEvent -=getChannelTextEventHandler;
        }
    }//End of class ucSDCBaseForm
}
