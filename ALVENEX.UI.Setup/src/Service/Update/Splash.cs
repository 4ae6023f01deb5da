/*
 * Keeps one borderless, top-most progress window that is created and shown on the first read of
 * Entity and torn down by CloseBox. Callers write text through ShowMessage, which repaints at
 * once, and switch the busy animation with Animated. After CloseBox the static slot is empty
 * again, so the next read of Entity builds and shows a fresh window.
 */
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Update
{
    /// <summary>
    /// The update's progress screen: one instance, shown on first use of Entity, telling the
    /// install's messages (UpdateHelper.ShowUpdateMessage) until CloseBox.
    /// </summary>
    public class Splash : ucForm
    {
        /// <summary>
        /// The single instance. It is null until Entity first runs, and null again after CloseBox.
        /// </summary>
        private static Splash entity = null;
        private ucLabel lblProgress;
        private ucAnimation animationBox;

        public static Splash Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new Splash();
                    entity.Show();
                }
                return entity;
            }
        }

        /// <summary>
        /// Whether the busy animation turns beside the message.
        /// </summary>
        public bool Animated
        {
            get { return animationBox.Visible; }
            set { animationBox.Visible = value; }
        }

        /// <summary>
        /// Private, so Entity is the only way to obtain a window.
        /// </summary>
        private Splash()
        {
            this.lblProgress = new ucLabel();
            this.animationBox = new ucAnimation();
            this.SuspendLayout();
            this.animationBox.Location = new Point(290, 60);
            this.animationBox.Size = new Size(60, 60);
            this.animationBox.Visible = false;
            this.lblProgress.Alignment = Alignment.TopCenter;
            this.lblProgress.ForeColor = ThemesManager.Theme.ForeColor;
            this.lblProgress.Location = new Point(40, 140);
            this.lblProgress.Size = new Size(560, 200);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.animationBox);
            this.Controls.Add(this.lblProgress);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Splash";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        public void ShowMessage(string message)
        {
            lblProgress.Text = message;
            // Brings back a window that has been hidden, since Entity shows the window only once,
            // when it creates it.
            if (!this.Visible) this.Visible = true;
            // Refresh paints immediately instead of waiting for the message loop, so each message
            // appears before the caller goes on.
            this.Refresh();
        }

        public static void CloseBox()
        {
            if (entity != null)
            {
                entity.Close();
                entity.Dispose();
                // Clearing the slot makes a later Entity read create a new window rather than
                // return the disposed one.
                entity = null;
            }
        }
    }
}
