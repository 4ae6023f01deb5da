/*
 * Builds and manages two panels of step-test controls inside a host ucUserControl. One is an
 * indication panel with a cycle-image label and a current-step label. The other is an operation
 * panel with previous and next buttons. The panels are created only when a non-null Parent is
 * assigned, through either the parent-taking constructor or the Parent setter, and they are placed
 * at the two stored locations. Callers then fill the labels with SetNextTargetValue and show or
 * hide the buttons. All of these find child controls by their Name strings, so a Parent must
 * already be set.
 */
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.UI.Base.Application.StepTest
{
    public class StepFunctionComponent
    {
        /// <summary>
        /// Host that receives both panels in its Controls collection; while it is null, no panels
        /// exist.
        /// </summary>
        private ucUserControl parent = null;
        /// <summary>
        /// 设置显示 Step Functions 操作栏的控件容器
        /// </summary>
        public ucUserControl Parent
        {
            get { return parent; }
            // A different parent disposes the current panels, so fresh panels and buttons are
            // created for it; setting null only disposes them. Assigning the same parent does
            // nothing.
            set
            {
                if (parent != value)
                {
                    parent = value;
                    if (pnlStepIndications != null) pnlStepIndications.Dispose();
                    if (pnlStepOperations != null) pnlStepOperations.Dispose();
                    pnlStepIndications = null;
                    pnlStepOperations = null;
                    ShowStepFunctionControls(pnlStepIndicationsLocation, pnlStepOperationsLocation);
                }
            }
        }

        private ucPanel pnlStepIndications = null;
        /// <summary>
        /// Default position (110, 146), kept even while no panel exists so that a panel built later
        /// uses it.
        /// </summary>
        private Point pnlStepIndicationsLocation = new Point(110, 146);
        /// <summary>
        /// 当前轮功能面板的位置
        /// </summary>
        public Point PnlStepIndicationsLocation
        {
            get { return pnlStepIndicationsLocation; }
            // Stores the point and moves an existing panel at once; with no panel yet, the point
            // is applied when ShowStepFunctionControls builds it.
            set
            {
                pnlStepIndicationsLocation = value;
                if (pnlStepIndications != null) pnlStepIndications.Location = pnlStepIndicationsLocation;
            }
        }

        private ucPanel pnlStepOperations = null;
        private Point pnlStepOperationsLocation = new Point(300, 146);
        /// <summary>
        /// 操作功能面板的位置
        /// </summary>
        public Point PnlStepOperationsLocation
        {
            get { return pnlStepOperationsLocation; }
            // As with the indication location, the point is always stored but is applied
            // immediately only if the operation panel already exists.
            set
            {
                pnlStepOperationsLocation = value;
                if (pnlStepOperations != null) pnlStepOperations.Location = pnlStepOperationsLocation;
            }
        }

        /// <summary>
        /// Assigned inside CreateStepOperatonsPanel, so new instances replace them whenever a new
        /// operation panel is built; read BtnLeftStep and BtnRightStep again after Parent changes.
        /// </summary>
        private ucButton btnLeftStep = null;
        private ucButton btnRightStep = null;

        /// <summary>
        /// Parent is still null here, so the call below returns at once and no panels exist until
        /// Parent is assigned.
        /// </summary>
        public StepFunctionComponent()
        {
            ShowStepFunctionControls(pnlStepIndicationsLocation, pnlStepOperationsLocation);
        }

        public StepFunctionComponent(ucUserControl parentCtrl)
        {
            // Goes through the setter, which builds the panels when parentCtrl is non-null.
            Parent = parentCtrl;
        }

        /// <summary>
        /// 显示 Start Step Functions 操作控件
        /// </summary>
        private void ShowStepFunctionControls(Point stepIndiLocation, Point stepOperationsLocation)
        {
            // Without a host there is nowhere to add the panels, so nothing is created.
            if (Parent == null) return;
            if (pnlStepIndications == null) pnlStepIndications = CreateStepIndicationsPanel(PnlStepIndicationsLocation);
            // Adds the panel only when it is not already a child of the host, so a repeated call
            // does not add it twice.
            if (pnlStepIndications.Parent != Parent) Parent.Controls.Add(pnlStepIndications);

            if (pnlStepOperations == null) pnlStepOperations = CreateStepOperatonsPanel(PnlStepOperationsLocation);
            if (pnlStepOperations.Parent != Parent) Parent.Controls.Add(pnlStepOperations);

            // Reapplies the stored locations and makes both panels visible on every call,
            // including when the panels already existed.
            pnlStepIndications.Location = pnlStepIndicationsLocation;
            pnlStepIndications.Visible = true;

            pnlStepOperations.Location = pnlStepOperationsLocation;
            pnlStepOperations.Visible = true;
        }

        /// <summary>
        /// Lays out a 130 x 56 panel with a 55 x 55 image label at x 2 and a 75 x 55 text label at
        /// x 60; SetNextTargetValue relies on the names given here.
        /// </summary>
        private ucPanel CreateStepIndicationsPanel(Point location)
        {
            ucPanel panel = new ucPanel();
            ucLabel lblStepImage = new ucLabel();
            ucLabel lblCurStepPoint = new ucLabel();
            panel.SuspendLayout();
            // lblStepImage
            lblStepImage.Location = new System.Drawing.Point(2, 0);
            // SetNextTargetValue searches for this exact name; renaming it makes those updates
            // silently change nothing.
            lblStepImage.Name = "lblStepImage";
            lblStepImage.Size = new System.Drawing.Size(55, 55);
            lblStepImage.TabIndex = 11;
            lblStepImage.TextImageRelationStyle = TextImageRelationStyle.ImageAboveText;
            lblStepImage.Image = ImagesManager.CycleTimes;
            // lblCurStepPoint
            lblCurStepPoint.Location = new System.Drawing.Point(60, 0);
            lblCurStepPoint.Name = "lblCurStepPoint";
            lblCurStepPoint.Size = new System.Drawing.Size(75, 55);
            lblCurStepPoint.TabIndex = 12;
            lblCurStepPoint.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;

            panel.Controls.Add(lblStepImage);
            panel.Controls.Add(lblCurStepPoint);

            panel.Location = location;
            panel.Name = "pnlStepIndications";
            panel.Size = new System.Drawing.Size(130,56);
            panel.TransParent = false;
            panel.ResumeLayout(false);
            return panel;
        }

        public ucButton BtnLeftStep
        {
            get
            {
                return btnLeftStep;
            }
        }
        public ucButton BtnRightStep
        {
            get { return btnRightStep; }
        }

        /// <summary>
        /// Lays out a 230 x 56 panel with two 55 x 55 image buttons, previous at x 5 and next at x
        /// 170, and stores them in the button fields.
        /// </summary>
        private ucPanel CreateStepOperatonsPanel(Point location)
        {
            ucPanel panel = new ucPanel();
            btnLeftStep = new ucButton();
            btnRightStep = new ucButton();
            // btnRightStep
            btnRightStep.Location = new System.Drawing.Point(170, 0);
            // SetBtnNextVisible finds this button by this exact name.
            btnRightStep.Name = "btnRightStep";
            btnRightStep.Size = new System.Drawing.Size(55, 55);
            btnRightStep.TabIndex = 0;
            btnRightStep.TransParent = true;
            btnRightStep.Image = ImagesManager.AutoStep_NextStep;
            // btnLeftStep
            btnLeftStep.Location = new System.Drawing.Point(5, 0);
            // SetBtnPrevVisible finds this button by this exact name.
            btnLeftStep.Name = "btnLeftStep";
            btnLeftStep.Size = new System.Drawing.Size(55, 55);
            btnLeftStep.TabIndex = 0;
            btnLeftStep.TransParent = true;
            btnLeftStep.Image = ImagesManager.AutoStep_PrevStep;

            panel.Controls.Add(btnRightStep);
            panel.Controls.Add(btnLeftStep);

            panel.Location = location;
            panel.Name = "pnlStepOperations";
            panel.Size = new System.Drawing.Size(230,56);
            panel.TransParent = false;
            panel.ResumeLayout(false);

            return panel;
        }

        /// <summary>
        /// Writes repeatIndex into the image label's text and value into the step label. Each loop
        /// stops at the first control with the matching name and leaves the label unchanged if none
        /// matches. The indication panel must exist, so a Parent must have been set beforehand.
        /// </summary>
        public void SetNextTargetValue(int repeatIndex, string value)
        {
            foreach (Control item in pnlStepIndications.Controls)
            {
                if (item.Name == "lblStepImage")
                {
                    item.Text = repeatIndex.ToString();
                    break;
                }
            }

            foreach (Control item in pnlStepIndications.Controls)
            {
                if (item.Name == "lblCurStepPoint")
                {
                    item.Text = value;
                    break;
                }
            }
        }

        public void SetNextTargetValue(int repeatIndex,string total, string value)
        {
            foreach (Control item in pnlStepIndications.Controls)
            {
                if (item.Name == "lblStepImage")
                {
                    // Counts above 99 are capped in the text: repeatIndex 5 with total "10" shows
                    // "5/10", while 120 with total "150" shows "99+/150".
                    item.Text = string.Format("{0}/{1}", repeatIndex > 99 ? "99+" : repeatIndex.ToString(), total );
                    break;
                }
            }

            foreach (Control item in pnlStepIndications.Controls)
            {
                if (item.Name == "lblCurStepPoint")
                {
                    item.Text = value;
                    break;
                }
            }
        }

        /// <summary>
        /// Shows or hides the next button, the one named btnRightStep in the operation panel; the
        /// panel must exist.
        /// </summary>
        public void SetBtnNextVisible(bool visible)
        {
            foreach (Control item in pnlStepOperations.Controls)
            {
                if (item.Name == "btnRightStep")
                {
                    item.Visible = visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Shows or hides the previous button, the one named btnLeftStep in the operation panel;
        /// the panel must exist.
        /// </summary>
        public void SetBtnPrevVisible(bool visible)
        {
            foreach (Control item in pnlStepOperations.Controls)
            {
                if (item.Name == "btnLeftStep")
                {
                    item.Visible = visible;
                    break;
                }
            }
        }
    }
}
