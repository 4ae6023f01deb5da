/*
 * Shows the installed applications in a paged, owner-drawn list box. The constructor wires the
 * list's drawing, page-fetch and click callbacks. On load, if Applications.Apps is still null, the
 * list is hidden behind a spinner and the form subscribes to the load-finished event. Otherwise it
 * fills the list at once, and closing removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.Apps;
using ALVENEX.Apps.AppBase;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using SelreFen.OS;

namespace ALVENEX.UI
{
    /// <summary>
    /// 应用列表
    /// </summary>
    public partial class ApplicationsForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Set only while the form waits for the application list, and cleared when the list
        /// arrives.
        /// </summary>
        private ucAnimation animationBox = null;
        private ucListBox appList = new ucListBox();

        public ApplicationsForm()
        {
            InitializeComponent();

            this.SuspendLayout();
            // list
            appList.Location =new Point(8, 60);
            appList.Size = new Size(530, 420);
            // The list box calls back into this form to draw each row, to fetch a page of items by
            // start index and count, and to react to clicks.
            appList.DrawItem = new ucListBox.DrawItemHandler(pnlList_OnDrawItem);
            appList.GetData = new ucListBox.GetDataHandler(GetListPageData);
            appList.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnListItemClicked);
            appList.Parent = this;
            this.ResumeLayout(false);
        }

        private void ApplicationsForm_Load(object sender, EventArgs e)
        {
            if (Applications.Apps == null)
            {
                this.SuspendLayout();
                appList.Visible = false;
                animationBox = new ucAnimation();
                animationBox.Size = new Size(60, 60);
                // The spinner is centred vertically, but its horizontal position is a fixed 300
                // pixels.
                animationBox.Location = new Point(300,(this.Height - animationBox.Height) / 2);
                animationBox.Parent = this;

                this.ResumeLayout(false);

                // The handler itself moves its work onto the UI thread through
                // UIHelper.UIThreadSafe.
                Applications.OnApplicationsLoadFinished += new Applications.OnApplicationsLoadFinishedHandle(ApplicationsForm_OnApplicationsLoadFinished);
            }
            else
                ApplicationsForm_OnApplicationsLoadFinished(Applications.Apps);
        }

        private void pnlList_OnDrawItem(System.Drawing.Graphics g, ALVENEX.Windows.Forms.LBItem lbItem)
        {
            IApplication app = lbItem.BindingContext as IApplication;
            if (app == null)
                return;

            int x = lbItem.Rect.Left;
            int y = lbItem.Rect.Top;

            Image img = app.AppImage;
            Rectangle rect;
            if (img != null)
            {
                // The image is centred vertically in the row, and the text starts 14 pixels after
                // it, or at a fixed 49-pixel offset when there is no image, plus 4 more.
                rect = new Rectangle(x, y + (lbItem.Rect.Height - img.Height) / 2, img.Width, img.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img, rect, new Rectangle(0, 0, img.Width, img.Height));
                x += img.Width + 14;
            }
            else
                x += 49;
            string str = app.AppName;
            if (!string.IsNullOrEmpty(str))
                g.DrawString(str, lbItem.TextFont, lbItem.TextBrush,
                    new Rectangle(x + 4, y, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<IApplication, IApplication>.MiddleLeftFormat);
        }

        private List<object> GetListPageData(int index, int count)
        {
            // Limits the page to the items that remain: with 23 apps, index 20 and count 10,
            // realCount is 3.
            int realCount = Applications.Apps.Count - index < count ? (Applications.Apps.Count - index < 0 ? 0 : Applications.Apps.Count - index) : count;
            List<IApplication> apps = Applications.Apps.GetRange(index, realCount);

            // Upcasts each application to object, the element type the list box works with.
            return apps.ConvertAll<object>(delegate(IApplication i) { return i; });
        }

        private void OnListItemClicked(ALVENEX.Windows.Forms.LBItem lbItem)
        {
            IApplication app = lbItem.BindingContext as IApplication;
            if (app == null)
                return;
            app.Open();
        }

        private void ApplicationsForm_OnApplicationsLoadFinished(List<IApplication> apps)
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                this.SuspendLayout();
                // Present only if the form was loaded before the application list finished
                // loading.
                if (animationBox != null)
                {
                    animationBox.Visible = false;
                    animationBox.Parent = null;
                    animationBox = null;
                }

                // Tells the list box how many items it can page through.
                appList.TotalItemCount = apps.Count;
                appList.Visible = true;
                this.ResumeLayout();
            });
        }

        private void ApplicationsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A delegate built from the same method and target compares equal, so this removes the
            // subscription added in Load and stops the event holding on to this form after it
            // closes.
            Applications.OnApplicationsLoadFinished -= new Applications.OnApplicationsLoadFinishedHandle(ApplicationsForm_OnApplicationsLoadFinished);
        }
    }
}
