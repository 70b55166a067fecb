/*
 * Extends the desktop composition glass frame of a WPF window into its client area through native
 * calls. ExtendGlassFrame first checks that composition is on and takes the window's HWND. It then
 * makes both the WPF background and the HWND render target transparent, passes the margins to
 * dwmapi, and adds a dialog-frame extended style before asking Windows to redraw the frame. The
 * window's HWND must already exist when it is called.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace WPFControls
{
    /// <summary>
    /// 辅助类. 扩展 WPF 窗口的框架到窗体的客户区域.
    /// </summary>
    public class GlassHelper
    {
        /// <summary>
        /// Sequential layout keeps the fields in the native order Left, Right, Top, Bottom. The
        /// constructor truncates each Thickness side, so 2.7 becomes 2 and -1 stays -1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MARGINS
        {
            public int Left;
            public int Right;
            public int Top;
            public int Bottom;

            public MARGINS(Thickness t)
            {
                Left = (int)t.Left;
                Right = (int)t.Right;
                Top = (int)t.Top;
                Bottom = (int)t.Bottom;
            }
        }
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        public static uint WTNCA_NODRAWCAPTION = 0x00000001;
        public static uint WTNCA_NODRAWICON = 0x00000002;
        public static uint WTNCA_NOSYSMENU = 0x00000004;
        public static uint WTNCA_NOMIRRORHELP = 0x00000008;

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into a thrown exception. For
        /// DwmIsCompositionEnabled, it also makes the native out parameter the bool return value.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern void DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS margins);

        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern bool DwmIsCompositionEnabled();

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height,
                                                uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern int GetForegroundWindow();

        [DllImport("UxTheme.dll", SetLastError = false)]
        public static extern int SetWindowThemeAttribute(IntPtr hWnd, WindowThemeAttributeType wtype, ref WTA_OPTIONS attributes, uint size);

        public struct WTA_OPTIONS
        {
            public uint Flags;
            public uint Mask;
        }

        public enum WindowThemeAttributeType
        {
            WTA_NONCLIENT = 1,
        }

        public static bool ExtendGlassFrame(Window window, Thickness margin)
        {
            // When composition is off, nothing is changed, and false tells the caller no glass was
            // applied.
            if (!DwmIsCompositionEnabled())
                return false;

            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero)
                throw new InvalidOperationException("The Window must be shown before extending glass.");

            // Set the background to transparent to catch mouse messages
            window.Background = Brushes.Transparent;
            // The HWND render target is cleared too; otherwise WPF paints an opaque colour over
            // the glass area.
            HwndSource.FromHwnd(hwnd).CompositionTarget.BackgroundColor = Colors.Transparent;

            MARGINS margins = new MARGINS(margin);
            DwmExtendFrameIntoClientArea(hwnd, ref margins);
            int iExtendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // A frame style change only takes effect once SWP_FRAMECHANGED makes Windows recompute
            // the non-client area. The other flags keep position, size and Z order, which is why
            // zeros are passed.
            SetWindowLong(hwnd, GWL_EXSTYLE, iExtendedStyle | WS_EX_DLGMODALFRAME);
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_FRAMECHANGED | SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER);
            return true;
        }
    }
}
