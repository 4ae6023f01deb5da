/*
 * Routes SDC module log messages to debug output, error message boxes and a status bar. The
 * pointer overload reads UTF-16 text and passes non-empty strings to the string overload, which
 * dispatches on channel bits.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SDCModule;
using SDCModule.SDCSupportModule;



namespace ALVENEX.SDC
{
	public delegate void ChangeStatusEventHandler(String statusMessage);

	public class SDCLogSupport : ISDCLogSupport
	{
		private StatusBar SDCStatus;
		public ChangeStatusEventHandler ChangeStatusEvent;

		#region ISDCLogSupport member

		private SDCModule.SDCSupportModule.GeneralLogEventHandler _generalLogEvent;

		[DllImport("SDCDll.dll")]
		private static extern void PermitLog(uint logFlag);

		public GeneralLogEventHandler GeneralLogEvent
		{
			get
			{
				return _generalLogEvent;
			}
			set
			{
				_generalLogEvent = value;
			}
		}

		public void LogSetup()
		{
			PermitLog(0u);
		}

		public void LogExit()
		{
			PermitLog(0u);
		}

		#endregion

		public SDCLogSupport(StatusBar statusBar)
		{
			// Registers GeneralLog through the property, so invoking GeneralLogEvent calls the
			// pointer overload.
			GeneralLogEvent += new SDCModule.SDCSupportModule.GeneralLogEventHandler(GeneralLog);
			SDCStatus = statusBar;
		}

		#region Log functions

		public int GeneralLog(int channel, IntPtr generalStringPtr, IntPtr specialStringPtr)
		{
			string generalString = System.Runtime.InteropServices.Marshal.PtrToStringUni(generalStringPtr);
			if (generalString.Length > 0)
			{
				GeneralLog(channel, generalString);
			}
			return 0;
		}

		public void GeneralLog(int channel, string logString)
		{
			// Each bit is tested on its own: channel 304 (256+32+16) sends one string to the
			// debugger, a message box and the status bar.
			if (logString.Length > 0 && (channel & 256L) != 0L)
				Debug.WriteLine(logString);
			if (logString.Length > 0 && (channel & 32L) != 0L)
				MessageBox.Show(logString, "SDCModule ERROR");
			if ((channel & 16L) != 0L)
			{
				if (ChangeStatusEvent != null && SDCStatus != null)
				{
					// Invoke runs the handler on the status bar's UI thread. Empty strings still
					// reach it.
					SDCStatus.Invoke(ChangeStatusEvent, new Object[] { logString });
				}
			}
		}

		#endregion

	}
}
