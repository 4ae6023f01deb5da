/*
 * Maps a ControllerViewMode to the ControllerView subclass that lays out and draws the given
 * ucController in that mode.
 */
using System;

using ALVENEX.Module.Controller;

namespace ALVENEX.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// Controller View Manager
    /// </summary>
    internal static class ControllerViewManager
    {
        /// <summary>
        /// Get View
        /// </summary>
        /// <param name="viewMode">View Mode</param>
        /// <param name="uController">ucController</param>
        public static ControllerView GetView(ControllerViewMode viewMode, ucController uController)
        {
            // None and any value not listed fall through to NoneControllerView, so the method
            // never returns null.
            switch (viewMode)
            {
                case ControllerViewMode.Single:
                    return new SingleControllerView(uController);

                case ControllerViewMode.Dual:
                    return new DualControllerView(uController);

                case ControllerViewMode.None:
                default:
                    return new NoneControllerView(uController);
            }
        }
    }
}
