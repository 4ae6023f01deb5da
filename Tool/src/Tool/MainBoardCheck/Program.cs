/*
 * Entry point: hides the taskbar and input panel, starts logging, runs ITool.InitializeSystem to
 * bring up hardware and SCPI handling, then enters the UI loop on the Main form.
 */
using System;
using System.Windows.Forms;

using SelreFen.IO.Log;
using SelreFen.OS;
using SelreFen.Protocols;

using ALVENEX.Core;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Utils;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.Communication;
using Tool.MainBoardCheck.SCommandsCollection;

namespace Tool.MainBoardCheck
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            //隐藏任务栏
            Native.HideTaskBar();
            Native.HideIMPanel(); //隐藏输入面板
            //启动日志
            LogHelper.Start();
            //记录程序启动
            LogHelper.WriteInfo(typeof(Program), "Program Start!");
            //初始化
            ITool.InitializeSystem();

            // Blocks until the Main form closes; all hardware and SCPI setup above has completed
            // before the first window appears.
            Application.Run(new Main());
        }
    }
}
