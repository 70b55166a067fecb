/*
 * Declares shared data types for the connection setup flow with no logic of their own: a cipher
 * lookup table, enums for authentication modes, ciphers, entry points, status messages, questions
 * and user answers, two COM interop interfaces, and structs carrying registry and router details.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// Declared outside any namespace, so it sits in the global namespace, and the dictionary stays
/// null until some code assigns it.
/// </summary>
internal class CipherTable
{
    internal static Dictionary<string, int> Ciphers;
}

namespace ConnectionSetupBL
{
/// <summary>
/// Members take implicit values from 0 in order, so Open is 0 and WPA2PSK is 7, and inserting or
/// reordering members changes any stored or compared numbers.
/// </summary>
internal enum Authmode
{
    Open,
    Shared,
    AutoSwitch,
    WPA,
    WPAPSK,
    WPANone,
    WPA2,
    WPA2PSK
}

    internal enum Cipher
    {
        None,
        WEP64,
        TKIP,
        CCMP,
        WEP128,
        WPA,
        RSN,
        WEP
    }

    public enum EntryPoint
    {
        mainMenu,
        vgcService,
        oobeWwan,
        oobeWifi,
        easySetup,
        chooseDifferentNetwork,
        networkList,
        checkHardwareSwitch
    }

    /// <summary>
    /// ComImport with InterfaceIsIUnknown maps methods to vtable slots after IUnknown in
    /// declaration order, so methods must not be reordered or inserted.
    /// </summary>
    [ComImport,
     Guid("79EAC9D0-BAF9-11CE-8C82-00AA004BA90B"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
     ComVisible(false)]
    public interface IAuthenticate
    {
        /// <summary>
        /// PreserveSig hands back the HRESULT as an int instead of throwing, so callers must check
        /// it themselves.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int Authenticate(ref IntPtr phwnd, ref IntPtr pszUsername, ref IntPtr pszPassword);
    }

    /// <summary>
    /// Inside ConnectionSetupBL this name hides System.IServiceProvider, so unqualified uses here
    /// refer to the COM interface.
    /// </summary>
    [ComImport,
     ComVisible(false),
     Guid("6d5140c1-7436-11ce-8034-00aa006009fa"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceProvider
    {
        /// <summary>
        /// On success the returned pointer carries a COM reference that the caller must release,
        /// for example with Marshal.Release.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject);
    }

    public enum Message
    {
        ProcessFinished,
        ProcessClosed,
        waitingSystemCreatingConnection,
        connectingPublicWifi,
        mainMenu,
        startVww,
        vwwSearchingRouterInfo,
        vwwRouterInfo,
        vwwCheckingPassword,
        vwwAccessingRouter,
        vwwCreatingAndConnecting,
        vwwConfiguringCompleted,
        vwwCheckingInternet

    }

    public enum Question
    {
        usingCable,
        thankYou,
        connected,
        noThanks,
        doYouNeedHelp,
        keepPublicWifiConection,
        turnOnSwitch,
        showNetworkList,
        secureNetwork,
        pinToConfigure,
        selectFolder,
        unplugPlugPower,
        cableConnection,
        pushWpsButton,
        pinToConnect,
        pinToConnectFailed,
        inputSecurityKey,
        inputSecurityKeyFailed,
        cableToRouter,
        showNetworkListForExporting,        
        wiredConnection,
        congratulations,
        congratulations2,
        sorry,
        noInternet,
        unsecuredConnection,
        unsecuredConnectionLimited,
        vwwConfigureStart,
        vwwConfigureStart1,
        vwwRouterSelection,   
        vwwEnterRouterInfo,
        vwwEnterRouterInfo2,
        vwwIEAccessingRouter,
        oobeContinue,
        connectedUnsecuredSavedProfile,
        connectedSecuredSavedProfile,
        securityOptions,
        saveUnsecuredProfile,
        connectCableFailed,
        howToConfigurePassword,
        wpsPinIsNotEnabledOnYourRouter
    }



    /// <summary>
    /// As a struct its string fields default to null, and assignment copies the whole set of
    /// fields.
    /// </summary>
    internal struct RegistryInfo
    {
        public string SSID;
        public string Key;
        public string Passphrase;
        public string Encryption;
        public string CorrectProfile;
        public string LoginFail;

    }

    public struct RouterInfo
    {
        public string RouterManName;
        public string RouterModel;
        public string RouterName;
        public string RouterURL;
        public string Filename;
        public string RouterUsername;
        public string RouterPassword;
        public string RouterLoginForm;
    }


    /// <summary>
    /// Values count from 0, so YesOk is 0 and None is 13, which makes default(UserSelection) YesOk
    /// rather than None.
    /// </summary>
    public enum UserSelection
    {
        YesOk,
        No,
        NoWithChecked,
        YesWithChecked,
        Cancelled,
        UsingCableConnection,
        UsingSecurityKey,
        UsingWPSButton,
        UsingWPSPin,
        EasyInternetConnection,
        HardSwitchNext,
        CannotContinue,
        Done,
        None
        

    }

}
