/*
 * Reports which screen edge the taskbar is docked to, how thick it is and whether it auto-hides,
 * using two shell appbar messages sent through SHAppBarMessage. GetTaskBarInfo first requests the
 * taskbar position and converts the returned edge and rectangle. It then sends a second, freshly
 * initialised request for the taskbar state. Defaults of Bottom, 0 and false remain for any value
 * the switches do not recognise.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalvonex.Utilities
{
    public class TaskbarProperties
    {
        private enum ABMsg
        {
            ABM_NEW = 0x00000000,
            ABM_REMOVE = 0x00000001,
            ABM_QUERYPOS = 0x00000002,
            ABM_SETPOS = 0x00000003,
            ABM_GETSTATE = 0x00000004,
            ABM_GETTASKBARPOS = 0x00000005,
            ABM_ACTIVATE = 0x00000006,
            ABM_GETAUTOHIDEBAR = 0x00000007,
            ABM_SETAUTOHIDEBAR = 0x00000008,
            ABM_WINDOWPOSCHANGED = 0x00000009,
            ABM_SETSTATE = 0x0000000A
        }

        private enum ABEdge
        {
            ABE_LEFT = 0,
            ABE_TOP = 1,
            ABE_RIGHT = 2,
            ABE_BOTTOM = 3
        }

        private enum ABState
        {
            ABS_MANUAL = 0,
            ABS_AUTOHIDE = 0x1,
            ABS_ALWAYSONTOP = 0x2,
            ABS_AUTOHIDEANDONTOP = 0x3
        }

        /// <summary>
        /// Field order and types must match the native appbar structure, since it is passed by
        /// reference to shell32 and cbSize tells the shell its size.
        /// </summary>
        private struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uCallbackMessage;
            public int uEdge;
            public RECT rc;
            public IntPtr lParam;
        }

        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("SHELL32", CallingConvention = CallingConvention.StdCall)]
        private static extern uint SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

        /// <summary>
        /// Numbered differently from ABEdge, so the switch below maps edges case by case instead of
        /// casting.
        /// </summary>
        public enum TaskBarEdge
        {
            Bottom = 0,
            Top = 1,
            Left = 2,
            Right = 3
        }

        public void GetTaskBarInfo(out TaskBarEdge taskBarEdge, out int height, out bool autoHide)
        {

            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(abd);
            height = 0;
            taskBarEdge = TaskBarEdge.Bottom;
            autoHide = false;

            SHAppBarMessage((int)ABMsg.ABM_GETTASKBARPOS, ref abd);
            switch (abd.uEdge)
            {
                case (int)ABEdge.ABE_BOTTOM:
                    taskBarEdge = TaskBarEdge.Bottom;
                    // Thickness along the short side: a bottom taskbar with rc.top 1040 and
                    // rc.bottom 1080 gives 40.
                    height = abd.rc.bottom - abd.rc.top;
                    break;
                case (int)ABEdge.ABE_TOP:
                    taskBarEdge = TaskBarEdge.Top;
                    // Measured from coordinate 0, so the bottom coordinate alone gives the
                    // thickness.
                    height = abd.rc.bottom - 0;
                    break;
                case (int)ABEdge.ABE_LEFT:
                    taskBarEdge = TaskBarEdge.Left;
                    // Side taskbars report width instead; left 0 and right 62 give 62.
                    height = abd.rc.right - abd.rc.left;
                    break;
                case (int)ABEdge.ABE_RIGHT:
                    taskBarEdge = TaskBarEdge.Right;
                    height = abd.rc.right - abd.rc.left;
                    break;
                default:
                    break;
            }


            //This checks if the taskbar is set to auto-hide.
            abd = new APPBARDATA();
            // The struct is rebuilt and cbSize set again so nothing from the position query
            // carries into the state request.
            abd.cbSize = Marshal.SizeOf(abd);
            uint ret = SHAppBarMessage((int)ABMsg.ABM_GETSTATE, ref abd);

            // The state bits come back as the return value, not in abd; both 1 and 3 include the
            // auto-hide bit.
            switch (ret)
            {
                case (int)ABState.ABS_ALWAYSONTOP:
                    autoHide = false;
                    break;
                case (int)ABState.ABS_AUTOHIDE:
                    autoHide = true;
                    break;
                case (int)ABState.ABS_AUTOHIDEANDONTOP:
                    autoHide = true;
                    break;
                case (int)ABState.ABS_MANUAL:
                    autoHide = false;
                    break;
                default:
                    break;
            }



        }

    }
}
