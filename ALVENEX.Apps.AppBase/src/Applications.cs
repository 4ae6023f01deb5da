/*
 * Finds the DLLs in the Applications folder under the startup path and checks each one against the
 * section named after it in Applications.setting. It loads only the visible DLLs, creates the
 * first concrete IApplication type in each, and keeps the enabled ones ordered by Index.
 * StartInitializer runs this on a background thread after a delay and, when needed, after
 * Controller has initialized. The result is then stored in Apps and passed to
 * OnApplicationsLoadFinished, so Apps stays empty until that thread finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelreFen.IO.Profile;
using System.Reflection;
using ALVENEX.Module.Controller;
using System.Threading;
using SelreFen.OS;
using System.Diagnostics;

namespace ALVENEX.Apps.AppBase
{
    public class Applications
    {
        /// <summary>
        /// 应用程序的根目录, 应用程序DLL和对应的显示图片文件都
        /// 保存在这个目录中，不包括应用程序对应的配置文件
        /// </summary>
        public static readonly string APPLICATIONS_ROOTPATH = string.Format("{0}\\Applications", Utility.StartupPath);

        /// <summary>
        /// 应用程序加载完成处理程序
        /// </summary>
        /// <param name="apps">应用程序</param>
        public delegate void OnApplicationsLoadFinishedHandle(List<IApplication> apps);

        /// <summary>
        /// 应用程序加载完成事件
        /// </summary>
        public static OnApplicationsLoadFinishedHandle OnApplicationsLoadFinished = null;

        /// <summary>
        /// 已经加载的应用程序
        /// </summary>
        private static List<IApplication> apps = new List<IApplication>();

        public static List<IApplication> LoadApps()
        {
            iProfile setting = new iProfile(String.Format(@"{0}\Applications.setting", APPLICATIONS_ROOTPATH));
            FileInfo[] dllFiles = null;
            // A missing or unreadable folder is swallowed here, which leaves dllFiles null so that
            // an empty list is returned.
            try
            {
                string[] tifFiles = Directory.GetFiles(APPLICATIONS_ROOTPATH, @"*.dll");
                DirectoryInfo dir = new DirectoryInfo(APPLICATIONS_ROOTPATH);
                dllFiles = dir.GetFiles(@"*.dll");
            }
            catch
            {
            }

            // 表示调用In The Box应用
            List<IApplication> appsList = new List<IApplication>();
            #region 调用In The Box应用
            if (dllFiles != null)
            {
                // 获取IApplication接口类型
                Type iAppType = typeof(IApplication);
                foreach (FileInfo dirInfo in dllFiles)
                {
                    int dotIndex = dirInfo.Name.LastIndexOf('.');
                    // The section name is the file name without its last extension, so
                    // "Foo.Bar.dll" reads section "Foo.Bar".
                    string sectionName = dotIndex != -1 ? dirInfo.Name.Substring(0, dotIndex) : dirInfo.Name;
                    try
                    {
                        // With a default of "false", a DLL that has no section is skipped. A value
                        // that is not a boolean makes Parse throw, and the catch below then skips
                        // only this DLL.
                        bool visible = bool.Parse(setting.GetValue(sectionName, @"Visible", "false"));
                        IApplication app = null;
                        string fullClassName = string.Empty;
                        if (visible)
                        {
                            int start = Environment.TickCount;
                            Assembly assembly = Assembly.LoadFrom(dirInfo.FullName);
                            int end = Environment.TickCount;

                            Debug.WriteLine(string.Format("{0}:{1}", dirInfo.FullName, end - start));

                            Type type = GetTypeInheritFromInterface(assembly, iAppType);
                            if (type != null)
                                fullClassName = type.FullName;

                            // CreateInstance needs a public parameterless constructor, which is
                            // why abstract types were filtered out earlier.
                            app = !string.IsNullOrEmpty(fullClassName) ? (IApplication)assembly.CreateInstance(fullClassName) : null;

                            if (app == null) continue;
                            // A missing Index gives 0, while a non-numeric one throws and drops
                            // just this app.
                            app.Index = int.Parse(setting.GetValue(sectionName, "Index", "0"));
                            
                            if (app.Enable)
                            {
                                appsList.Add(app);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            #endregion
            // List.Sort is not stable, so apps that share an Index may come out in any order.
            appsList.Sort((IApplication x, IApplication y) =>
            {
                return x.Index.CompareTo(y.Index);
            });
            return appsList;
        }

        /// <summary>
        /// 获取指定接口的类型
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="interfaceType"></param>
        /// <returns></returns>
        private static Type GetTypeInheritFromInterface(Assembly assembly, Type interfaceType)
        {
            // GetTypes can throw when a dependency is missing, and that exception reaches the
            // catch in LoadApps and skips the DLL.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                // Abstract classes and interfaces cannot be created, so they are passed over.
                if (type.IsAbstract)
                    continue;
                Type[] interfaces = type.GetInterfaces();
                if (interfaces != null && interfaces.Length > 0)
                {
                    foreach (Type intf in interfaces)
                    {
                        // GetInterfaces also lists interfaces inherited through base classes, so a
                        // subclass of ApplicationBase matches here.
                        if (intf == interfaceType)
                            return type;
                    }
                }
            }
            return null;
        }

        public static List<IApplication> Apps
        {
            get { return apps; }
        }


        static int s_DelayTimeMillseconds = 2000;

        /// <summary>
        /// 启动一个后台线程，加载应用程序
        /// </summary>
        public static void StartInitializer(int delayTimeMillseconds)
        {
            s_DelayTimeMillseconds = delayTimeMillseconds;
            // As a background thread, it does not keep the process alive if the application exits
            // during the delay or the wait.
            Thread initer = new Thread(OnAppInitializeProc);
            initer.IsBackground = true;
            initer.Start();
        }

        static AutoResetEvent s_WaitControllerInitiedEvent = null;
        /// <summary>
        /// 应用程序初始化过程
        /// </summary>
        static void OnAppInitializeProc()
        {
            Thread.Sleep(s_DelayTimeMillseconds);

            // 如果在加载应用程序的过程中，Controller控制器模块没有完成初始化，则需要等待Controller控制器模块
            // 完成初始化之后，再加载应用程序
            if (!Controller.IsControllerInitializeFinished)
            {
                // The event is created before the handler is attached, so the handler never finds
                // it null.
                if (s_WaitControllerInitiedEvent == null)
                {
                    s_WaitControllerInitiedEvent = new AutoResetEvent(false);
                }
                Controller.OnControllerInitialized += new Controller.OnControllerInitializedHandle(Controller_OnControllerInitialized);
                // The status is checked a second time after subscribing because initialization
                // could finish between the first check and the subscription, and then the event
                // would never be signalled.
                if (!Controller.IsControllerInitializeFinished)
                    s_WaitControllerInitiedEvent.WaitOne();
            }

            // Apps is replaced here, so other threads see the empty list until this assignment.
            apps = Applications.LoadApps();

            // Subscribers run on this background thread, not the thread that called
            // StartInitializer.
            if (OnApplicationsLoadFinished != null)
                OnApplicationsLoadFinished(apps);

            if (s_WaitControllerInitiedEvent != null)
            {
                // Detaching a new delegate instance works because delegates compare equal by
                // target and method.
                Controller.OnControllerInitialized -= new Controller.OnControllerInitializedHandle(Controller_OnControllerInitialized);
                s_WaitControllerInitiedEvent.Close();
                s_WaitControllerInitiedEvent = null;
            }
        }

        /// <summary>
        /// Controller控制器模块完成初始化
        /// </summary>
        /// <param name="bInitialized"></param>
        static void Controller_OnControllerInitialized(bool bInitialized)
        {
            // This wakes the WaitOne in OnAppInitializeProc.
            s_WaitControllerInitiedEvent.Set();
        }
    }
}
