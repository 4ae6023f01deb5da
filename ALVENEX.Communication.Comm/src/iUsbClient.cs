namespace ALVENEX.Communication.Comm
{
    using System.IO.Ports;

    /// <summary>
    /// Serial command channel over USB: Entity is the instrument's USB function port to a PC
    /// (COM5 at 9600 8N1, as iSerialClient.Entity that it stands in for), Entity_COM10 a
    /// USB-to-serial adapter plugged into the instrument, opened with USBToSerialSettings.
    /// Commands are cut out of the byte stream as by iSerialClient.
    /// </summary>
    public class iUsbClient : iSerialClient
    {
        public delegate void OnUsbCommandReceivedEventHandler(byte[] buffer);

        public event OnUsbCommandReceivedEventHandler OnUsbCommandReceived;

        private static iUsbClient _entity = null;
        private static iUsbClient _entity_COM10 = null;
        private static readonly object syncUsbObject = new object();

        iUsbClient(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            this.OnSerialCommandReceived += new OnSerialCommandReceivedEventHandler(iUsbClient_OnSerialCommandReceived);
        }

        public static new iUsbClient Entity
        {
            get
            {
                lock (syncUsbObject)
                {
                    if (_entity == null)
                    {
                        _entity = new iUsbClient("COM5", 9600, Parity.None, 8, StopBits.One);
                        _entity.WriteTimeout = 5000;
                    }
                }
                return _entity;
            }
        }

        public static iUsbClient Entity_COM10
        {
            get
            {
                lock (syncUsbObject)
                {
                    if (_entity_COM10 == null)
                    {
                        _entity_COM10 = new iUsbClient("COM10", ALVENEX.Core.Settings.Configs.USBToSerialSettings.BaudRate,
                            ALVENEX.Core.Settings.Configs.USBToSerialSettings.Parity,
                            ALVENEX.Core.Settings.Configs.USBToSerialSettings.DataBits,
                            ALVENEX.Core.Settings.Configs.USBToSerialSettings.StopBits);
                        _entity_COM10.WriteTimeout = 5000;
                    }
                }
                return _entity_COM10;
            }
        }

        private void iUsbClient_OnSerialCommandReceived(byte[] buffer)
        {
            if (OnUsbCommandReceived != null)
                OnUsbCommandReceived(buffer);
        }
    }
}
