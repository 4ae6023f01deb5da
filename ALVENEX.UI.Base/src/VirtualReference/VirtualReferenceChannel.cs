/*
 * Publishes an external temperature reference to a shared memory-mapped region through a single
 * channel instance. The constructor opens the region and seeds it with two 10000 floats. This
 * channel treats those values as invalid. Enabling through SetExtReferenceControl stores the
 * source channels and starts one background thread. Every polling interval, that thread reads the
 * sources in Celsius, writes two floats to the region and passes the same values to
 * SetProcessValues. Disabling stops the thread, writes the invalid pair again and switches the
 * controller's reference source back to the external channel.
 */
using System.Threading;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using SelreFen.Application.Core;
using System;
using SelreFen.OS.IPC;

namespace ALVENEX.UI.Base.VirtualReference
{

    public class VirtualReferenceChannel : BaseChannel
    {
        #region Constructors

        /// <summary>
        /// Protected, so the single instance is reached only through Entity; the base call fixes
        /// this channel's id, name, type and Celsius unit.
        /// </summary>
        protected VirtualReferenceChannel()
            : base(new Guid("{00000000-00C8-0002-0000-000000000002}"), "EXT.T", ChannelType.Custom1,
                   ((Unit)TemperatureUnit.C).Id, 0d, 0d, 0d, 0d, 6, 4, 6, 3)
        {
            extRefValueWriter = new MemoryMappedWriter(new MemoryMappedFile("ATC_EXTREF_Memory", 16), 0, 8);

            // write invalid
            System.Collections.Generic.List<byte> buf =
                new System.Collections.Generic.List<byte>();
            
            // Both floats are 10000, at or above the 9999 limit that SetProcessValues turns into
            // NaN. The same pair is kept in invalidvalueBuffer because disabling writes it again.
            buf.AddRange(SelreFen.Conversion.IBitConverter.GetBytes(10000f, false));
            buf.AddRange(SelreFen.Conversion.IBitConverter.GetBytes(10000f, false));
            invalidvalueBuffer = buf.ToArray();
            extRefValueWriter.Write(invalidvalueBuffer);


            Unit = (Unit)TemperatureUnit.C;           
        }

        #endregion

        #region FIELDS

        private readonly MemoryMappedWriter extRefValueWriter = null;
        private readonly byte[] invalidvalueBuffer = null;

        private AutoResetEvent suspendRunningEvent = new AutoResetEvent(false);
        private int pollingInterval = 300;
        private Thread infoWriteThread = null;

        #endregion


        private static object syncObject = new object();
        /// <summary>
        /// Volatile together with the second null check inside the lock means that two threads
        /// racing on the first check still create only one instance.
        /// </summary>
        private static volatile VirtualReferenceChannel entity = null;

        public static VirtualReferenceChannel Entity
        {
            get
            {
                if (entity == null)
                {
                    lock (syncObject)
                    {
                        if (entity == null)
                        {
                            entity = new VirtualReferenceChannel();
                        }
                    }
                }
                return entity;
            }
        }

        #region IsRunning

        private IChannel ExtRefChannel = null;
        private IChannel DiffChannel = null;
        /// <summary>
        /// Holds the TemperatureReference cast to int. Only DualExt makes the thread publish the
        /// difference channel's value.
        /// </summary>
        private int RefType = 0; //单点 差温

        /// <summary>
        /// RefType is updated on every call, even when disabling. Enabling replaces the source
        /// channels but starts a thread only if none exists, so repeated enables share one thread.
        /// Disabling acts only when a thread exists: it then clears the sources, writes the invalid
        /// pair and sets the controller source to ExtChannel.
        /// </summary>
        public void SetExtReferenceControl(bool value, IChannel extCH, IChannel diffCH, TemperatureReference vref)
        {
            RefType = (int)vref;

            if (value)
            {
                ExtRefChannel = extCH;
                DiffChannel = diffCH;

                if (infoWriteThread == null)
                {
                    infoWriteThread = new Thread(OnDoRunning);
                    // As a background thread, it does not keep the process alive on exit.
                    infoWriteThread.IsBackground = true;
                    infoWriteThread.Priority = ThreadPriority.AboveNormal;
                    infoWriteThread.Start();
                }
                
                //设置高精度一体机内温度基准
                Controller.Entity.SetControlTemperatureReference(vref, ExtRefSource.OtherSource);

            }
            else
            {
                if (infoWriteThread != null)
                {
                    try
                    {
                        infoWriteThread.Abort();
                        // Waits at most 100 ms for the aborted thread. Errors from Abort or Join
                        // are swallowed, and the field is cleared either way, so a later enable
                        // can start a fresh thread.
                        infoWriteThread.Join(100);
                    }
                    catch { }
                    finally
                    {
                        infoWriteThread = null;
                    }

                    ExtRefChannel = null;
                    DiffChannel = null;

                    extRefValueWriter.Write(invalidvalueBuffer);

                    //设置高精度一体机内温度基准
                    Controller.Entity.SetControlTemperatureReference(vref, ExtRefSource.ExtChannel);
                }
            }
        }

        // 数值单位是角，方位一体机给出的单位是摄氏度
        private void OnDoRunning()
        {
            while (true)
            {
                #region Write

                // These defaults mean that a missing source is both published and reported as
                // invalid.
                float val1 = 10000f;
                float val2 = 10000f;

                if (ExtRefChannel != null)
                {
                    //外部变送器
                    if(ExtRefChannel.Equals(ExternalReferenceChannel.Entity))
                    {
                        // The external transmitter supplies its Celsius value directly. Any other
                        // channel's PV is converted from that channel's own Unit.
                        val1 = (float)ExternalReferenceChannel.Entity.PVRawCelsuis;
                    }
                    else
                    {
                        val1 =
                        TemperatureUnit.ConvertToCelsius((float)ExtRefChannel.PV, ExtRefChannel.Unit as TemperatureUnit);
                    }
                }

                if (DiffChannel != null)
                {
                    //差温
                    val2 = TemperatureUnit.ConvertToCelsius((float)DiffChannel.PV, DiffChannel.Unit as TemperatureUnit);
                }

                System.Collections.Generic.List<byte> buf =
                   new System.Collections.Generic.List<byte>();
                buf.AddRange(SelreFen.Conversion.IBitConverter.GetBytes((float)val1, false));                

                // In single mode the second float is 20000, which is still above the invalid
                // limit. SetProcessValues still receives the real val2.
                if (RefType == (int)TemperatureReference.DualExt)
                {
                    buf.AddRange(SelreFen.Conversion.IBitConverter.GetBytes((float)val2, false));
                }
                else
                {
                    buf.AddRange(SelreFen.Conversion.IBitConverter.GetBytes((float)2 * 10000f, false));
                }

                extRefValueWriter.Write(buf.ToArray());

                SetProcessValues(val1, val2);

                #endregion

                // Waits up to pollingInterval (300 ms) before the next cycle. A Set on
                // suspendRunningEvent would end the wait early.
                suspendRunningEvent.WaitOne(pollingInterval, false);
            }
        }

        /// <summary>
        /// With two or more values, the first two each become NaN when at or above 9999, e.g.
        /// (25.3, 10000) becomes (25.3, NaN). The caller's array is changed in place. Fewer than
        /// two values pass to the base class unchanged.
        /// </summary>
        public override bool SetProcessValues(params double[] processValues)
        {
            if (processValues.Length >= 2)
            {
                processValues[0] = processValues[0] >= 9999d ? Double.NaN : processValues[0];
                processValues[1] = processValues[1] >= 9999d ? Double.NaN : processValues[1];
            }
            return base.SetProcessValues(processValues);
        }

        #endregion
    }
}
