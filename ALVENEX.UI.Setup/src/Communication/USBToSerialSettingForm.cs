/*
 * Edits the four serial line settings for the USB-to-serial link and writes them back to
 * Configs.USBToSerialSettings. The constructor copies the stored values into private-set
 * properties and shows each one as its row's tail text. Tapping a row opens a RadioListForm of
 * fixed choices; on OK it updates the matching property and row. Nothing reaches Configs until the
 * toolbar's bottom button runs Ok_Click, which stores all four values, restarts the COM10 client
 * when that port exists, and closes the dialog with OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using ALVENEX.Core;
using ALVENEX.Communication;
using Comm = ALVENEX.Communication.Comm;
using Configs = ALVENEX.Core.Settings.Configs;
using System.IO.Ports;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Setup.Communication
{
    public partial class USBToSerialSettingForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Working copies of the settings; they differ from Configs only until Ok_Click copies them
        /// back.
        /// </summary>
        private int baudRate;
        private Parity parity;
        private int dataBits;
        private StopBits stopBits;

        public USBToSerialSettingForm()
        {
            this.InitializeComponent();

            this.BaudRate = Configs.USBToSerialSettings.BaudRate;
            this.Parity = Configs.USBToSerialSettings.Parity;
            this.DataBits = Configs.USBToSerialSettings.DataBits;
            this.StopBits = Configs.USBToSerialSettings.StopBits;

            this.SuspendLayout();

            // Cleared so the button does not close the form by itself; Ok_Click saves the values
            // first and then sets the result.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);

            this.liParity.TailText = this.Parity.ToString();
            this.liDataBits.TailText = this.DataBits.ToString();
            this.liStopBits.TailText = this.StopBits.ToString();
            this.liBaudRate.TailText = this.BaudRate.ToString();

            this.ResumeLayout(false);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            Configs.USBToSerialSettings.BaudRate = this.BaudRate;
            Configs.USBToSerialSettings.Parity = this.Parity;
            Configs.USBToSerialSettings.DataBits = this.DataBits;
            Configs.USBToSerialSettings.StopBits = this.StopBits;

            // The client is restarted only when a port named exactly "$device\COM10" is listed, so
            // the new values reach that connection; InitializeUSB_COM10Client is called with false
            // and then with true, and the loop stops at the first match.
            string[] portNames = SerialPort.GetPortNames();
            for (int i = 0; i < portNames.Length; i++)
            {
                if (portNames[i] == "$device\\COM10")
                {
                    Comm.CommClients.InitializeUSB_COM10Client(false);
                    Comm.CommClients.InitializeUSB_COM10Client(true);
                    break;
                }
            }

            // Setting DialogResult on a modally shown form closes it and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        #region Parameters

        /// <summary>
        /// BaudRate
        /// </summary>
        public int BaudRate
        {
            get { return this.baudRate; }
            private set { this.baudRate = value; }
        }

        /// <summary>
        /// Parity
        /// </summary>
        public Parity Parity
        {
            get { return this.parity; }
            private set { this.parity = value; }
        }

        /// <summary>
        /// DataBits
        /// </summary>
        public int DataBits
        {
            get { return this.dataBits; }
            private set { this.dataBits = value; }
        }

        /// <summary>
        /// StopBits
        /// </summary>
        public StopBits StopBits
        {
            get { return this.stopBits; }
            private set { this.stopBits = value; }
        }

        #endregion

        #region Event
        private void liBaudRate_Tapped(object sender, EventArgs e)
        {
            // The current rate is looked up by its text; a rate not in this list gives index -1,
            // which is passed on as the initial selection.
            string[] baudRates = new string[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
            string rate = this.BaudRate.ToString();
            int index = baudRates.ToList().IndexOf(rate);
            using (RadioListForm form = new RadioListForm(this.liBaudRate.HeadText, baudRates, index, false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The chosen string is converted back to a number, e.g. index 2 gives "9600"
                    // and a baud rate of 9600.
                    this.BaudRate = Convert.ToInt32(baudRates[form.SelectedIndex]);
                    this.liBaudRate.TailText = this.BaudRate.ToString();
                }
            }
        }
        private void liParity_Tapped(object sender, EventArgs e)
        {
            string[] parityValues = new string[] { "None", "Odd", "Even" };
            Parity parity = this.Parity;
            // The list order matches the Parity enum values None = 0, Odd = 1, Even = 2, so the
            // enum value serves as the list index and the selection casts straight back.
            using (RadioListForm form = new RadioListForm(this.liParity.HeadText, parityValues, Convert.ToInt32(parity), false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.Parity = (Parity)form.SelectedIndex;
                    this.liParity.TailText = this.Parity.ToString();
                }
            }
        }
        private void liDataBits_Tapped(object sender, EventArgs e)
        {
            string[] databitsValues = new string[] { "7", "8" };
            string dataBit = this.DataBits.ToString();
            // As with baud rate, a stored value other than 7 or 8 yields index -1.
            int index = databitsValues.ToList().IndexOf(dataBit);
            using (RadioListForm form = new RadioListForm(this.liDataBits.HeadText, databitsValues, index, false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.DataBits = Int32.Parse(databitsValues[form.SelectedIndex]);
                    this.liDataBits.TailText = this.DataBits.ToString();
                }
            }
        }
        private void liStopBits_Tapped(object sender, EventArgs e)
        {
            string[] stopbitsValues = new string[] { "One", "Two" };
            StopBits stopBit = this.StopBits;
            int index = stopbitsValues.ToList().IndexOf(stopBit.ToString());
            using (RadioListForm form = new RadioListForm(this.liStopBits.HeadText, stopbitsValues, index, false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // StopBits starts at None = 0, with One = 1 and Two = 2, so the list index is
                    // shifted by one: picking "Two" at index 1 gives (StopBits)2.
                    this.StopBits = (StopBits)(form.SelectedIndex + 1);
                    this.liStopBits.TailText = this.StopBits.ToString();
                }
            }
        }
        #endregion
    }
}
