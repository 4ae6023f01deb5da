using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace ALVENEX.Windows
{
    /// <summary>
    /// Utility methods.
    /// </summary>
    public sealed class Utils
    {
        public static string StartupPath
        {
            get { return SelreFen.OS.Utility.StartupPath; }
        }

        /// <summary>
        /// Touching sound
        /// </summary>
        public static System.Action TouchingAction = null;
        /// <summary>
        /// Plays the touch sound only when a handler has been assigned; with no handler the call
        /// does nothing.
        /// </summary>
        public static void TouchingSound()
        {
            if (TouchingAction != null)
            {
                ALVENEX.Windows.Utils.TouchingAction();
            }
        }

        /// <summary>
        /// Prompt sound
        /// </summary>
        public static System.Action PromptAction = null;
        /// <summary>
        /// Plays the prompt sound only when a handler has been assigned; with no handler the call
        /// does nothing.
        /// </summary>
        internal static void PromptSound()
        {
            if (PromptAction != null)
            {
                PromptAction();
            }
        }
        
        /// <summary>
        /// Enable/disable screen touching
        /// </summary>
        static bool touchEnabled = true;
        public static bool TouchEnabled
        {
            get { return touchEnabled; }
            set { touchEnabled = value; }
        }

        /// <summary>
        /// Enable/disable screen clicking
        /// </summary>
        static bool clickEnabled = true;
        public static bool ClickEnabled
        {
            get { return clickEnabled; }
            set { clickEnabled = value; }
        }

        /// <summary>
        /// Enable or disable the Splash Form. If it's true, the parent form couldn't be operated
        /// </summary>
        static bool splashParentUnEnable = false;
        public static bool SplashParentUnEnable
        {
            get { return splashParentUnEnable; }
            set { splashParentUnEnable = value; }
        }

        /// <summary>
        /// Set the locked state of all controls on a Form
        /// </summary>
        /// <param name="form"></param>
        public static void LockControls(Control form, bool locked)
        {
            // Walks the control tree depth first. A container panel or user control gets Locked
            // set on itself and is then recursed into, so nested controls are reached too.
            foreach (Control c in form.Controls)
            {
                if (c.Controls.Count > 0)
                {
                    if (c is ALVENEX.Windows.Forms.ucPanel)
                    {
                        (c as ALVENEX.Windows.Forms.ucPanel).Locked = locked;
                    }
                    if (c is ALVENEX.Windows.Forms.ucUserControl)
                    {
                        (c as ALVENEX.Windows.Forms.ucUserControl).Locked = locked;
                    }
                    // The recursion covers every container, including ones that are not ucPanel or
                    // ucUserControl, so leaf controls under plain containers are still locked.
                    LockControls(c, locked);
                }
                else if (c is ALVENEX.Windows.Forms.ucBaseControl)
                {
                    (c as ALVENEX.Windows.Forms.ucBaseControl).Locked = locked;
                }
            }
        }

        /// <summary>
        /// Judge whether the Click Event should be handled in the current environment
        /// </summary>
        /// <param name="locked"></param>
        /// <returns></returns>
        public static bool IsClickEventHandled(bool locked)
        {
            // Returns true when the click should be swallowed. A splash form that blocks its
            // parent swallows every click.
            if (SplashParentUnEnable)
            {
                return true;
            }
            if (ClickEnabled)
            {
                // While the screen locker is active, only a locked control raises the lock prompt
                // and swallows the click. If no prompt handler is set, the click passes through.
                if (ALVENEX.Windows.ScreenLocker.Entity.Locked)
                {
                    if (locked)
                    {
                        if (ALVENEX.Windows.ScreenLocker.Entity.OnScreentLockPrompt != null)
                        {
                            ALVENEX.Windows.ScreenLocker.Entity.OnScreentLockPrompt();
                            return true;
                        }
                    }
                }
            }
            else
            {
                // A disabled click state suppresses exactly one click and then re-enables itself,
                // which makes ClickEnabled = false a one-shot block.
                ClickEnabled = true;
                return true;
            }
            return false;
        }
    }
}
