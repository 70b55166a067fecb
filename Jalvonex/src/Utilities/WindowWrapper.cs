using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Jalvonex.Utilities
{
    /// <summary>
    /// Wrapper object to work with IWin32Window handle
    /// </summary>
    public class WindowWrapper : IWin32Window
    {

        #region GetWindow_Cmd enum

        private enum GetWindow_Cmd : int
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
            GW_ENABLEDPOPUP = 6
        }

        #endregion

        #region DLLImports

        [DllImport("user32.dll")]
        static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        #endregion

        /// <summary>
        /// Creates a new instance of window wrapper
        /// </summary>
        /// <param name="handle">The Win32 handle to wrap</param>
        public WindowWrapper(IntPtr handle)
        {
            // Stored without checking; the handle is validated each time Handle is read.
            _hwnd = handle;
        }

        /// <summary>
        /// Gets the wrapped window handle
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                // GetWindow returns zero for a handle that is no longer a window. A stale handle
                // therefore yields IntPtr.Zero (no owner) rather than the dead value.
                var hwnd = GetWindow(_hwnd,(uint) GetWindow_Cmd.GW_HWNDFIRST);
                if (hwnd != IntPtr.Zero)
                    return _hwnd;
                else
                    return IntPtr.Zero;
            }
        }

        private IntPtr _hwnd;
    }

  
}
