/*
 * Declares static P/Invoke entry points into three native libraries, one class per library. Each
 * method is an extern with no managed body, so a call goes straight to the named DLL, which the
 * runtime loads on the first call. For StringBuilder parameters the native side writes into the
 * buffer, so the caller must give it enough capacity before the call. Status and output values
 * come back through the ref parameters, which must be assigned variables.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Jalvonex.ImportedDLL
{
    public class ActivationWrapper
    {
        /// <summary>
        /// Every import in ActivationWrapper reads the library name from this constant, so renaming
        /// the DLL takes one edit here.
        /// </summary>
        const string DLLName = "ActivationWrap.dll";

        /// <summary>
        /// To launch Sim Activation page
        /// </summary>
        /// <param name="m_pMainUI"></param>
        /// <param name="bActivated">Device is activated or not</param>
        /// <param name="rESN"></param>
        /// <param name="bForceActivation">Launch activation server to activate the device without showing OOBE/Network Wizard </param>
        /// <returns></returns>
        [DllImport(DLLName)]
        public static extern int PromptForActivation(int m_pMainUI, bool bActivated, [MarshalAs(UnmanagedType.LPStr)] StringBuilder rESN, bool bForceActivation);

        /// <summary>
        /// rESN is marshalled as an ANSI (LPStr) buffer, while the TosBtWrap strings below are wide
        /// (LPWStr). Mixing up the two would garble the text.
        /// </summary>
        [DllImport(DLLName)]
        public static extern bool UpdateXMLHardwareInfo([MarshalAs(UnmanagedType.LPStr)] StringBuilder rESN);

        [DllImport(DLLName)]
        public static extern void CloseActivationBrowser();
    }
    #region CCMHookCSharpDLL wrapper
    public class CCMHookCSharpDLL
    {
        /// <summary>
        /// No CallingConvention is given on these imports, so they use the platform default, which
        /// is stdcall on Windows.
        /// </summary>
        [DllImport("CCMHookWrapper.dll")]
        public static extern void InitializeHook(int hwnd, ref long lResult);

        [DllImport("CCMHookWrapper.dll")]
        public static extern void UnInitializeHook(ref long lResult);

        [DllImport("CCMHookWrapper.dll")]
        public static extern void LaunchCCMHook(ref long lShow, ref long plErrorCode);

        [DllImport("CCMHookWrapper.dll")]
        public static extern void CloseCCMHook(ref long lForceClose, ref long plExitCode);

        [DllImport("CCMHookWrapper.dll")]
        public static extern void IsCCMRunningHook(ref long plRunning);

        [DllImport("CCMHookWrapper.dll")]
        public static extern void CancelProcessHook();            
    }
    #endregion
}


namespace Jalvonex.ImportedDLL
{
    /// <summary>
    /// A C# wrapper class for the TosBtWrap.dll
    /// </summary>
    public class TosBtWrap
    {
        #region CPL methods

        /// <summary>
        /// By default the bool return is marshalled as a 4-byte Win32 BOOL, and pResult receives a
        /// separate integer status.
        /// </summary>
        [DllImport("TosBtWrap.dll")]
        public static extern bool InitializeBt(int nWnd,  [MarshalAs(UnmanagedType.LPWStr)] StringBuilder strAppName, ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool GetBtMacAddress([MarshalAs(UnmanagedType.LPWStr)] StringBuilder strMacAddress, ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool GetBtName([MarshalAs(UnmanagedType.LPWStr)] StringBuilder strName, ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool GetBtPairedDevice(int nIndex, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder strName, ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool GetBtPairedDeviceCount(ref int pCount, ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool RefreshBtPairedDevices(ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool UnInitializeBt(ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool LaunchBtCpl(ref int pResult);

        [DllImport("TosBtWrap.dll")]
        public static extern bool LaunchBtMng(ref int pResult);

        #endregion
    }
}
