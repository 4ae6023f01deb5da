using System;
using System.Text;
using System.Windows.Forms;
using ALVENEX.SDCControls.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.SDCControls.Resources;
using System.Drawing;
using ALVENEX.Resources;
using SelreFen.OS;
using System.Threading;
using SelreFen.IO.Log;
using SDCModule;
#if PocketPC
using SelreFen.OS;
#endif

namespace ALVENEX.SDCControls.Forms
{
    public class SDCConnectingForm : ALVENEX.Windows.Forms.ucForm
    {
        #region member field
        private SDCModule.SDCModule sdcModule = null;
        private ALVENEX.Windows.Forms.ucPictureBox picMsgIcon;
        private ALVENEX.Windows.Forms.ucButton btnCancel;
        private ALVENEX.Windows.Forms.ucProgressBar progressBar;
        private ALVENEX.Windows.Forms.ucAnimation animationBox;
        private MessageBoxIcon icon;
        private System.Windows.Forms.Timer closeTimer;
        private int closeCount = 20;
        private Thread sdcModuleStartingThread;
        private string _title = string.Empty;
        private string _message = string.Empty;
        private Rectangle _messageRectangle = new Rectangle(90, 75, 420, 60);
        private Font _messageFont = null;
        private DialogResult buttonClickResult;
        #endregion

        #region member property
        private bool userCancel = false;
        public bool IsUserCancel
        {
            get { return userCancel; }
            set { userCancel = value; }
        }
        private bool terminateThread = false;
        public bool IsTerminateThread
        {
            get { return terminateThread; }
            protected set { terminateThread = value; }
        }
        #endregion

        #region constructor
        public SDCConnectingForm(SDCModule.SDCModule sdcInstance)
        {
            sdcModule = sdcInstance;
            InitializeComponent();

            this.SuspendLayout();
            buttonClickResult = DialogResult.None;
            this.BackColor = ThemesManager.Theme.MsgBoxWorkspaceBackClr;
            this.ForeColor = ThemesManager.Theme.MsgBoxForeClr;
            picMsgIcon.ImageDrawingMode = default(ImageDrawingMode);

            _title = SDCControlResourceManager.GetString("ATC_SDC_HART_Setup");
            _message = SDCControlResourceManager.GetString("ATC_SDC_Connecting_Message");
            _messageFont = new System.Drawing.Font(this.Font.Name, 14F, System.Drawing.FontStyle.Bold);

            //shrink the message font until the message fits
            if (!string.IsNullOrEmpty(_message))
            {
                Size textSize = Native.MeasureString(this.Handle, _message, _messageRectangle, _messageFont);
                if (textSize.Height > _messageRectangle.Height)
                {
                    if (textSize.Height > Screen.PrimaryScreen.Bounds.Height - 200)
                    {
                        for (float fontSize = _messageFont.Size; fontSize > 0F; fontSize -= 0.5F)
                        {
                            Font smallerFont = new System.Drawing.Font(_messageFont.Name, fontSize, _messageFont.Style);
                            _messageFont.Dispose();
                            _messageFont = smallerFont;
                            textSize = Native.MeasureString(this.Handle, _message, _messageRectangle, _messageFont);
                            if (textSize.Height <= Screen.PrimaryScreen.Bounds.Width - 200)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
            btnCancel.Top = this.Height - btnCancel.Height - 10;
            btnCancel.LocalizableTextKeyword = "ATC_Cancel";
            btnCancel.Visible = true;
            btnCancel.Left = (this.Width - btnCancel.Width) / 2;

            closeTimer = new System.Windows.Forms.Timer();
            this.ResumeLayout(false);
        }
        #endregion

        #region private method implementation
        private void InitializeComponent()
        {
            this.picMsgIcon = new ALVENEX.Windows.Forms.ucPictureBox();

            this.btnCancel = new ALVENEX.Windows.Forms.ucButton();
            this.progressBar = new ALVENEX.Windows.Forms.ucProgressBar();
            this.animationBox = new ALVENEX.Windows.Forms.ucAnimation();
            this.SuspendLayout();

            this.animationBox.Location = new System.Drawing.Point(15, 76);
            this.animationBox.Name = "animationBox";
            this.animationBox.Size = new System.Drawing.Size(60, 60);
            this.animationBox.TabIndex = 1;
            this.animationBox.Visible = true;
            this.animationBox.BackColor = ThemesManager.Theme.MsgBoxWorkspaceBackClr;

            // 
            // picMsgIcon
            // 
            this.picMsgIcon.Image = ImagesManager.MessageInfo;
            this.picMsgIcon.Location = new System.Drawing.Point(15, 76);
            this.picMsgIcon.Name = "picMsgIcon";
            this.picMsgIcon.Size = new System.Drawing.Size(60, 60);
            this.picMsgIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMsgIcon.TabIndex = 3;
            this.picMsgIcon.Visible = false;

            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.LocalizableTextKeyword = "ATC_Cancel";
            this.btnCancel.Location = new System.Drawing.Point(80, 222);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 50);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TransParent = false;
            this.btnCancel.BackColor = ThemesManager.Theme.MsgBoxBackClr;

            this.btnCancel.Tapped += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.Enabled = true;

            // 
            // progressBar
            // 
            this.progressBar.DisplayFormat = DisplayFormat.Percentage;
            this.progressBar.Location = new System.Drawing.Point(75, 172);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 30);
            this.progressBar.TabIndex = 2;
            this.progressBar.BackColor = ThemesManager.Theme.MsgBoxWorkspaceBackClr;

            // 
            // SDCConnectingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F,96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(510, 275);
            this.Controls.Add(this.animationBox);
            this.Controls.Add(this.picMsgIcon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SDCConnectingForm";
            this.Text = "SDCConnectingForm";
            this.ResumeLayout(false);
        }

        //setup up before start thread
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            if (sdcModule != null && sdcModule.SDCModuleState == SDCModuleOperatingState.Started)
            {
                //back to detecting form to do other thing during sdc module operating
                this.DialogResult = DialogResult.Cancel;
            }
            else if (buttonClickResult == DialogResult.Abort)
            {
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                IsUserCancel = true;
                _title = SDCControlResourceManager.GetString("SDC_Disconnect_Title");
                _message = SDCControlResourceManager.GetString("SDC_Disconnect_Message");

                btnCancel.Enabled = false;
                picMsgIcon.Image = ImagesManager.MessageError;
                picMsgIcon.Visible = true;
                progressBar.Visible = false;
                animationBox.Visible = true;
                closeTimer.Tick += new EventHandler(this.CloseMonitor);
                closeTimer.Interval = 1000;
                closeTimer.Enabled = true;

                this.Refresh();
            }
        }

        //the finish point
        protected void CloseMonitor(System.Object sender, System.EventArgs e)
        {
            LogHelper.WriteInfo(this.GetType(), string.Format("CloseMonitor count{0}", closeCount));
            if (closeCount-- < 0)
            {
                LogHelper.WriteFatal(this.GetType(), "SDCConnectingForm no response, will force starting thread terminated");
                if (sdcModuleStartingThread != null)
                {
                    this.IsTerminateThread = true;
                    try
                    {
                        sdcModuleStartingThread.Abort();
                        sdcModuleStartingThread = null;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteFatal(this.GetType(), string.Format("SDCConnectingForm terminate thread got exception {0}", ex.ToString()));
                    }
                    finally
                    {
                        LogHelper.WriteFatal(this.GetType(), "SDCConnectingForm terminate thread over");
                        this.DialogResult = DialogResult.Cancel;
                    }
                }
                else
                {
                    LogHelper.WriteFatal(this.GetType(), "SDCConnectingForm starting thread is null");
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        //setup when display this form
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (sdcModule != null)
            {
                sdcModule.SDCModuleOperatingInfo = new SDCModuleOperatingInfoEventHandler(this.UpdateSDCStartingUpInfo);
                if (!sdcModule.RunStartSDCModuleThread())
                {
                    LogHelper.WriteFatal(this.GetType(), "SDCConnectingForm start SDCModuleThread failed");
                    this.Close();
                }
            }
            else
            {
                LogHelper.WriteFatal(this.GetType(), "SDCConnectingForm OnLoad no SDCModule");
                this.Close();
            }
        }

        //whole page paint
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Color backClr = ThemesManager.Theme.MsgBoxBackClr;
            Bitmap bmpBuffer = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmpBuffer);
            g.Clear(backClr);

            Rectangle titleRectangle = new Rectangle(0, 0, this.Width, 55);
            Rectangle messageRectangle = new Rectangle(2, 55, this.Width - 4, this.Height - 55 - 2);
            Brush brush = new SolidBrush(ThemesManager.Theme.MsgBoxWorkspaceBackClr);
            g.FillRectangle(brush, messageRectangle);
            brush.Dispose();

            StringFormat sf = new StringFormat();

            //draw title
            if (!string.IsNullOrEmpty(_title))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                
                Font titleFont = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);

                Brush titleBrush = new SolidBrush(this.ForeColor);
                g.DrawString(_title, titleFont, titleBrush, titleRectangle, sf);
                titleBrush.Dispose();
                titleFont.Dispose();
            }

            //draw message
            if (!string.IsNullOrEmpty(_message))
            {

                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;
                sf.FormatFlags = StringFormatFlags.NoClip;
                Brush messageBrush = new SolidBrush(ThemesManager.Theme.MsgBoxMsgClr);
                g.DrawString(_message, _messageFont, messageBrush, _messageRectangle, sf);
                messageBrush.Dispose();
            }

            e.Graphics.DrawImage(bmpBuffer, 0, 0);
            g.Dispose();
            bmpBuffer.Dispose();
        }
        
        //sdc module update info invoke thread to update
        public void UpdateSDCStartingUpInfo(uint errorCode, uint warningCode, uint progress, ref bool isUserCancel, SDCModule.SDCModuleOperatingState state)
        {
            isUserCancel = IsUserCancel;

            //sdc module has problem
            this.Invoke(new MethodInvoker(delegate
            {
                if (!this.IsDisposed)
                {
                    //failed start
                    if (state == SDCModuleOperatingState.Error)
                    {
                        if (errorCode > 0)
                        {
                            this.picMsgIcon.Image = ImagesManager.MessageError;
                            this.picMsgIcon.Visible = true;
                            this.animationBox.Visible = false;

                            this._title = SDCControlResourceManager.GetString("SDC_Start_Failed_Title");
                            this._message = SDCControlResourceManager.GetSDCModuleErrorString(errorCode);
                            this.buttonClickResult = DialogResult.Abort;

                            this.btnCancel.LocalizableTextKeyword = "ATC_Done";
                            this.btnCancel.Enabled = true;
                            this.progressBar.Visible = false;

                            LogHelper.WriteFatal(this.GetType(), string.Format("SDCConnectingForm start failed with message {0}", _message));
                        }
                    }

                    //start has warning
                    if (state == SDCModuleOperatingState.Idle && !this.IsUserCancel)
                    {
                        if (warningCode > 0)
                        {
                            this.animationBox.Visible = true;

                            IMessageBox.Show(SDCControlResourceManager.GetSDCModuleWarningString(warningCode), 
                                SDCControlResourceManager.GetString("ATC_SDC_DDFile_Title"), 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Warning);
                        }
                        else if (errorCode>0)
                        {
                            IMessageBox.Show(SDCControlResourceManager.GetSDCModuleErrorString(errorCode),
                                SDCControlResourceManager.GetString("ATC_SDC_DDFile_Title"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            this.progressBar.Visible = false;
                            LogHelper.WriteFatal(this.GetType(), string.Format("SDCConnectingForm start failed with message {0}", SDCControlResourceManager.GetSDCModuleErrorString(errorCode)));
                        }
                        else
                        {
                            if((progress>0)&&(progress > this.progressBar.Value))
                            {
                                this.progressBar.Value = progress;
                            }
                        }
                    }

                    //successfully started
                    if (state == SDCModuleOperatingState.Started)
                    {
                        this.progressBar.Value = progress;
                       
                        this.DialogResult = DialogResult.OK;
                    }
                    
                    this.Refresh();
                }
            }
            ));

            return;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.closeTimer.Enabled = false;
            base.OnClosing(e);
        }
        #endregion
    }
}
