using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI
{
    /// <summary>
    /// The splash shown on its own thread while the program starts. The main window closes it once
    /// it is shown.
    /// </summary>
    public class StartingUpForm : ucForm
    {
        private static StartingUpForm entity = null;
        private static readonly object syncObject = new object();

        public static StartingUpForm Entity
        {
            get
            {
                lock (syncObject)
                {
                    if (entity == null) entity = new StartingUpForm();
                    return entity;
                }
            }
        }

        private ucLabel lblMessage;
        private ucAnimation animation;

        private StartingUpForm()
        {
            this.lblMessage = new ucLabel();
            this.animation = new ucAnimation();
            this.SuspendLayout();
            this.lblMessage.Alignment = Alignment.MiddleCenter;
            this.lblMessage.Location = new Point(0, 150);
            this.lblMessage.Size = new Size(640, 60);
            this.lblMessage.Text = "ALVENEX";
            this.lblMessage.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.animation.Location = new Point(290, 250);
            this.animation.Size = new Size(60, 60);
            this.Controls.Add(this.animation);
            this.Controls.Add(this.lblMessage);
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "StartingUpForm";
            this.Text = "StartingUpForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Closes the splash from any thread. A splash not yet shown closes as soon as it is.
        /// </summary>
        public void CloseStartingUp()
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(this.Close));
            }
            else
            {
                this.Shown += delegate { this.Close(); };
            }
        }
    }
}
