/*
 * Shows electricity in graph mode over a ucElectricity control. It reports one sub-window, and its
 * relayout hides the shared electric control.
 */
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.OS;
using SelreFen.Formulae;

namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    class GraphElectricityView : ElectricityView
    {
        #region Public Properties

        public override int SubWndCount
        {
            get { return 1; }
        }

        #endregion

        public GraphElectricityView(ucElectricity uElectricity)
            : base(uElectricity, ElectricityViewMode.Graph)
        {
        }

        #region Public Methods

        /// <summary>
        /// The graph mode shows no electric control, so laying out only hides it.
        /// </summary>
        public override void RelayOut()
        {
            ElectricControl.Visible = false;
        }

        #endregion
    }
}
