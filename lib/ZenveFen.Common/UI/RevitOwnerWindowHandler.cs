using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// The host's main window as the owner of the add-in's dialogs: a Windows Forms owner handle,
    /// and SetOwner for a WPF window.
    /// </summary>
    public class RevitOwnerWindowHandler : System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// The main window of the process that hosts the add-in.
        /// </summary>
        public IntPtr Handle => Process.GetCurrentProcess().MainWindowHandle;

        /// <summary>
        /// Makes the host's main window the owner of the given window, so it stays above it.
        /// </summary>
        public static void SetOwner(Window window)
        {
            new WindowInteropHelper(window).Owner = new RevitOwnerWindowHandler().Handle;
        }
    }
}
