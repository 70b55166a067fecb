/*
 * Exposes a native hardware and radio utility library as static extern methods. Each method
 * returns either a bool status or a uint computed by the library. Most imports use the default
 * calling convention. Only the event registration pair is declared Cdecl, so those two must match
 * the native export exactly.
 */
using System;
using System.Runtime.InteropServices;


namespace Jalvonex.Utilities
{
    /// <summary>
    /// A C# wrapper class for the BravafenUtilsWrapper.dll
    /// </summary>
    public class BravafenUtilsCPlusPlusDLL
    {
        /// <summary>
        /// Every import in this class reads the library name from this constant.
        /// </summary>
        private const string BravafenUtilsDLLName = "BravafenUtilsWrapper.dll";
        #region CPL methods

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool IsHardwareSwitchOn();

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool IsBravafenUtilsInstalled();

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool GetWWANPowerState();
         
        /// <summary>
        /// A managed bool parameter is marshalled as a 4-byte Win32 BOOL by default, so the native
        /// parameter must be that width for the values to line up.
        /// </summary>
        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetWWANPowerState(bool bPowerOn);

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetWWANAutoPower(bool bPowerOn);

        #region Wlan Methods
        [DllImport(BravafenUtilsDLLName)]
        public static extern bool GetWLANPowerState();

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetWLANPowerState(bool bPowerOn);

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetWLANAutoPower(bool bPowerOn);
        #endregion

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool GetBTPowerState();

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetBTPowerState(bool bPowerOn);

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetBTAutoPower(bool bPowerOn);

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool GetWIMAXPowerState();

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetWIMAXPowerState(bool bPowerOn);

        [DllImport(BravafenUtilsDLLName)]
        public static extern bool SetWIMAXAutoPower(bool bPowerOn);

        /// <summary>
        /// The result is returned as a raw uint, and nothing here gives its bits a meaning, so
        /// callers decide how to read it.
        /// </summary>
        [DllImport(BravafenUtilsDLLName)]
        public static extern uint GetDevicePresence();

        [DllImport(BravafenUtilsDLLName)]
        public static extern uint GetMachineID2();

        /// <summary>
        /// Under Cdecl the caller cleans up the stack. Declaring this import with the default
        /// stdcall instead would unbalance the stack on x86.
        /// </summary>
        [DllImport(BravafenUtilsDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegisterForBravafenUtilsEvents(IntPtr hWnd);    // Windows Handle to the form

        [DllImport(BravafenUtilsDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnregisterForBravafenUtilsEvents();

        #endregion
    }
}
