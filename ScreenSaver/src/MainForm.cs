/*
 * Shows a full-screen black form with a clock, a date and a text value read from a 64-byte named
 * shared memory block, while the value label bounces around the screen. The constructor opens the
 * shared memory and starts a background thread. After one second that thread turns on both timers
 * on the UI thread, then blocks on a named event and shuts the application down once the event is
 * signalled. readingTimer refreshes the clock, date and value every 1000 ms, and floatingTimer
 * moves the value label every 200 ms. Exit stops the timers and releases the event handle and
 * shared memory before ending the message loop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.OS.IPC;

namespace ScreenSaver
{
    public class MainForm : Form
    {
        public const string ScreenSaverMemoryMappedFileName = "ATC_ScreenSaverMemoryFile";
     
        /// <summary>
        /// These are pixels moved per floatingTimer tick, so at 200 ms per tick the label travels
        /// 30 px/s horizontally and 20 px/s vertically.
        /// </summary>
        const int X_STEP = 6;
        const int Y_STEP = 4;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer floatingTimer;
        private ucLabel lblValue;
        private System.Windows.Forms.Timer readingTimer;
        private ucLabel lblTime;
        private ucLabel lblDate;
        
        MemoryMappedFile memFile = null;
        MemoryMappedReader screenSaverMemReader = null;

        Random random = new Random();
        /// <summary>
        /// BackgroundProc waits on this handle and Exit closes it.
        /// </summary>
        IntPtr hEventUserActive = Native.OpenEvent(0x1F0003u, false, "PowerManager/UserActivity_Active");

        /// <summary>
        /// Each value is +1 or -1 and is flipped by floatingTimer_Tick when the label reaches an
        /// edge.
        /// </summary>
        int xDir = 1, yDir = 1;

        public MainForm()
        {
            InitializeComponent();

            memFile = new MemoryMappedFile(ScreenSaverMemoryMappedFileName, 64);
            screenSaverMemReader = new MemoryMappedReader(memFile, 0, 64);

            lblTime.Font = new Font("Arial", 13F, FontStyle.Bold);
            lblDate.Font = new Font("Arial", 9F, FontStyle.Regular);

            this.BackColor = Color.Black;            
            lblValue.Text = string.Empty;            

            // The start position is random but keeps the whole label inside the client area.
            lblValue.Location = new Point(random.Next(0, this.Width - lblValue.Width), random.Next(0, this.Height - lblValue.Height));

            // The wait in BackgroundProc blocks, so it runs off the UI thread, and IsBackground
            // lets the process end without joining it.
            Thread thr = new Thread(BackgroundProc);
            thr.IsBackground = true;
            thr.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void BackgroundProc()
        {
            Thread.Sleep(1000);
            // The timers are Windows Forms timers, so they are switched on through the UI-thread
            // helper rather than directly from this thread.
            UIHelper.UIThreadSafe(this, delegate
            {                
                readingTimer.Enabled = true;
                floatingTimer.Enabled = true;
            });

            // This waits with no timeout, and only a WAIT_OBJECT_0 result calls Exit.
            if (Native.WaitForSingleObject(hEventUserActive, -1) == Native.WAIT_OBJECT_0)
            {
                Exit();                
            }
        }

        private void Exit()
        {
            readingTimer.Enabled = false;
            floatingTimer.Enabled = false;

            if (hEventUserActive != IntPtr.Zero)
            {
                Native.CloseHandle(hEventUserActive);
                hEventUserActive = IntPtr.Zero;
            }

            if (screenSaverMemReader != null)
            {
                screenSaverMemReader.Dispose();
                screenSaverMemReader = null;
            }
            if (memFile != null)
            {
                memFile.Dispose();
                memFile = null;
            }

            Application.Exit();
        }
        
        private void floatingTimer_Tick(object sender, EventArgs e)
        {
            // x loc
            int x = lblValue.Left + X_STEP * xDir;
            // When the label passes an edge it is clamped to that edge and its direction reverses.
            // For example, Left 2 with xDir -1 gives x -4, which becomes 0 with xDir 1, so the
            // next tick moves it to 6.
            if (x < 0)
            {
                x = 0;
                xDir = 1;
            }
            else if (x > this.Width - lblValue.Width)
            {
                x = this.Width - lblValue.Width;
                xDir = -1;
            }

            // y loc
            int y = lblValue.Top + Y_STEP * yDir;
            if (y < 0)
            {
                y = 0;
                yDir = 1;
            }
            else if (y > this.Height - lblValue.Height)
            {
                y = this.Height - lblValue.Height;
                yDir = -1;
            }

            lblValue.Location = new Point(x, y);
        }

        private void readingTimer_Tick(object sender, EventArgs e)
        {
            lblTime.Text = DateTime.Now.ToString("HH:mm");
            lblDate.Text = DateTime.Now.ToShortDateString();

            lblTime.Invalidate();
            lblDate.Invalidate();

            string s = string.Empty;

            try
            {
                if (screenSaverMemReader != null)
                {
                    byte[] recv = screenSaverMemReader.Read();
                    // Byte 0 holds the text length and the UTF-8 text starts at byte 1. Only
                    // lengths 2 to 127 are decoded, so recv[0] = 6 reads bytes 1 to 6, and any
                    // other length leaves the label empty.
                    if (recv != null && recv.Length > 1 && recv[0] > 1 && recv[0] < 128)
                    {
                        s = System.Text.Encoding.UTF8.GetString(recv, 1, recv[0]);
                    }
                }
            }
            catch
            {
                // Any failure while reading or decoding shows this placeholder and shuts the
                // application down.
                s = "########";
                Exit();
            }

            lblValue.Text = s;
            lblValue.Invalidate();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Setting TopMost keeps the form above other windows.
            this.TopMost = true;
        }

        #region Form Generated Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.floatingTimer = new System.Windows.Forms.Timer();
            this.lblValue = new ScreenSaver.ucLabel();
            this.readingTimer = new System.Windows.Forms.Timer();
            this.lblTime = new ScreenSaver.ucLabel();
            this.lblDate = new ScreenSaver.ucLabel();
            this.SuspendLayout();
            // 
            // floatingTimer
            // 
            this.floatingTimer.Interval = 200;
            this.floatingTimer.Tick += new System.EventHandler(this.floatingTimer_Tick);
            // 
            // lblValue
            // 
            this.lblValue.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Bold);
            this.lblValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(133)))), ((int)(((byte)(251)))));
            this.lblValue.Location = new System.Drawing.Point(121, 168);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(331, 85);
            this.lblValue.TabIndex = 0;
            this.lblValue.Text = "0.0000";
            // 
            // readingTimer
            // 
            this.readingTimer.Interval = 1000;
            this.readingTimer.Tick += new System.EventHandler(this.readingTimer_Tick);
            // 
            // lblTime
            // 
            this.lblTime.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblTime.Location = new System.Drawing.Point(4, 11);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(80, 20);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "00:00";
            // 
            // lblDate
            // 
            this.lblDate.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblDate.Location = new System.Drawing.Point(4, 31);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(80, 16);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "0000/00/00";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblTime);
            this.Name = "MainForm";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
