/*
 * Implements the ISDCMethodSupport callbacks that let method execution drive the WinForms UI:
 * opening and closing a per-call method dialog, passing it data, showing a method menu, and
 * toggling the "method executing" splash box. Each callback moves onto the thread of the main
 * form's last form through a synchronous Invoke, closes the splash, shows its own UI, then reopens
 * the splash. ConstructMethodDialog registers an event, queues ConstructMethodDialogThread and
 * waits on that event. The worker opens the dialog modally and records it in MethodDialogMaps,
 * where CloseMethodDialog and ShowMethodsData look it up by the same call pointer until the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Text;

using SDCModule;
using SDCModule.SDCSupportModule;
using System.Windows.Forms;
using SelreFen.OS;
using System.Threading;
using SelreFen.IO.Log;
using ALVENEX.UI.Components;
using ALVENEX.SDCControls.Resources;
namespace ALVENEX.SDCControls.Forms
{
    public class SDCMethodSupport : ISDCMethodSupport
    {
        #region Properties
        /// <summary>
        /// Open method dialogs keyed by method call pointer; an entry exists from just before the
        /// dialog is shown modally until it closes, and CloseMethodDialog and ShowMethodsData
        /// depend on it being there.
        /// </summary>
        private Dictionary<IntPtr, SDCMethodDialog> methodDialogMaps;
        /// <summary>
        /// Per-call signal shared between ConstructMethodDialog and its worker; an entry lives only
        /// while ConstructMethodDialog runs, because its finally block removes it.
        /// </summary>
        private Dictionary<IntPtr, AutoResetEvent> methodDialogEvents;
        CloseMethodDialogSyncEventHandler closeMethodDialogSyncEvent;
        public CloseMethodDialogSyncEventHandler CloseMethodDialogSyncEvent
        {
            get { return closeMethodDialogSyncEvent; }
            set { closeMethodDialogSyncEvent = value; }
        }

        VariableChangeWarningSyncEventHandler variableChangeWarningSyncEvent;
        public VariableChangeWarningSyncEventHandler VariableChangeWarningSyncEvent
        {
            get { return variableChangeWarningSyncEvent; }
            set { variableChangeWarningSyncEvent = value; }
        }

        ConstructMethodDialogSyncEventHandler constructMethodDialogSyncEvent;
        public ConstructMethodDialogSyncEventHandler ConstructMethodDialogSyncEvent
        {
            get { return constructMethodDialogSyncEvent; }
            set { constructMethodDialogSyncEvent = value; }
        }

        ConstructMethodMenuSyncEventHandler constructMethodMenuSyncEvent;
        public ConstructMethodMenuSyncEventHandler ConstructMethodMenuSyncEvent
        {
            get { return constructMethodMenuSyncEvent; }
            set { constructMethodMenuSyncEvent = value; }
        }

        ShowMethodsDataSyncEventHandler showMethodsDataSyncEvent;
        public ShowMethodsDataSyncEventHandler ShowMethodsDataSyncEvent
        {
            get { return showMethodsDataSyncEvent; }
            set { showMethodsDataSyncEvent = value; }
        }

        /// <summary>
        /// Not assigned in the constructor, so this handler and GetUIStringSizeSyncEvent stay null
        /// unless a caller sets them.
        /// </summary>
        GetUIImageSizeSyncEventHandler getUIImageSizeSyncEvent;
        public GetUIImageSizeSyncEventHandler GetUIImageSizeSyncEvent
        {
            get { return getUIImageSizeSyncEvent; }
            set { getUIImageSizeSyncEvent = value; }
        }

        GetUIStringSizeSyncEventHandler getUIStringSizeSyncEvent;
        public GetUIStringSizeSyncEventHandler GetUIStringSizeSyncEvent
        {
            get { return getUIStringSizeSyncEvent; }
            set { getUIStringSizeSyncEvent = value; }
        }

        NotifyMethodExecutingEventHandler notifyMethodExecutingEvent;
        public NotifyMethodExecutingEventHandler NotifyMethodExecutingEvent
        {
            get { return notifyMethodExecutingEvent; }
            set { notifyMethodExecutingEvent = value; }
        }
        public Dictionary<IntPtr, SDCMethodDialog> MethodDialogMaps
        {
            get { return methodDialogMaps; }
            set { methodDialogMaps = value; }
        }
        public Dictionary<IntPtr, AutoResetEvent> MethodDialogEvents
        {
            get { return methodDialogEvents; }
            set { methodDialogEvents = value; }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Both dictionaries must exist before any callback runs, because every method here indexes
        /// them without null checks. Six handler properties are bound to this instance's own
        /// methods so they can be invoked through the properties.
        /// </summary>
        public SDCMethodSupport()
        {
            MethodDialogMaps = new Dictionary<IntPtr, SDCMethodDialog>();
            ConstructMethodDialogSyncEvent = ConstructMethodDialog;
            ConstructMethodMenuSyncEvent = ConstructMethodMenu;
            ShowMethodsDataSyncEvent = ShowMethodsData;
            CloseMethodDialogSyncEvent = CloseMethodDialog;
            VariableChangeWarningSyncEvent = VariableChangeWarning;

            MethodDialogEvents = new Dictionary<IntPtr, AutoResetEvent>();

            NotifyMethodExecutingEvent = NotifyMethodExecuting;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Shows a modal warning on the last form's UI thread between closing and reopening the
        /// splash box. Because Invoke is synchronous, the calling thread is blocked until the user
        /// dismisses the box. Does nothing when there is no main form or no last form.
        /// </summary>
        protected void VariableChangeWarning()
        {
            if (SDCMainForm.SDCMainFormInstance != null)
            {
                SDCBaseForm lastForm = SDCMainForm.SDCMainFormInstance.GetLastForm();

                if (lastForm != null)
                {
                    lastForm.Invoke((MethodInvoker)delegate()
                    {
                        // Activate and BringToFront are repeated around each splash and message
                        // box change, keeping the last form in front while popups open and close.
                        lastForm.Activate();
                        lastForm.BringToFront();
                        ALVENEX.UI.Components.ISplashingBox.CloseBox();

                        lastForm.Activate();
                        lastForm.BringToFront();
                        IMessageBox.Show(SDCControlResourceManager.GetString("SDC_Method_Variable_Change_Message"), SDCControlResourceManager.GetString("SDC_Method_Variable_Change_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        lastForm.Activate();
                        lastForm.BringToFront();
                        ALVENEX.UI.Components.ISplashingBox.ShowBox(lastForm, SDCControlResourceManager.GetString("SDC_MethodExecuting_Message"), SDCControlResourceManager.GetString("SDC_MethodExecuting_Title"));
                    });
                }
            }
        }

        /// <summary>
        /// The return value is NORMAL only when the worker's event is signalled within 30 seconds
        /// (30 * 1000 ms) and a dialog is registered under the call. A zero pointer, a failed
        /// queue, a timeout or any exception leaves ERROR. The method waits only for the event, not
        /// for the dialog to close.
        /// </summary>
        public RETURNCODE ConstructMethodDialog(IntPtr currentMethodCall)
        {
            RETURNCODE ret = RETURNCODE.ERROR;

            IntPtr hThread = IntPtr.Zero;
            AutoResetEvent currentEvent = null;
            try
            {
                if (currentMethodCall != IntPtr.Zero)
                {
                    //New construct dialog event.
                    currentEvent = new AutoResetEvent(false);
                    if (currentEvent == null)
                    {
                        LogHelper.WriteFatal(GetType(), "In ConstructMethodDialog constructDialogEvent failed");
                        throw new Exception("ConstructDialogEvent failed");
                    }

                    // The event must be registered before the work item is queued, because the
                    // worker throws if it finds no entry for the call. A second call with a
                    // pointer that is still registered makes Add throw, and the catch turns that
                    // into ERROR.
                    MethodDialogEvents.Add(currentMethodCall, currentEvent);

                    // The dialog is built off the calling thread, and the worker then stays inside
                    // a synchronous Invoke for as long as the dialog is modal.
                    bool asyncResult = ThreadPool.QueueUserWorkItem(ConstructMethodDialogThread, currentMethodCall);
                    bool isSuccess = false;
                    if (asyncResult)
                    {
                        //Wait for the result. 
                        isSuccess = currentEvent.WaitOne(30 * 1000, false);
                    }
                    else
                    {
                        LogHelper.WriteFatal(GetType(), string.Format("!!!!!!ConstructMethodDialogThread failed with errorCode {0}!!!!!", Native.GetLastError()));
                    }

                    if (isSuccess)
                    {
                        // If the event was set without the dialog being registered, the indexer
                        // throws KeyNotFoundException; the catch logs it and ERROR is returned.
                        SDCMethodDialog dialog = MethodDialogMaps[currentMethodCall];
                        if (dialog != null)
                        {
                            ret = RETURNCODE.NORMAL;
                        }
                    }
                    else
                    {
                        LogHelper.WriteFatal(GetType(), "Wait for SDCMethodDialog Constructing Timeout,Try Terminate Thread");

                        // On a timeout or a failed queue, any registered dialog entry is dropped,
                        // so later CloseMethodDialog and ShowMethodsData calls no longer find it.
                        if (MethodDialogMaps.ContainsKey(currentMethodCall))
                        {
                            MethodDialogMaps.Remove(currentMethodCall);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteFatal(GetType(), string.Format("ConstructMethodDialog got exception {0}", ex.ToString()));
            }
            finally
            {
                // This cleanup runs on every path: the event entry is removed and the event
                // closed, so the entry never outlives this call.
                if (currentMethodCall != IntPtr.Zero && MethodDialogEvents.ContainsKey(currentMethodCall))
                {
                    MethodDialogEvents.Remove(currentMethodCall);
                }

                if (currentEvent != null)
                {
                    currentEvent.Close();
                    currentEvent = null;
                }

                if (hThread != IntPtr.Zero)
                {
                    bool closeResult = Native.CloseHandle(hThread);
                }
            }

            return ret;
        }

        /// <summary>
        /// Thread-pool entry point; parameter is the boxed call pointer queued by
        /// ConstructMethodDialog. It finds that call's event, then on the last form's UI thread
        /// closes the splash, creates an SDCMethodDialog with the pointer and event, registers it
        /// and shows it modally. If there is no main form or no last form, nothing here signals the
        /// event, so ConstructMethodDialog times out after 30 seconds.
        /// </summary>
        public void ConstructMethodDialogThread(object parameter)
        {
            SDCMethodDialog currentDialogUI = null;
            AutoResetEvent currentEvent = null;
            IntPtr currentMethodCall = IntPtr.Zero;

            try
            {
                // Unboxing throws InvalidCastException for anything other than an IntPtr, and the
                // catch below logs it.
                currentMethodCall = (IntPtr)parameter;
                if (currentMethodCall != IntPtr.Zero)
                {
                    if (MethodDialogEvents.ContainsKey(currentMethodCall))
                    {
                        currentEvent = MethodDialogEvents[currentMethodCall];
                        if (currentEvent == null)
                        {
                            LogHelper.WriteFatal(GetType(), "currentEvent got Null(position: ConstructMethodDialogThread)");
                            throw new Exception("currentEvent got null(position: ConstructMethodDialogThread)");
                        }
                    }
                    else
                    {
                        LogHelper.WriteFatal(GetType(), "Failed to get currentEvent in MethodDialogEvents(position: ConstructMethodDialogThread)");
                        throw new Exception("currentEvent not exist in MethodDialogEvents(position: ConstructMethodDialogThread)");
                    }

                    if (SDCMainForm.SDCMainFormInstance != null)
                    {
                        SDCBaseForm lastForm = SDCMainForm.SDCMainFormInstance.GetLastForm();

                        if (lastForm != null)
                        {
                            // Invoke runs the delegate on the form's thread and blocks this pool
                            // thread until the dialog has closed and the splash has been reopened.
                            lastForm.Invoke((MethodInvoker)delegate()
                            {
                                lastForm.Activate();
                                lastForm.BringToFront();
                                ALVENEX.UI.Components.ISplashingBox.CloseBox();

                                lastForm.Activate();
                                lastForm.BringToFront();

                                using (currentDialogUI = new SDCMethodDialog(currentMethodCall, currentEvent))
                                {
                                    if (currentDialogUI != null)
                                    {
                                        // Registering before ShowDialog lets CloseMethodDialog and
                                        // ShowMethodsData reach the dialog while it is modal. A
                                        // pointer that is already registered makes Add throw, and
                                        // Invoke passes that exception back to this thread.
                                        MethodDialogMaps.Add(currentMethodCall, currentDialogUI);

                                        currentDialogUI.ShowDialog();

                                        // Once the dialog closes, its entry is removed, so lookups
                                        // by this pointer fail until a new dialog is constructed.
                                        if (currentMethodCall != IntPtr.Zero && MethodDialogMaps.ContainsKey(currentMethodCall))
                                        {
                                            MethodDialogMaps.Remove(currentMethodCall);
                                        }

                                        lastForm.Activate();
                                        lastForm.BringToFront();
                                        // Reopens the executing splash that was closed before the
                                        // dialog opened.
                                        ALVENEX.UI.Components.ISplashingBox.ShowBox(lastForm, SDCControlResourceManager.GetString("SDC_MethodExecuting_Message"), SDCControlResourceManager.GetString("SDC_MethodExecuting_Title"));
                                    }
                                    else
                                    {
                                        LogHelper.WriteError(GetType(), "new SDCMethodDialog failed");
                                        currentEvent.Set();
                                    }
                                }
                            });
                        }
                    }

                    currentDialogUI = null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteFatal(GetType(), string.Format("In ConstructMethodDialogThread, got exception {0}", ex.ToString()));

                // Cleanup on failure drops the map entry and disposes the dialog; a second failure
                // here is only logged.
                try
                {
                    if (currentMethodCall != IntPtr.Zero && MethodDialogMaps.ContainsKey(currentMethodCall))
                    {
                        MethodDialogMaps.Remove(currentMethodCall);
                    }

                    if (currentDialogUI != null)
                    {
                        currentDialogUI.Close();
                        currentDialogUI.Dispose();
                        currentDialogUI = null;
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteFatal(GetType(), string.Format("In ConstructMethodDialogThread Catch, got another exception {0}", ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Asks the registered dialog to close itself by invoking its CloseMethodDialogEvent on the
        /// dialog's UI thread with the call pointer. An unknown or already removed pointer makes
        /// the indexer throw KeyNotFoundException, which is caught and logged, so nothing else
        /// happens.
        /// </summary>
        public void CloseMethodDialog(IntPtr currentMethodCall)
        {
            try
            {
                if (currentMethodCall != IntPtr.Zero)
                {
                    SDCMethodDialog dialog = MethodDialogMaps[currentMethodCall];
                    if (dialog != null && dialog.CloseMethodDialogEvent != null)
                    {
                        dialog.Invoke(dialog.CloseMethodDialogEvent, currentMethodCall);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteFatal(GetType(), string.Format("In CloseMethodDialog, got exception {0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Forwards the display and user-input pointers to the call's open dialog on its UI thread
        /// and blocks until that handler returns. There is no catch here, so a pointer with no open
        /// dialog throws KeyNotFoundException to the caller.
        /// </summary>
        public void ShowMethodsData(IntPtr curretMethodCall, IntPtr showData, IntPtr userInputData)
        {
            if (curretMethodCall != IntPtr.Zero)
            {
                SDCMethodDialog dialog = MethodDialogMaps[curretMethodCall];
                if (dialog != null && dialog.ShowMethodsDataSyncEvent != null)
                {
                    dialog.Invoke(dialog.ShowMethodsDataSyncEvent, curretMethodCall, showData, userInputData);
                }
            }
        }

        /// <summary>
        /// All three pointers must be non-zero. Builds the menu data for the call, then on the last
        /// form's UI thread replaces the splash with a modal SDCMethodMenu; if InitialForm returns
        /// false, the menu is not shown. Because Invoke is synchronous, ret is assigned before it
        /// is returned, and menuData is disposed only after the menu has closed.
        /// </summary>
        public RETURNCODE ConstructMethodMenu(IntPtr currentMethodCall, IntPtr showData, IntPtr userInputData)
        {
            // ret stays ERROR unless the menu is shown.
            RETURNCODE ret = RETURNCODE.ERROR;

            if (currentMethodCall != IntPtr.Zero &&
                showData != IntPtr.Zero &&
                userInputData != IntPtr.Zero)
            {
                using (SDCModule.SDCDrawClass.SDCMethodMenuData menuData = new SDCModule.SDCDrawClass.SDCMethodMenuData(currentMethodCall, null))
                {
                    if (menuData != null)
                    {
                        if (SDCMainForm.SDCMainFormInstance != null)
                        {
                            SDCBaseForm lastForm = SDCMainForm.SDCMainFormInstance.GetLastForm();

                            if (lastForm != null)
                            {
                                lastForm.Invoke((MethodInvoker)delegate()
                                {
                                    lastForm.Activate();
                                    lastForm.BringToFront();
                                    ALVENEX.UI.Components.ISplashingBox.CloseBox();

                                    lastForm.Activate();
                                    lastForm.BringToFront();
                                    // Processes pending window messages before the modal menu
                                    // takes over the UI thread.
                                    Application.DoEvents();

                                    using (SDCMethodMenu menu = new SDCMethodMenu(menuData, showData, userInputData))
                                    {
                                        if (menu != null && menu.InitialForm())
                                        {
                                            menu.ShowDialog();
                                            ret = RETURNCODE.NORMAL;

                                            lastForm.Activate();
                                            lastForm.BringToFront();
                                            ALVENEX.UI.Components.ISplashingBox.ShowBox(lastForm, SDCControlResourceManager.GetString("SDC_MethodExecuting_Message"), SDCControlResourceManager.GetString("SDC_MethodExecuting_Title"));
                                            Application.DoEvents();
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A true argument shows the executing splash with the last form's layout suspended; false
        /// closes the splash and resumes layout. SuspendLayout nests, so each true call needs a
        /// matching false call. For example, two true calls followed by one false call leave layout
        /// still suspended.
        /// </summary>
        public void NotifyMethodExecuting(bool isShowNotifyForm)
        {
            if (isShowNotifyForm)
            {
                if (SDCMainForm.SDCMainFormInstance != null)
                {
                    SDCBaseForm lastForm = SDCMainForm.SDCMainFormInstance.GetLastForm();
                    if (lastForm != null)
                    {
                        lastForm.Invoke((MethodInvoker)delegate()
                        {
                            lastForm.Activate();
                            lastForm.BringToFront();
                            ALVENEX.UI.Components.ISplashingBox.CloseBox();
                            // Also closes any message box shown through IMessageBox before the
                            // splash opens.
                            IMessageBox.CloseMessageBox();

                            lastForm.Activate();
                            lastForm.BringToFront();
                            lastForm.SuspendLayout();
                            ALVENEX.UI.Components.ISplashingBox.ShowBox(lastForm, SDCControlResourceManager.GetString("SDC_MethodExecuting_Message"), SDCControlResourceManager.GetString("SDC_MethodExecuting_Title"));
                        });
                    }
                }
            }
            else
            {
                if (SDCMainForm.SDCMainFormInstance != null)
                {
                    SDCBaseForm lastForm = SDCMainForm.SDCMainFormInstance.GetLastForm();
                    if (lastForm != null)
                    {
                        lastForm.Invoke((MethodInvoker)delegate()
                        {
                            lastForm.Activate();
                            lastForm.BringToFront();
                            ALVENEX.UI.Components.ISplashingBox.CloseBox();

                            lastForm.Activate();
                            lastForm.BringToFront();
                            lastForm.ResumeLayout();
                        });
                    }
                }
            }
        }
        #endregion
    }
}
