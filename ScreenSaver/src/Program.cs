using System;
using System.Windows.Forms;

namespace ScreenSaver
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // The message loop runs until Exit calls Application.Exit, which the background thread
            // triggers on user activity.
            Application.Run(new MainForm());
        }
    }
}
