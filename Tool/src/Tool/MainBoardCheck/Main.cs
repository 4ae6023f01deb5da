/*
 * Shows a borderless WinCE launcher form with three buttons: start ALVENEX with registry-init and
 * reboot arguments, set Tool.MBoardCheck.exe to start through StartupWin32.exe after a reboot, or
 * return to the Windows shell. On load it kills any StartupWin32.exe that is already running. Both
 * launch buttons first clear shortcut files from the startup folder. Exit restarts explorer while
 * leaving the stored Show setting as it was, then ends this process.
 */
namespace Tool.MainBoardCheck
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;
	using SelreFen.OS;

	/// <summary>
	/// Summary description for Main.
	/// </summary>
	public class Main : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnATC;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnTool;
		
		private System.ComponentModel.IContainer components = null;

		public Main()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			// The path is built from the directory of this assembly's CodeBase, so
			// StartupWin32.exe is looked for beside this program.
			string exeName = StartupWin32ExeFileName;
			IntPtr hprocess;
			if (CEProcess.IsRunning(exeName, out hprocess))
			{
				CEProcess.Kill(hprocess);
			}
		}

		internal static string StartupWin32ExeFileName
		{
			// The same pattern builds the ALVENEX.exe and Tool.MBoardCheck.exe paths in the click
			// handlers.
			get { return string.Format("{0}\\StartupWin32.exe", Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase)); }
		}

		public static void SetStartupWin32exe(string exeFullName, string commandLine)
		{
			Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
			// This expects HKLM\init to exist; the key is opened writable and used without a null
			// check.
			Microsoft.Win32.RegistryKey init = hklm.OpenSubKey("init", true);
			init.SetValue("Launch40", exeFullName);
			byte[] buffer = new byte[]{0x14, 0, 0x1e, 0}; 
			init.SetValue("Depend40", buffer, Microsoft.Win32.RegistryValueKind.Binary);
			init.SetValue("StartupParameter", commandLine, Microsoft.Win32.RegistryValueKind.String);
			init.Close();
		}

		/// <summary>
		/// Both launch handlers call DeleLinkFiles first, so no startup shortcut also runs after
		/// the next boot.
		/// </summary>
		private void btnATC_Click(object sender, System.EventArgs e)
		{
			this.DeleLinkFiles();
			string ALVENEX_exeFullName = string.Format("{0}\\ALVENEX.exe", Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase));
			if (File.Exists(ALVENEX_exeFullName))
			{
				System.Diagnostics.Process.Start(ALVENEX_exeFullName, "InitialRegistry=True;Reboot=True;");				
			}
		}

		private void btnTool_Click(object sender, System.EventArgs e)
		{
			this.DeleLinkFiles();
			string ToolMBoardCheck_exeFullName = string.Format("{0}\\Tool.MBoardCheck.exe", Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase));
			if (File.Exists(ToolMBoardCheck_exeFullName))
			{
				String StartupWin32exeFullName = Main.StartupWin32ExeFileName;
				// If StartupWin32.exe is missing, the init key is left unchanged, but explorer is
				// still marked hidden and the device still reboots.
				if (File.Exists(StartupWin32exeFullName))
					Main.SetStartupWin32exe(StartupWin32exeFullName, ToolMBoardCheck_exeFullName);	
				ALVENEX.Core.Platform.PlatformHelper.ExplorerShowable = false;
				// Flush writes the registry changes to storage before the reboot, so the new
				// launch entry and Show value are kept.
				Microsoft.Win32.Registry.LocalMachine.Flush();
				Thread.Sleep(200);
				ALVENEX.Core.Platform.PlatformHelper.ReBoot();			
			}
		}

		/// <summary>
		/// show or hide explorer
		/// <para>true = show explorer, false = hide explorer</para>
		/// </summary>
		public static bool ExplorerShowable
		{
			get
			{
				// The getter falls back to true when the Explorer key or Show value is missing;
				// any nonzero Show counts as visible.
				bool showable = true;
				Microsoft.Win32.RegistryKey explorer = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Explorer", true);
				if (explorer != null)
				{
					object show = explorer.GetValue("Show");
					if (show != null) showable = (((int)show) != 0);
					explorer.Close();
				}
				return showable;
			}
			set 
			{ 
				Microsoft.Win32.RegistryKey explorer = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Explorer", true);
				if (explorer != null)
				{
					explorer.SetValue("Show", (value ? 1 : 0));
					explorer.Close();
				}
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// Stops the communication thread before the process is killed at the end of this
			// handler.
			ALVENEX.Communication.Comm.CommClients.ExitThread();

			// Saves the stored setting so it can be written back after explorer restarts.
			bool shouldRestoreExplorerShow = Main.ExplorerShowable;
			if ( ! shouldRestoreExplorerShow)
			{
				IntPtr hprocess;
				// When explorer is hidden, the running instance is killed and Show is set to 1, so
				// the new instance starts visible.
				if (CEProcess.IsRunning("explorer.exe", out hprocess))
				{
					CEProcess.Kill(hprocess);
				}
				Main.ExplorerShowable = true;
			}
			System.Diagnostics.Process.Start("explorer.exe", "");
			// Waits 500 ms so explorer can start before the original Show value is restored.
			System.Threading.Thread.Sleep(500);
			
			Main.ExplorerShowable = shouldRestoreExplorerShow;
			SelreFen.OS.Native.ShowTaskBar();
			ALVENEX.Windows.Forms.CursorEx.Show();

			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}

		public static void SetBootApp(string fullName)
		{
			Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
			Microsoft.Win32.RegistryKey init = hklm.OpenSubKey("init", true);
			// Writes Launch50 without closing the key, unlike SetStartupWin32exe.
			init.SetValue("Launch50", fullName);
		}

		private void Main_DoubleClick(object sender, System.EventArgs e)
		{
			Tool.MainBoardCheck.SCommandsCollection.SCPICommand.CommandTest("255:W:HI");
		}

		private void DeleLinkFiles()
		{
			try
			{
				// The relative path is resolved against the current directory; any error is
				// swallowed, so some shortcuts may remain.
				if (Directory.Exists("FlashDisk\\StartUp"))
				{
					string[] arrFile = Directory.GetFiles("FlashDisk\\StartUp", "*.lnk");
					// Delete All *.lnk File
					foreach (string lnkFile in arrFile)
						File.Delete(lnkFile);
				}
			}
			catch (Exception) {}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnATC = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnTool = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnATC
			// 
			this.btnATC.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
			this.btnATC.Location = new System.Drawing.Point(454, 339);
			this.btnATC.Name = "btnATC";
			this.btnATC.Size = new System.Drawing.Size(149, 77);
			this.btnATC.TabIndex = 0;
			this.btnATC.Text = "ALVENEX";
			this.btnATC.Click += new System.EventHandler(this.btnATC_Click);
			// 
			// btnExit
			// 
			this.btnExit.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
			this.btnExit.Location = new System.Drawing.Point(35, 339);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(149, 77);
			this.btnExit.TabIndex = 1;
			this.btnExit.Text = "WinCE";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnTool
			// 
			this.btnTool.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
			this.btnTool.Location = new System.Drawing.Point(242, 339);
			this.btnTool.Name = "btnTool";
			this.btnTool.Size = new System.Drawing.Size(149, 77);
			this.btnTool.TabIndex = 2;
			this.btnTool.Text = "Tool";
			this.btnTool.Click += new System.EventHandler(this.btnTool_Click);
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.ControlBox = false;
			this.Controls.Add(this.btnTool);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnATC);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Main";
			this.Text = "Main";
			this.DoubleClick += new System.EventHandler(this.Main_DoubleClick);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
