using System;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.IO.Log;
using ALVENEX.SDCControls.Resources;
using ALVENEX.SDCControls.BaseComponent;
using SDCModule;
using SDCModule.SDCSupportModule;
using ALVENEX.SDCControls.Forms;
using System.Runtime.InteropServices;
using ALVENEX.UI.Components;

namespace ALVENEX.SDC
{
    /// <summary>
    /// Process-wide session owner. Set DeviceID and any optional settings, call StartUpSDCModule,
    /// then call RunSDCMainForm only if it returned true.
    /// </summary>
    public class SDCManager : IDisposable
    {
        #region Member Variable

        private static object syncObject                = new object();
        /// <summary>
        /// volatile lets the unlocked first check in Entity see a fully constructed instance
        /// published by another thread.
        /// </summary>
        private static volatile SDCManager entity       = null;

        private ISDCCommunicationSupport commModule;
        private SDCMethodSupport methModule;
        private ISDCLogSupport logModule;
        private DeviceIdentity deviceID;
        private string deviceLanguage;
        private string deviceLibPath;
        private uint waitSDCModuleStartTimeInMS;
        private uint waitSDCModuleCloseTimeInMS;
        private uint waitSDCModuleReadyToCloseTimeInMS;

        protected SDCMainForm sdcMainForm                   = null;
        protected SDCModule.SDCModule sdcModule             = null;
        /// <summary>
        /// The same value is passed to the module's SetUpdatePeriod and to the main form, so both
        /// use one period.
        /// </summary>
        protected int updatePeriod                          = 500;
        /// <summary>
        /// Starting at construction time means response-code messages in the first throttle window
        /// after the manager is created are dropped.
        /// </summary>
        protected DateTime lastResponseCodeDisplayTime      = DateTime.Now;
        protected uint responseCodeErrorSkipSecond          = SDCControlResourceManager.DefaultIgnoreResponseCodeErrorSecond;

        #endregion



        #region Properties
        /// <summary>
        /// Double-checked locking: the lock is taken only while no instance exists, and the second
        /// check stops two threads from both constructing one.
        /// </summary>
        public static SDCManager Entity
        {
            get
            {
                if (entity == null)
                {
                    lock (syncObject)
                    {
                        if (entity == null)
                        {
                            entity = new SDCManager();
                        }
                    }
                }
                return entity;
            }
        }

        public ISDCCommunicationSupport CommModule
        {
            get { return commModule; }
            protected set { commModule = value; }
        }

        public SDCMethodSupport MethModule
        {
            get { return methModule; }
            protected set { methModule = value; }
        }

        public ISDCLogSupport LogModule
        {
            get { return logModule; }
            set { logModule = value; }
        }

        public DeviceIdentity DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public string DeviceLanguage
        {
            get { return deviceLanguage; }
            set { deviceLanguage = value; }
        }

        public string DeviceLibPath
        {
            get { return deviceLibPath; }
            set { deviceLibPath = value; }
        }

        public uint WaitSDCModuleStartTimeInMS
        {
            get { return waitSDCModuleStartTimeInMS; }
            set { waitSDCModuleStartTimeInMS = value; }
        }

        public uint WaitSDCModuleCloseTimeInMS
        {
            get { return waitSDCModuleCloseTimeInMS; }
            set { waitSDCModuleCloseTimeInMS = value; }
        }

        public uint WaitSDCModuleReadyToCloseTimeInMS
        {
            get { return waitSDCModuleReadyToCloseTimeInMS; }
            set { waitSDCModuleReadyToCloseTimeInMS = value; }
        }
        #endregion



        #region Constructor & Destructor(s)
        protected SDCManager()
        {
            DeviceID.clear();
            DeviceLanguage      = string.Empty;
            DeviceLibPath       = string.Empty;

            //--- Default INI value only, no need to set to SDCModule
            WaitSDCModuleCloseTimeInMS = 0;
            // WaitSDCModuleReadyToCloseTimeInMS is left at the uint default of 0. Like these two,
            // 0 means the module's own value is kept.
            WaitSDCModuleStartTimeInMS = 0;

            CommModule          = new SDCCommSupport();
            // Handlers are wired once, at construction. Both response-code events go to the same
            // method and share one throttle.
            CommModule.HandleCommRetrySyncEvent = new HandleCommRetrySyncEventHandler(HandleCommRetry);

            CommModule.NotifyCommErrorResponseCodeSyncEvent   = new NotifyCommErrorResponseCodeSyncEventHandler(NotifyErrorResponseCode);


            CommModule.NotifyErrorResponseCodeSyncEvent   = new NotifyErrorResponseCodeSyncEventHandler(NotifyErrorResponseCode);
            CommModule.NotifyHostNoResponseSyncEvent      = new NotifyHostNoResponseSyncEventHandler(NotifyHostNoResponse);
            CommModule.NotifyUIAbnormalDeviceStatusSyncEvent = new NotifyUIAbnormalDeviceStatusSyncEventHandler(NotifyUIAbnormalDeviceStatus);

            MethModule          = new SDCMethodSupport();
        }
        #endregion



        #region Event Notify to UI related
        /// <summary>
        /// Handler the event when notify the UI update.
        /// </summary>
        /// <param name="messageID">See eUIUpdateMessage</param>
        /// <param name="changedItem">Different return value for different messageID.<P/>
        /// 
        /// The messageID and changedItem as follow:<br/>
        /// * UI_UPDATE_START with changedItem:<br/>
        /// UI_UPDATE_START_DD_TREE        0x10000001<br/>
        /// UI_UPDATE_START_DASHBOARD      0x10000002<br/>
        /// UI_UPDATE_START_ROOT_MENU      0x10000005<br/>
        /// UI_UPDATE_START_CDD_TREE       0x10000011<br/>
        /// UI_UPDATE_START_TDSR           0x10000012<br/>
        /// 
        /// * UI_UPDATE_COMPLETED with changedItem<br/>
        /// UI_UPDATE_COMPLETED_DD_TREE    0x11100001<br/>
        /// UI_UPDATE_COMPLETED_DASHBOARD  0x11100002<br/>
        /// UI_UPDATE_COMPLETED_ROOT_MENU  0x11100005<br/>
        /// UI_UPDATE_COMPLETED_CDD_TREE   0x11100011<br/>
        /// UI_UPDATE_COMPLETED_TDSR       0x11100012<br/>
        /// 
        /// The follows includes method control:<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_MORE with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_MORE      0x10001000<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_OK with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_OK        0x10001001<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_CANCEL with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_CANCEL    0x10001002<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_YES with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_YES       0x10001003<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_NO with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_NO        0x10001004<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_CONT with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_CONT      0x10001005<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_ABORT with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_ABORT     0x10001006<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_IGNORE with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_IGNORE    0x10001007<br/>
        /// * UI_UPDATE_START_METHOD_COMPLETE_RETRY with changedItem<br/>
        /// UI_UPDATE_START_METHOD_COMPLETE_RETRY     0x10001008<br/>
        /// </param>
        protected void NotifyUIUpdateAsyncHelper(uint messageID, uint changedItem)
        {
            // Updates are posted with BeginInvoke, so the form's UI thread runs them and the
            // caller does not wait.
            if ((sdcMainForm != null)
                && (sdcMainForm.IsRunning == true))
            {
                if (sdcMainForm.IsDisposed == false)
                {
                    sdcMainForm.BeginInvoke(
                        new UIThreadDelegate
                           (
                           delegate()
                           {
                               sdcMainForm.NotifyUIUpdate(messageID, changedItem);
                           }// end delegate
                           )
                       );
                }
                else //--- Exit the SDCModule
                {
                    // Once the form is disposed, this handler unsubscribes itself so later updates
                    // stop reaching it. Removing with a new delegate works because delegates
                    // compare equal by target and method.
                    sdcModule.NotifyUIUpdateAsyncEvent -= new NotifyUIUpdateAsyncEventHandler(NotifyUIUpdateAsyncHelper);
                }

            }// end if
        }// NotifyUIUpdateAsyncHelper

        //--- Global event for WINCE Host application, because need to refresh Asset Management and UI View file.
        //--- But, do not refresh on SDCManager & SDCModule global static variable, keep them before user re-login SDCTools again.
        public static event OnZOrderChangedEventHandler OnZOrderChangedEvent = null;

        /// <summary>
        /// Raises the static event so the host application can react. Nothing happens when there
        /// are no subscribers.
        /// </summary>
        protected void SwitchToReference()
        {
            if (OnZOrderChangedEvent != null)
            {
                OnZOrderChangedEvent();
            }
        }// SwitchToReference

        #endregion



        #region Event Handler

        protected void NotifyErrorResponseCode(IntPtr descriptionString)
        {
            String responseCodeTitle    = SDCControlResourceManager.GetString("SDC_Error_Response_Code_Title");
            // The string is copied from the native pointer here, on the calling thread, before the
            // UI post is queued.
            String responseCodeMessage  = Marshal.PtrToStringUni(descriptionString);
            // Response-code boxes are throttled: one is shown only when more than
            // DefaultIgnoreResponseCodeErrorSecond seconds have passed since the last box was
            // queued. For example, with a value of 10 and the last box at t=0, a message at t=8 is
            // dropped and one at t=11 is shown. Empty messages are never shown.
            if (!string.IsNullOrEmpty(responseCodeMessage) && (DateTime.Now - lastResponseCodeDisplayTime).TotalSeconds > SDCControlResourceManager.DefaultIgnoreResponseCodeErrorSecond)
            {

                if ((sdcMainForm != null)
                    && (sdcMainForm.IsRunning == true)
                    && (sdcMainForm.IsDisposed == false))
                {
                    // The throttle clock is stamped here, on the calling thread, when the box is
                    // queued, so messages that arrive while the post waits for the UI thread are
                    // dropped.
                    lastResponseCodeDisplayTime = DateTime.Now;
                    sdcMainForm.BeginInvoke(
                        new ALVENEX.SDCControls.Forms.MethodInvoker(
                            delegate()
                            {
                                IExceptionBox.Show(responseCodeMessage, responseCodeTitle);
                                Application.DoEvents();
                            }
                        ));// end BeginInvoke
                }// end if
            }
        }// NotifyErrorResponseCode



        protected void NotifyUIAbnormalDeviceStatus(IntPtr descriptString, ref bool isIgnoreDeviceStatus, ref uint ignoreCount)
        {
            // The out values are set before the form check, so the caller always gets ignore=true
            // and the default count, whether or not a box is shown.
            isIgnoreDeviceStatus = true;
            ignoreCount = SDCControlResourceManager.DefaultIgnoreAbnormalDeviceStatusCount;

            if ((sdcMainForm != null)
                && (sdcMainForm.IsRunning == true)
                && (sdcMainForm.IsDisposed == false))
            {
                // The string is copied from the native pointer here, on the calling thread, before the
                // UI post is queued.
                String errorDeviceStatusMessage = Marshal.PtrToStringUni(descriptString);
                sdcMainForm.BeginInvoke(
                    new ALVENEX.SDCControls.Forms.MethodInvoker(
                        delegate()
                        {
                            String errorDeviceStatusTitle = SDCControlResourceManager.GetString("SDC_Error_Device_Status_Title");

                            if (!string.IsNullOrEmpty(errorDeviceStatusMessage))
                            {
                                IExceptionBox.Show(errorDeviceStatusMessage, errorDeviceStatusTitle);
                                Application.DoEvents();
                            }

                        }
                    ));// end BeginInvoke

            }// end if
        }// NotifyUIAbnormalDeviceStatus



        /// <summary>
        /// Returns 0 for every command ID.
        /// </summary>
        protected int HandleCommRetry(byte commandID)
        {
            return 0;
        }// HandleCommRetry





        protected void NotifyHostNoResponse(int statusCode)
        {
            String hostNoResponseTitle  = SDCControlResourceManager.GetString("SDC_Host_No_Response_Title");
            String hostNoResponseMessage= SDCControlResourceManager.GetString("SDC_Host_No_Response_Message");

            if ((sdcMainForm != null)
                && (sdcMainForm.IsRunning == true)
                && (sdcMainForm.IsDisposed == false))
            {
                // Communication is disabled and IsRunning cleared before the post is queued. Every
                // other UI notification checks IsRunning, so later callbacks, including another
                // host timeout, skip the form from here on.
                sdcModule.DisableAppCommunicationRequest();
                sdcMainForm.IsRunning = false;

                sdcMainForm.BeginInvoke(
                    new ALVENEX.SDCControls.Forms.MethodInvoker(
                        delegate()
                        {
                            IMessageBox.Show(
                                hostNoResponseMessage,
                                hostNoResponseTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information,
                                5000
                                );

                            // Because the sdcMainForm is null after finishing close SDCTools
                            // Please check null object before using.
                            if ((sdcMainForm != null) && (sdcMainForm.IsDisposed == false))
                            {
                                // This runs later on the UI thread, and by then the session may
                                // already be closed and the form set to null.
                                sdcMainForm.CloseAllForms();
                            }
                        }
                    ));// end BeginInvoke

            }// end if
        }// NotifyHostNoResponse


        #endregion



        #region Dispose related
        /// <summary>
        /// The main form is closed before the module is disposed. isDisposing does not change what
        /// is released.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            LogHelper.WriteInfo(GetType(), "SDCManager dispose");

            if (isDisposing)
            { }

            // Must close the SDCMainForm first.
            if (sdcMainForm != null)
            {
                LogHelper.WriteInfo(GetType(), "SDCManager trigger SDCMainForm dispose");

                sdcMainForm.Close();
                sdcMainForm.Dispose();
                sdcMainForm = null;
            }

            if (sdcModule != null)
            {
                LogHelper.WriteInfo(GetType(), "SDCManager trigger SDCModule dispose");

                // Will PauseSDCModuleMainThreads(); and quit() in SDCModule::Dispose()
                sdcModule.Dispose();
                sdcModule = null;
            }

            // Reset the singleton to default, on next use will reactive it.
            entity = null;
        }// Dispose
        #endregion



        #region StartUpSDCModule, RunSDCMainForm, CloseSDCModule, SystemSleep
        /// <summary>
        /// Use SDCModule to start up SDC module, and in order to get data from real field device.
        /// The SDC module will open the connecting dialog to let user choose the BT device, check the DD file exist,
        /// and then create a thIDDDevice and th derived devices in SDCModule.
        /// *** Failed operation : (1) Invalid device access channel
        /// </summary>
        /// <returns>When true, SDC module has created a hart root branch from parse the DD file, otherwise false.<br/>
        /// * User cannot operate this method repeatable.<br/>
        /// * This method must combine with RunSDCMainForm().<br/>
        /// </returns>
        public bool StartUpSDCModule()
        {
            // Returns false, without showing any dialog, when the module instance is null, either
            // support module is null, or DeviceID is empty.
            bool retVal = false;

            // If did not ParseDD yet, do initial again.
            if (sdcModule == null)
            {
                sdcModule = SDCModule.SDCModule.SDCInstance;
            }

            if (sdcModule != null)
            {
                if ((CommModule != null)
                       && (MethModule != null)
                       && (DeviceID.isEmpty() == false))
                {
                    // Removing before adding keeps a single subscription when StartUpSDCModule is
                    // called more than once.
                    sdcModule.NotifyUIUpdateAsyncEvent -= new NotifyUIUpdateAsyncEventHandler(NotifyUIUpdateAsyncHelper);
                    sdcModule.NotifyUIUpdateAsyncEvent += new NotifyUIUpdateAsyncEventHandler(NotifyUIUpdateAsyncHelper);


                    sdcModule.CommunicationSupport = CommModule;

                    sdcModule.MethodSupport = MethModule;

                    sdcModule.DeviceIdentity = DeviceID;
                    sdcModule.SystemSleepEvent = new SDCModule.SystemSleepEventHandler(SystemSleep);


                    // Let user or UI set Language and DD folder path to SDCModule, then will not override in SDCModule by constructor
                    if (LogModule != null)
                    {
                        sdcModule.LogSupport = LogModule;
                    }

                    // Empty strings and zero times mean "not set". The module then keeps its own
                    // values instead of having them overridden.
                    if (DeviceLanguage != string.Empty)
                    {
                        sdcModule.SDCLanguage = DeviceLanguage;
                    }

                    if (DeviceLibPath != string.Empty)
                    {
                        sdcModule.SDCDDLibraryPath = DeviceLibPath;
                    }

                    if (WaitSDCModuleStartTimeInMS != 0)
                    {
                        sdcModule.WaitSDCModuleStartTimeInMS = WaitSDCModuleStartTimeInMS;
                    }

                    if (WaitSDCModuleCloseTimeInMS != 0)
                    {
                        sdcModule.WaitSDCModuleCloseTimeInMS = WaitSDCModuleCloseTimeInMS;
                    }

                    if (WaitSDCModuleReadyToCloseTimeInMS != 0)
                    {
                        sdcModule.WaitSDCModuleReadyToCloseTimeInMS = WaitSDCModuleReadyToCloseTimeInMS;
                    }

                    sdcModule.SetUpdatePeriod(this.updatePeriod);

                    // Start to parser, in connection dialog.
                    if (LogModule != null)
                    {
                        LogModule.GeneralLog(16, "Parsing DD device...");
                    }
                    // ShowDialog blocks until the connecting dialog closes.
                    using (SDCConnectingForm connForm = new SDCConnectingForm(sdcModule))
                    {
                        ((Form)connForm).ShowDialog();

                        // !!!Remember to do this because of comm. conflict problem!!!
                        // If the abort be trigger, the SDCMainForm will do abort when closing, so we only need to pause SDCModule in this part.
                        sdcModule.SDCModuleOperatingInfo = null;
                        // For pausing the COMM. prior to UriMethod().
                        sdcModule.PauseSDCModuleMainThreads();

                        // The state is read before a possible CloseSDCModule below, which disposes
                        // the module and sets sdcModule to null.
                        if (sdcModule.SDCModuleState == SDCModuleOperatingState.READY_TO_INTERACT)
                        {
                            retVal = true;
                        }

                        //--- User has cancel the ConnectingForm, force to close the SDCModule.
                        if (connForm.IsTerminateThread)
                        {
                            LogHelper.WriteInfo(GetType(), "ConnectingForm terminated thread, sdcmanager close SDCModule");
                            // A cancelled dialog leaves no module behind. The next
                            // StartUpSDCModule fetches SDCInstance again.
                            this.CloseSDCModule();
                        }// end if

                    }// using End
                }// end if

            }// end if

            return retVal;
        }// StartUpSDCModule



        /// <summary>
        /// Unlike Dispose, this keeps the singleton, so the same manager and its settings can start
        /// a new session. Fields are set to null, so calling it twice is harmless.
        /// </summary>
        public void CloseSDCModule()
        {
            LogHelper.WriteInfo(GetType(), "In sdcmanager CloseSDCModule");

            if (sdcMainForm != null)
            {
                LogHelper.WriteInfo(GetType(), "In sdcmanager CloseSDCModule, trigger SDCMainForm close & dispose");

                sdcMainForm.Close();
                sdcMainForm.Dispose();
                sdcMainForm = null;
            }

            if (sdcModule != null)
            {
                LogHelper.WriteInfo(GetType(), "In sdcmanager CloseSDCModule,trigger SDCModule dispose");

                {
                    // Unsubscribing before disposal stops UI updates from being posted to a
                    // session that no longer exists.
                    sdcModule.NotifyUIUpdateAsyncEvent -= new NotifyUIUpdateAsyncEventHandler(NotifyUIUpdateAsyncHelper);
                    // Will PauseSDCModuleMainThreads(); and quit() in SDCModule::Dispose()
                    sdcModule.Dispose();
                    sdcModule = null;
                }
            }
        }// CloseSDCModule



        /// <summary>
        /// Does nothing unless the module is READY_TO_INTERACT, so it only has an effect after
        /// StartUpSDCModule has returned true. Threads are resumed and communication enabled before
        /// the main form opens. ShowDialog then blocks until the user closes the form.
        /// </summary>
        public void RunSDCMainForm()
        {
            // If the state is Ready_To_Interact
            if ((sdcModule != null)
                && (sdcModule.SDCModuleState == SDCModuleOperatingState.READY_TO_INTERACT))
            {
                // Will connect to field device.
                sdcModule.ContinueSDCModuleMainThreads();
                sdcModule.EnableAppCommunicationRequest();

                // Alert, for passing the check code from WINCE host application.
                if (LogModule != null)
                {
                    LogModule.GeneralLog(16, "Creating DD root menus...");
                }

                if (sdcMainForm == null)
                {
                    // The reference callback is set before the form instance is fetched, and it is
                    // cleared again after the dialog closes.
                    SDCMainForm.SwitchToReference = new SwitchToControlEventHandler(SwitchToReference);
                    sdcMainForm = SDCMainForm.SDCMainFormInstance;
                }
                if (sdcMainForm != null)
                {
                    sdcMainForm.updatePeriod = this.updatePeriod;
                    ((Form)sdcMainForm).ShowDialog();

                    if (OnSynchronizeXmlHartParams != null)
                    {
                        OnSynchronizeXmlHartParams(true);
                    }

                    // Clean, must refresh again from WINCE host application, because the user has re-login SDC Tools again.
                    SDCMainForm.SwitchToReference = null;
                    // The form is disposed and forgotten on every exit, so each run gets a fresh
                    // SDCMainForm instance.
                    sdcMainForm.Dispose();
                    sdcMainForm = null;

                    // After terminate SDCConnectingThread, then no more using COMM.
                    sdcModule.PauseSDCModuleMainThreads();

                    if (ucGeneralChannelsViewLite.Entity != null)
                    {
                        ucGeneralChannelsViewLite.Entity.Dispose();
                    }
                }// end if
            }// end if

        }// RunSDCMainForm



        /// <summary>
        /// Passed to the module as its sleep callback, so the module's waits go through
        /// OSThread.Sleep.
        /// </summary>
        public void SystemSleep(int sleepTimeInMS)
        {
            OSThread.Sleep(sleepTimeInMS);
        }// SystemSleep
        #endregion



        #region Public Method
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because Dispose has already released the form and the
            // module.
            GC.SuppressFinalize(this);
        }// Dispose
        #endregion


        #region Event Trigger
        public static event OnSynchronizeXmlHartParamsEventHandler OnSynchronizeXmlHartParams = null;
        /// <summary>
        /// Raises the static sync event on the calling thread. It is a no-op when nobody
        /// subscribes.
        /// </summary>
        public void TriggerOnSynchronizeXmlHartParamsEvent(bool isSynchronizing)
        {
            if (OnSynchronizeXmlHartParams != null)
            {
                OnSynchronizeXmlHartParams(isSynchronizing);
            }
        }
        #endregion

    }// class end
}// namespace end
