using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace ALVENEX.Communication.Comm
{
    /// <summary>
    /// Raises SerialPort.DataReceived while bytes wait in an open port. Mono's SerialPort on Linux
    /// never raises the event by itself; it keeps the raising method internal, which this calls
    /// every 10 ms. Where that method does not exist (the port raises the event itself) Start
    /// does nothing.
    /// </summary>
    public static class SerialDataReceivedPump
    {
        private static readonly MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived",
            BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);

        public static void Start(SerialPort port)
        {
            if (raise == null)
                return;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    while (port.IsOpen)
                    {
                        if (port.BytesToRead > 0)
                            raise.Invoke(port, new object[] { null });
                        Thread.Sleep(10);
                    }
                }
                catch (Exception)
                {
                    // The port was closed between the checks.
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
