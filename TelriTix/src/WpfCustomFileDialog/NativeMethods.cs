using System;
using System.Runtime.InteropServices;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// Win32 calls and values of the file dialog add-ons.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// View of the dialog's file list (the shell's FOLDERVIEWMODE numbers).
        /// </summary>
        public enum FolderViewMode
        {
            Tiles = 6
        }

        /// <summary>
        /// The top-level window with this class and title (null matches any), or IntPtr.Zero.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    }
}
