/*
 * Checks the platform calls the program builds on: shared memory opened twice under one name,
 * named auto-reset events waited on across handles, the controller power GPIO pin, and the I2C
 * clock chip. Each test makes its own names or restores what it changes, and closes the handles it
 * opens. The GPIO and clock tests work on the device itself, so they pass only where that hardware
 * is present.
 */
using System;
using System.Threading;
using SelreFen.OS;
using SelreFen.OS.IPC;
using SelreFen.OS.Platform;
using ALVENEX.Core;
using ALVENEX.Core.Platform;
using Xunit;

namespace ALVENEX.Tests
{
    public class OSTests
    {
        [Fact]
        public void SharedMemoryWrittenThroughOneMappingIsReadThroughAnother()
        {
            // A fresh name for each run, so no mapping or event left over from an earlier run is
            // opened by mistake.
            string name = "OSTests_" + Guid.NewGuid().ToString("N");
            MemoryMappedFile writerFile = new MemoryMappedFile(name, 64);
            // Both objects open the same 64-byte region by name, so bytes written through the
            // first must be visible through the second.
            MemoryMappedFile readerFile = new MemoryMappedFile(name, 64);
            IntPtr written = Native.CreateEvent(IntPtr.Zero, false, false, name);
            // The window starts at offset 16 and is 4 bytes long, and five bytes are offered; the
            // asserts below expect only the first four to land.
            new MemoryMappedWriter(writerFile, 16, 4).Write(new byte[] { 1, 2, 3, 4, 5 }, written);

            byte[] buffer;
            // Read is given the event and 1000 ms, and it is expected to return true, so the write
            // must leave that event signalled.
            Assert.True(new MemoryMappedReader(readerFile, 16, 4).Read(written, 1000, out buffer));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, buffer);
            // Offset 20 is the first byte past the 4-byte window, so it must still be 0: the fifth
            // byte (5) was cut off, not written beyond the window.
            Assert.Equal(0, new MemoryMappedReader(readerFile, 20, 1).Read()[0]);
            Native.CloseHandle(written);
            writerFile.Dispose();
            readerFile.Dispose();
        }

        [Fact]
        public void AutoResetNamedEventReleasesOneWaitThenTimesOut()
        {
            string name = "OSTests_" + Guid.NewGuid().ToString("N");
            IntPtr created = Native.CreateEvent(IntPtr.Zero, false, false, name);
            // OpenEvent gives a second handle to the event created above; the next line expects
            // IntPtr.Zero for a name that was never created.
            IntPtr opened = Native.OpenEvent(0x1F0003u, false, name);
            Assert.Equal(IntPtr.Zero, Native.OpenEvent(0x1F0003u, false, name + "_none"));

            // The 50 ms sleep lets the wait below block before the event is set through the other
            // handle.
            new Thread(() => { Thread.Sleep(50); Native.SetEvent(created); }).Start();
            // Index 0 is a new unnamed event that is never set, so the result WAIT_OBJECT_0 + 1
            // can only come from index 1; this proves that setting the created handle wakes a wait
            // on the opened one.
            Assert.Equal(Native.WAIT_OBJECT_0 + 1, Native.WaitForMultipleObjects(2, new IntPtr[] { Native.CreateEvent(IntPtr.Zero, false, false, null), opened }, false, 2000));
            // The event is auto-reset, so the wait that returned above used up the signal and this
            // second wait must time out.
            Assert.Equal(Native.WAIT_TIMEOUT, Native.WaitForSingleObject(opened, 50));
            Native.CloseHandle(opened);
            Native.CloseHandle(created);
        }

        [Fact]
        public void BoardPowerPinKeepsTheLevelSetThroughTheBoardGpio()
        {
            Assert.True(GPIO.Initialize(new AM335xGPIO()));
            // The level is set before the pin is made an output; && stops the second call if the
            // first one fails.
            Assert.True(GPIO.SetLevel(Gpios.GPIO_Controller_Power, GPIOLevel.HIGH) && GPIO.SetIOMode(Gpios.GPIO_Controller_Power, GPIOMode.OUTPUT));
            Assert.Equal(GPIOLevel.HIGH, GPIO.GetLevel(Gpios.GPIO_Controller_Power));
            Assert.True(GPIO.SetLevel(Gpios.GPIO_Controller_Power, GPIOLevel.LOW));
            Assert.Equal(GPIOLevel.LOW, GPIO.GetLevel(Gpios.GPIO_Controller_Power));
        }

        [Fact]
        public void ClockChipReadsBackTheTimeSetAndRuns()
        {
            // The clock is set two seconds before a year rollover. After the 1.1 s sleep it must
            // read at least 23:59:59, and the upper bound allows it to roll into the next day,
            // month and year.
            Assert.True(I2RTC.SetSysTime(new SYSTEMTIME(new DateTime(1999, 12, 31, 23, 59, 58))));
            SYSTEMTIME time;
            Thread.Sleep(1100);
            Assert.True(I2RTC.GetSysTime(out time));
            DateTime read = new DateTime(time.wYear, time.wMonth, time.wDay, time.wHour, time.wMinute, time.wSecond);
            Assert.InRange(read, new DateTime(1999, 12, 31, 23, 59, 59), new DateTime(2000, 1, 1, 0, 0, 5));
            // Puts the chip back on the current UTC time after the rollover check.
            Assert.True(I2RTC.SetSysTime(new SYSTEMTIME(DateTime.UtcNow)));
        }
    }
}
