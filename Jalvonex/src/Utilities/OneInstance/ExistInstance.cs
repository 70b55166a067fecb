/*
 * Keeps a WinForms program to a single running copy by creating a named system mutex built from
 * the executable's file name. When that mutex already exists, the program can bring the other
 * copy's main window to the front instead of starting a new message loop. Every Run overload calls
 * IsAlreadyRunning first. SwitchToCurrentInstance gets the other window through
 * GetCurrentInstanceWindowHandle, then restores it and focuses it with user32 calls.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

namespace Jalvonex.Utilities.OneInstance
{
    public class ExistInstance
    {
        // For handling the already-running one (https://support.microsoft.com/en-us/kb/179368)
        const int SW_RESTORE = 9;
        /// <summary>
        /// Holds the handle open for the life of the process. A named mutex exists only while some
        /// handle to it is open, so letting it be collected would let a second copy start.
        /// </summary>
        static Mutex mutex;
        [DllImport("user32.dll")]
        static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]

        static extern int SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern int IsIconic(IntPtr hWnd);

        #region Switching Utility function
        /// <summary>
        /// Looks for another process with the same process name, the same main module path and a
        /// non-zero main window, and returns the first match or IntPtr.Zero. The path check skips
        /// unrelated programs that happen to share the name.
        /// </summary>
        private static IntPtr GetCurrentInstanceWindowHandle()
        {
            IntPtr hWnd = IntPtr.Zero;
            Process process = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(process.ProcessName);
            foreach (Process p in processes)
            {
                if (p.Id != process.Id)
                {
                    if (p.MainModule.FileName == process.MainModule.FileName)
                        if (p.MainWindowHandle != System.IntPtr.Zero)
                        {
                            hWnd = p.MainWindowHandle;
                            break;
                        }
                }
            }
            return hWnd;
        }

        private static void SwitchToCurrentInstance()
        {
            try
            {
                IntPtr hWnd = GetCurrentInstanceWindowHandle();
                if (hWnd != System.IntPtr.Zero)
                {

                    // Restore window if minimised. Do not restore if already in
                    // normal or maximised window state, since we don't want to
                    // change the current state of the window.

                    if (IsIconic(hWnd) != 0)
                    {
                        ShowWindow(hWnd, SW_RESTORE);
                    }

                    // Set foreground window.
                    SetForegroundWindow(hWnd);
                }
            }
            catch (Exception error)
            {
                // Failures are only logged, and the caller still returns false, so this copy ends
                // without switching.
                Console.WriteLine(error.Message);
            }
        }
        #endregion

        #region Run overloads
        public static bool Run(System.Windows.Forms.Form frmMain)
        {
            try
            {
                if (IsAlreadyRunning())
                {
                    // make existing instance as the foreground instance and end this one
                    SwitchToCurrentInstance();
                    // false tells the caller another copy was found and no form was run.
                    return false;
                }
                System.Windows.Forms.Application.Run(frmMain);
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
            }
            // Reached both after the message loop ends and after a caught exception, and both
            // cases report true.
            return true;                
        }
        /// <summary>
        /// Works like Run(Form), except that passing false for bSwitchToCurrentInstance leaves the
        /// other copy's window untouched.
        /// </summary>
        public static bool Run(System.Windows.Forms.Form frmMain, bool bSwitchToCurrentInstance)
        {
            try
            {
                if (IsAlreadyRunning())
                {
                    if (bSwitchToCurrentInstance)
                        // make existing instance as the foreground instance and end this one
                        SwitchToCurrentInstance();
                    return false;
                }
                System.Windows.Forms.Application.Run(frmMain);
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
            }
            return true;
        }
        #endregion
 
        #region Without Run
        /// <summary>
        /// Performs only the mutex check, with no form and no window switching. true means no other
        /// copy holds the name.
        /// </summary>
        public static bool Run()
        {
            if (IsAlreadyRunning())
            {
                return false;
            }
            else
                return true;
        }
        #endregion
  
        /// <summary>
        /// Detect if an instance is already running.
        /// </summary>
        /// <returns></returns>
        static private bool IsAlreadyRunning()
        {
            // The mutex name uses only the file name, so an executable at C:\Tools\App.exe yields
            // Global\App.exe. A same-named executable in any folder therefore counts as running.
            string exename = System.Windows.Forms.Application.ExecutablePath;
            FileSystemInfo fsi = new FileInfo(exename);
            string strName = fsi.Name;
            bool createdNew = false;
            try
            {
                /* For a desktop app */
                mutex = new Mutex(true, "Global\\" + strName, out createdNew);
                // The first copy creates and owns the mutex, then releases ownership at once. The
                // open handle in the static field is what marks the program as running.
                if (createdNew)
                {
                    mutex.ReleaseMutex();
                }
            }
            catch (Exception error)
            {
                Console.WriteLine("IsAlreadyRunning: " + error.Message);
                // Any failure while creating the mutex counts as "already running", so this copy
                // backs off.
                createdNew = false;
            }
            return !createdNew;
        }
    }
}
