/*
 * Shows one bit from an SDCDrawBit as a list row, with the label as head text, the bit value as
 * the checked state, and a highlight color when IsDataBaseDisplayValueChanged reports a change.
 * The public constructor stores the bit, calls RegisterUpdateEvent and runs a full UPDATE_DATABASE
 * refresh. Later Update calls refresh only the parts their update type names. A tap on a writable
 * bit opens an SDCMultiSelectForm between DoPreEditActions and DoPostEditActions. A tap on a
 * read-only bit shows a message with its label, status and help. Dispose calls
 * UnRegisterUpdateEvent before the base dispose.
 */
using System;

using ALVENEX.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using ALVENEX.Windows.Forms;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    public class SDCDrawBitListItem : SDCDrawBaseListItem
    {
        /// <summary>
        /// Chains to the protected constructor first, so the row is laid out before data is
        /// attached. A null or already disposed bit leaves the row empty and unregistered.
        /// </summary>
        public SDCDrawBitListItem(SDCDrawBit baseData): this()
        {
            this.ddDrawData = baseData;

            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                RegisterUpdateEvent();

                if (baseData.IsDiagnosticClass())
                {
                    this.ItemStyle = ListItemStyle.None;
                }

                // UPDATE_DATABASE fills both the head text and the checked state in one call. The
                // -1 symbol id is not read by Update.
                this.Update(UpdateType.UPDATE_DATABASE, -1);
            }
        }

        protected SDCDrawBitListItem():base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ItemStyle = ListItemStyle.None;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// UPDATE_DATABASE runs both branches, UPDATE_LABEL only the head text, and UPDATE_VARIABLE
        /// only the checked state and highlight. Any other type changes nothing. The result stays
        /// false on every path.
        /// </summary>
        protected override bool Update(UpdateType updateType, int symbolID)
        {
            bool eReturn = false;

            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                if (updateType == UpdateType.UPDATE_DATABASE ||
                    updateType == UpdateType.UPDATE_LABEL)
                {
                    this.HeadText = ddDrawData.GetLabel();
                }

                if (updateType == UpdateType.UPDATE_DATABASE ||
                    updateType == UpdateType.UPDATE_VARIABLE)
                {
                    this.Checked = (ddDrawData as SDCDrawBit).ReadValue();

                    // Runs after Checked is set, so the color follows the value just read.
                    UpdateHighlight();
                }
            }

            return eReturn;
        }
        /// <summary>
        /// Whether the tap edits or only shows information depends on IsReadOnlyRealTime.
        /// </summary>
        protected override void SDCBaseListItem_Tapped(object sender, System.EventArgs e)
        {
            // normal mode
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                if (!ddDrawData.IsReadOnlyRealTime())
                {
                    SDCDrawBit sdcDrawBit = ddDrawData as SDCDrawBit;
                    if (sdcDrawBit != null)
                    {
                        // The using block disposes the form even when pre-edit actions fail or the
                        // dialog is cancelled. The form is built before DoPreEditActions runs.
                        using (SDCMultiSelectForm multiSelectForm = new SDCMultiSelectForm(sdcDrawBit))
                        {
                            // Short-circuit order: InitialForm is called only after pre-edit
                            // actions return RETURN_SUCCESS.
                            if ((sdcDrawBit.DoPreEditActions() == RETURNCODE.RETURN_SUCCESS)
                                && multiSelectForm.InitialForm())
                            {
                                if (System.Windows.Forms.DialogResult.OK == multiSelectForm.ShowDialog())
                                {
                                    // Post-edit actions and the highlight refresh happen only on
                                    // OK. A cancel skips both.
                                    sdcDrawBit.DoPostEditActions();
                                    UpdateHighlight();
                                }
                            }
                        }
                    }
                }
                else
                {
                    SDCDrawBit sdcDrawBit = ddDrawData as SDCDrawBit;
                    if (sdcDrawBit != null)
                    {
                        // For example, a label "Pump" with the bit set gives "Pump", a blank line,
                        // then "STATUS:Set". A non-empty help text adds a further line starting
                        // with "Help:".
                        string infoString = ddDrawData.GetLabel() + Environment.NewLine + Environment.NewLine
                                          + (sdcDrawBit.ReadValue() ? "STATUS:Set" : "STATUS:Clear");

                        string helpString = ddDrawData.GetHelp();
                        if (!String.IsNullOrEmpty(helpString))
                        {
                            infoString += Environment.NewLine + "Help:" + helpString;
                        }

                        string msgTitle = sdcDrawBit.GetLabel();

                        using (SDCMessageForm messageForm = new SDCMessageForm())
                        {
                            messageForm.MessageBox.Text = infoString;
                            messageForm.MessageTitle.Title = msgTitle;
                            messageForm.ShowDialog();
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Picks HighlightColor while the database display value differs, and otherwise restores
        /// originalColor.
        /// </summary>
        protected void UpdateHighlight()
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                SDCDrawBit sdcDrawBit = ddDrawData as SDCDrawBit;

                if (sdcDrawBit.IsDataBaseDisplayValueChanged())
                {
                    // highlight
                    this.BackColor = ALVENEX.SDCControls.Resources.SDCControlResourceManager.HighlightColor;
                }
                else
                {
                    // Normal
                    this.BackColor = this.originalColor;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            // Runs whether disposing is true or false, and before the base dispose.
            UnRegisterUpdateEvent();
            base.Dispose(disposing);
        }
    }
}
