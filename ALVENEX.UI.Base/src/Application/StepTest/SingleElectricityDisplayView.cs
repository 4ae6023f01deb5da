/*
 * Lays out a single section of the shared ucElectricityDisplay: channel 1 (data from
 * Electricity.Entity.CHA), channel 2 (CHB) or the reference reading. RelayOut makes the control
 * visible and selects the section from ViewMode. It then picks a simple or a standard layout from
 * the control's IsSimpleMode and hides every label belonging to the other sections. Each Show
 * method sets the visibility of every label in its section, along with fonts and colours from
 * ThemesManager.Theme and absolute pixel positions, so a repeat call fully replaces the earlier
 * layout of that section.
 */
using System.Drawing;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.Base.Application.StepTest
{
    internal class SingleElectricityDisplayView : ElectricityDisplayView
    {
        /// <summary>
        /// A single view always fills exactly one sub-window.
        /// </summary>
        public override int SubWndCount
        {
            get
            {
                return 1;
            }
        }

        public SingleElectricityDisplayView(ucElectricityDisplay uElectricity, ElectricityDisplayViewMode vMode)
            : base(uElectricity, vMode)
        { }


        /// <summary>
        /// The choice of section comes first and the choice of simple or standard layout second, so
        /// the layout always switches together with the section it belongs to.
        /// </summary>
        public override void RelayOut()
        {
            this.ElectricControl.Visible = true;
            // The CH1 labels display channel A data, from Electricity.Entity.CHA.
            if (ViewMode == ElectricityDisplayViewMode.SingleA)
            {
                //CH1
                if (this.ElectricControl.IsSimpleMode)
                {
                    this.ShowCh1Simple();
                }
                else
                {
                    this.ShowCh1Standard();
                }
                // The CH2 and reference labels stay on the same control, so they must be hidden
                // here or an earlier layout could leave them on screen.
                this.ElectricControl.lblCH2.Visible = this.ElectricControl.lblCH2Unit.Visible = this.ElectricControl.lblCH2Options.Visible = this.ElectricControl.lblCH2PV.Visible
            = this.ElectricControl.lblCH2Stabled.Visible = this.ElectricControl.lblCH2CJC.Visible = this.ElectricControl.lblCH2SV.Visible = false;
                this.ElectricControl.lblRef.Visible = this.ElectricControl.lblRefPV.Visible = this.ElectricControl.lblRefUnit.Visible = false;
            }
            else if (ViewMode == ElectricityDisplayViewMode.SingleB)
            {
                // The CH2 labels display channel B data, from Electricity.Entity.CHB.
                if (this.ElectricControl.IsSimpleMode)
                {
                    this.ShowCh2Simple();
                }
                else
                {
                    this.ShowCh2Standard();
                }

                this.ElectricControl.lblCH1.Visible = this.ElectricControl.lblCH1Unit.Visible = this.ElectricControl.lblCH1Options.Visible = this.ElectricControl.lblCH1PV.Visible
            = this.ElectricControl.lblCH1Stabled.Visible = this.ElectricControl.lblCH1CJC.Visible = this.ElectricControl.lblCH1SV.Visible = false;
                this.ElectricControl.lblRef.Visible = this.ElectricControl.lblRefPV.Visible = this.ElectricControl.lblRefUnit.Visible = false;
            }
            else
            {
                // Any mode other than SingleA or SingleB falls to this branch and shows the
                // reference section, so both channel label sets are hidden below.
                if (this.ElectricControl.IsSimpleMode)
                {
                    this.ShowRefSimple();
                }
                else
                {
                    this.ShowRefStandard();
                }
                this.ElectricControl.lblCH1.Visible = this.ElectricControl.lblCH1Unit.Visible = this.ElectricControl.lblCH1Options.Visible = this.ElectricControl.lblCH1PV.Visible
             = this.ElectricControl.lblCH1Stabled.Visible = this.ElectricControl.lblCH1CJC.Visible = this.ElectricControl.lblCH1SV.Visible = false;
                this.ElectricControl.lblCH2.Visible = this.ElectricControl.lblCH2Unit.Visible = this.ElectricControl.lblCH2Options.Visible = this.ElectricControl.lblCH2PV.Visible
            = this.ElectricControl.lblCH2Stabled.Visible = this.ElectricControl.lblCH2CJC.Visible = this.ElectricControl.lblCH2SV.Visible = false;

            }

        }

        /// <summary>
        /// The standard layout shows the options label with the channel name. CJC and SV are shown
        /// only when channel A allows it.
        /// </summary>
        private void ShowCh1Standard()
        {
            ElectricControl.lblCH1.Visible = ElectricControl.lblCH1Unit.Visible = ElectricControl.lblCH1Options.Visible = ElectricControl.lblCH1PV.Visible = ElectricControl.lblCH1Stabled.Visible = true;
            //CH1的CJC显示
            this.ElectricControl.lblCH1CJC.Visible = Electricity.Entity.CHA.CJCVisible;
            //CH1的SV显示
            this.ElectricControl.lblCH1SV.Visible = Electricity.Entity.CHA.SVVisible;
            this.ElectricControl.lblCH1Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCH1Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH1PV.Font = ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblCH1PV.TextImageRelationStyle = global::ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.ElectricControl.lblCH1Options.Text = Electricity.Entity.CHA.Name;

            // Every x here stays below the base class's WIDTH_STANDARD of 540. Stabled at
            // (330,100) sits 10 px right of and 30 px below Unit at (320,70), and SV drops to y
            // 115, under the PV row at y 70.
            this.ElectricControl.lblCH1.Location = new Point(5, 1);
            this.ElectricControl.lblCH1CJC.Location = new Point(175, 1);
            this.ElectricControl.lblCH1Options.Location = new Point(50, 1);
            this.ElectricControl.lblCH1SV.Location = new Point(5, 115);
            this.ElectricControl.lblCH1Unit.Location = new Point(320, 70);
            this.ElectricControl.lblCH1Stabled.Location = new Point(330, 100);
            this.ElectricControl.lblCH1PV.Location = new Point(195, 70);
        }

        /// <summary>
        /// The simple layout shows only the header, value, unit and stable labels, and hides
        /// Options, CJC and SV whatever the channel settings say.
        /// </summary>
        private void ShowCh1Simple()
        {
            this.ElectricControl.lblCH1.Visible = this.ElectricControl.lblCH1Unit.Visible = this.ElectricControl.lblCH1PV.Visible = ElectricControl.lblCH1Stabled.Visible = true;

            this.ElectricControl.lblCH1Options.Visible = this.ElectricControl.lblCH1CJC.Visible = this.ElectricControl.lblCH1SV.Visible = false;
            this.ElectricControl.lblCH1Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCH1Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH1PV.Font = ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblCH1PV.TextImageRelationStyle = global::ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // The row moves up and left so it fits the narrower WIDTH_SIMPLE of 270: the largest x
            // is 195. Stabled keeps the same offset from Unit, (195,71) against (185,41), which is
            // 10 px right and 30 px down.
            this.ElectricControl.lblCH1.Location = new Point(5, 1);
            this.ElectricControl.lblCH1Unit.Location = new Point(185, 41);
            this.ElectricControl.lblCH1Stabled.Location = new Point(195, 71);
            this.ElectricControl.lblCH1PV.Location = new Point(55, 41);
        }

        /// <summary>
        /// Same as ShowCh1Standard, but for the CH2 labels and channel B: CJC, SV and the name all
        /// come from Electricity.Entity.CHB.
        /// </summary>
        private void ShowCh2Standard()
        {
            ElectricControl.lblCH2.Visible = this.ElectricControl.lblCH2Unit.Visible = ElectricControl.lblCH2Options.Visible = ElectricControl.lblCH2PV.Visible
                = ElectricControl.lblCH2Stabled.Visible = true;
            //CH2的CJC显示
            this.ElectricControl.lblCH2CJC.Visible = Electricity.Entity.CHB.CJCVisible;
            //CH2的SV显示
            this.ElectricControl.lblCH2SV.Visible = Electricity.Entity.CHB.SVVisible;
            this.ElectricControl.lblCH2Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCH2Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH2PV.Font = ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.ElectricControl.lblCH2Options.Text = Electricity.Entity.CHB.Name;

            this.ElectricControl.lblCH2.Location = new Point(5, 1);
            this.ElectricControl.lblCH2CJC.Location = new Point(175, 1);
            this.ElectricControl.lblCH2Options.Location = new Point(50, 1);
            this.ElectricControl.lblCH2SV.Location = new Point(5, 115);
            this.ElectricControl.lblCH2Unit.Location = new Point(320, 70);
            this.ElectricControl.lblCH2Stabled.Location = new Point(330, 100);
            this.ElectricControl.lblCH2PV.Location = new Point(195, 70);
        }

        /// <summary>
        /// Same as ShowCh1Simple, with identical coordinates for the CH2 labels, since only one
        /// section is visible at a time.
        /// </summary>
        private void ShowCh2Simple()
        {
            ElectricControl.lblCH2.Visible = this.ElectricControl.lblCH2Unit.Visible = ElectricControl.lblCH2PV.Visible
                = ElectricControl.lblCH2Stabled.Visible = true;

            this.ElectricControl.lblCH2Options.Visible = this.ElectricControl.lblCH2CJC.Visible = this.ElectricControl.lblCH2SV.Visible = false;
            this.ElectricControl.lblCH2Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCH2Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblCH2PV.Font = ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;

            this.ElectricControl.lblCH2.Location = new Point(5, 1);
            this.ElectricControl.lblCH2Unit.Location = new Point(185, 41);
            this.ElectricControl.lblCH2Stabled.Location = new Point(195, 71);
            this.ElectricControl.lblCH2PV.Location = new Point(55, 41);
        }

        /// <summary>
        /// The reference section has just three labels: it has no options, stable, CJC or SV label.
        /// Its PV and Unit reuse the standard channel positions (195,70) and (320,70).
        /// </summary>
        private void ShowRefStandard()
        {
            this.ElectricControl.lblRef.Visible = this.ElectricControl.lblRefPV.Visible = this.ElectricControl.lblRefUnit.Visible = true;

            this.ElectricControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.ElectricControl.lblRefPV.Font = ThemesManager.Theme.PVSmallFont;
            this.ElectricControl.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;

            this.ElectricControl.lblRef.Location = new Point(5, 1);
            this.ElectricControl.lblRefPV.Location = new Point(195, 70);
            this.ElectricControl.lblRefUnit.Location = new Point(320, 70);
        }

        /// <summary>
        /// Uses the simple channel positions (55,41) and (185,41) for PV and Unit.
        /// </summary>
        private void ShowRefSimple()
        {
            this.ElectricControl.lblRef.Visible = this.ElectricControl.lblRefPV.Visible = this.ElectricControl.lblRefUnit.Visible = true;

            this.ElectricControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            // Unlike the simple channel layouts, which use PVSmallFont, the reference value here
            // uses the smaller PVVerySmallFont.
            this.ElectricControl.lblRefPV.Font = ThemesManager.Theme.PVVerySmallFont;
            this.ElectricControl.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;

            this.ElectricControl.lblRef.Location = new Point(5, 1);
            this.ElectricControl.lblRefPV.Location = new Point(55, 41);
            this.ElectricControl.lblRefUnit.Location = new Point(185, 41);
        }
    }


}
