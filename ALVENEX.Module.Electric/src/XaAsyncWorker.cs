/*
 * Runs queued XAsyncCall items on one background thread. AddA appends a call and sets listEvent.
 * The thread loop waits on that event, handles only the head of the list through DoCalls, then
 * sleeps for Interval before looking again. Calls that still need calling go back to the tail, so
 * the list is worked through in turn. PauseThread and ClearListA reset the event, and the loop
 * then blocks until AddA or RestartThread sets it. List access goes through the list's SyncRoot
 * lock, but callbacks run outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelreFen.OS.Async;

#pragma warning disable 1591
#pragma warning disable 1572
#pragma warning disable 1573
#pragma warning disable 1571
namespace ALVENEX.Module.Electric
{
    public class XaAsyncWorker
    {
        private LinkedList<SelreFen.OS.Async.XAsyncCall> callListA = new LinkedList<SelreFen.OS.Async.XAsyncCall>();
        private ManualResetEvent listEvent = new ManualResetEvent(false);
        private Thread asyncThread = null;
        /// <summary>
        /// This is the pause in milliseconds after every pass, 200 by default. It is read on each
        /// pass, so a change applies to the next sleep.
        /// </summary>
        private int interval = 200;
        
        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        private bool isStart = false;
        public bool IsStart
        {
            get { return isStart; }
        }

        public XaAsyncWorker()
        {
        }

        public void AddA(XAsyncCall call)
        {
            if (call != null)
            {
                LinkedListNode<XAsyncCall> node = new LinkedListNode<XAsyncCall>(call);
                if (node != null)
                {
                    // The append and Set share one lock with ClearListA's clear and Reset, so a
                    // call added after a clear always leaves the event set.
                    lock (((System.Collections.ICollection)callListA).SyncRoot)
                    {
                        callListA.AddLast(node);
                        listEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// 清除executeListA中的所有与
        /// </summary>
        public void ClearListA()
        {
            if (callListA.Count > 0)
            {
                lock (((System.Collections.ICollection)callListA).SyncRoot)
                {
                    callListA.Clear();
                    // After the Reset, the loop blocks at WaitOne on its next pass until AddA or
                    // RestartThread sets the event again.
                    listEvent.Reset();
                }
            }
        }
        
        /// <summary>
        /// 清除A列表
        /// </summary>
        public void ClearList()
        {
            ClearListA();
        }
        
        /// <summary>
        /// 线程操作
        /// </summary>
        private void ThreadProcess()
        {
            int count = 0;
            while (true)
            {
                System.Windows.Forms.Application.DoEvents();
                // Once set, the event stays set, so the loop keeps passing every Interval even
                // after the list empties. Only a Reset makes it wait here.
                listEvent.WaitOne();
                lock (((System.Collections.ICollection)callListA).SyncRoot)
                {
                    count = callListA.Count;
                }
                // One call runs per pass. For example, with three queued calls and Interval 200,
                // each call runs roughly every 600 ms plus callback time.
                if (count > 0)
                {
                    DoCalls(callListA);
                }
                Thread.Sleep(interval);
            }
        }

        /// <summary>
        /// 暂停线程
        /// </summary>
        public void PauseThread()
        {
            // A pass already past WaitOne still finishes, and a later AddA sets the event again.
            listEvent.Reset();
        }

        /// <summary>
        /// 重启线程
        /// </summary>
        public void RestartThread()
        {
            int pendingCount = 0;
            lock (((System.Collections.ICollection)callListA).SyncRoot)
            {
                pendingCount = callListA.Count;
            }
            // The event is set only when calls are pending, so restarting an empty worker leaves
            // it blocked.
            if (pendingCount > 0)
                listEvent.Set();
        }

        private static void DoCalls(LinkedList<XAsyncCall> callList)
        {
            //获取队列第一个元素
            XAsyncCall call = null;
            LinkedListNode<XAsyncCall> node = null;
            bool result = false;

            lock (((System.Collections.ICollection)callList).SyncRoot)
            {
                // The head is taken under the lock but run outside it, so AddA is not held up
                // while a callback executes.
                node = callList.First;
                if (node != null) call = node.Value;
            }
                        
            if (call != null)
            {
                //需要调用下位机        
                if (call.RequiredToCall)
                {
                    // The result starts as Succeed, so a call without a CallBack counts as done.
                    // Only Cancel or an exception makes it fail.
                    XAsyncCallResult innerResult = XAsyncCallResult.Succeed;
                    //执行调用
                    try
                    {
                        if (call.CallBack != null)
                            call.CallBack.Invoke(call, out innerResult);

                        if (innerResult == XAsyncCallResult.Cancel)
                            result = false;
                        else
                            result = true;
                    }
                    catch
                    {
                        result = false;
                    }
                    // ExecuteFlag is written only for calls that required calling.
                    call.ExecuteFlag = result;
                }
                
                lock (((System.Collections.ICollection)callList).SyncRoot)
                {
                    // The head leaves after success, or after a failure that does not ask to
                    // retry. A retrying failure stays at the head for the next pass. The node.List
                    // check skips nodes that ClearListA removed while the callback ran.
                    if ((result || (!result && !call.RequiredToRetry))
                        && (node.List != null))
                    {
                        callList.Remove(node);
                        if (call.RequiredToCall)
                        {
                            // A removed call that still requires calling goes back to the tail,
                            // and all others are dropped.
                            callList.AddLast(node);
                        }
                    }
                }
            }
        }
        
        #region 启动和停止线程相关函数
        /// <summary>
        /// 启动线程
        /// </summary>
        public void Start()
        {
            // The thread is created only once. Starting it again throws ThreadStateException,
            // which is caught and keeps the existing thread. Other SystemExceptions drop the
            // thread so the next Start builds a new one.
            if (asyncThread == null)
            {
                asyncThread = new Thread(new ThreadStart(this.ThreadProcess));
                asyncThread.IsBackground = true;
            }
            try
            {
                asyncThread.Start();
                isStart = true;
            }
            catch (SystemException ex)
            {
                if (!(ex is ThreadStateException))
                    asyncThread = null;
            }
        }

        /// <summary>
        /// 停止线程
        /// </summary>
        public void Stop()
        {
            try
            {
                if (asyncThread != null)
                {
                    // Abort only asks the thread to stop; waiting for it keeps it off the event and
                    // list that Dispose then releases.
                    asyncThread.Abort();
                    asyncThread.Join();
                }
                isStart = false;
            }
            catch
            {

            }
            finally
            {
                // The thread is cleared even if Abort or Join throws, so a later Start creates a
                // fresh thread.
                asyncThread = null;
            }
        }
        
        /// <summary>
        /// 释放资源函数
        /// </summary>
        public void Dispose()
        {
            try
            {
                Stop();
                ClearList();
                // Once the list is null and the event is closed, the worker cannot take new calls,
                // and any exception during disposal is swallowed.
                callListA = null;
                listEvent.Close();
            }
            catch
            {
            }
            finally
            {
            }
        }
        #endregion
    }
}
#pragma warning restore 1591,1572,1573,1571
