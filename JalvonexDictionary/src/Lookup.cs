/*
 * Provides one shared, static set of names and numbers: an event enumeration, plugin, channel and
 * carrier name strings, message numbers, device hardware ID lists and radio type bit flags. All
 * members are static, so every caller reads the same values without creating an instance. The ipc
 * URL fields are built from the port and object name fields declared just above them when the type
 * is first initialized. Four private string-to-uint dictionaries start empty and nothing in this
 * class fills them. Apart from the enum, every member is a mutable public static field, so a
 * reassignment by any caller is seen by all others.
 */
using System.Collections.Generic;

namespace Jalvonex.Dictionary
{
    /// <summary>
    /// Holds no instance state, so creating a Lookup instance gives access to nothing beyond what
    /// the static members already provide.
    /// </summary>
    public class Lookup
    {
        /// <summary>
        /// Members take consecutive values because only the first one is set explicitly. Adding,
        /// removing or reordering a member therefore shifts the number of every member after it,
        /// which changes any numeric value already stored or exchanged. The uint base type means a
        /// cast from a negative int wraps to a large value rather than failing.
        /// </summary>
        public enum AllEvents2 : uint
        {
            /// <summary>
            /// As the only explicit value, this 0 anchors the numbering: cpEventCurrentStatus is 1,
            /// and cpEventWLANOn, thirty members later, is 30.
            /// </summary>
            cpEventNull = 0,
            cpEventCurrentStatus,   // Current connection status 
            cpEventPowerState,      // Current power state 
            cpEventPowerStateRegistry,
            cpEventPowerStateAuto,
            cpEventConnect,
            cpEventDisconnect,
            cpEventConnectState,
            cpEventRSSI,
            cpEventIPAddr,
            cpEventPrimaryDNS,
            cpEventSecondaryDNS,
            cpEventGateway,
            cpEventMACAddr,
            cpEventXmitDataCount,
            cpEventRcvDataCount,
            cpEventSentDataCount,
            cpEventDataRate,
            cpEventDuration,
            cpEventResetDuration,
            cpEventProfiles,        // Get/Set profiles
            cpEventDriverVersion,
            cpEventFirmwareVersion,
            cpEventSerialNumber,
            cpEventIsActivated,
            cpEventAllStatus,
            cpEventAdapterName,
            cpEventInit,
            cpEventUninit,
            cpEventWANOn, 
            cpEventWLANOn,
            // Phoenix Specific Commands
            cpWANEvent,
            cpWANEventInit,
            cpWANEventUninit,
            cpWANEventNetworkPreference,
            cpWANEventEsn,  // Same as Serial number
            cpWANEventDeviceNetwork,
            cpWANEventNdisMode,
            cpWANEventDeviceState,
            cpWANEventConnectionMode,
            cpWANEventInitActivation,
            cpWANEventDeviceManufacturer,
            cpWANEventDeviceModel,
            cpWANEventNai,
            cpWANEventFwVersion,
            cpWANEventPrlVersion,
            cpWANEventMobileNumber,
            cpWANEventManufacturer,
            cpWANEventActivationInfo,
            cpWANEventActivation,   // Activate device 
            cpWANEventActivationCode,
            cpWANEventCheckActivation,
            cpWANEventActivationCodeStatus,
            cpWANEventIsActivated,
            cpWANEventIsConnectedNdis,
            cpWANEventIsPhoenixInitalized,
            cpWANEventRoamPreference,
            cpWANEventAutoLock,
            cpWANEventAnUserId,
            cpWANEventAuthPwd,
            cpWANEventSpc,
            cpWANEventRevA,
            cpWANEventReset,
            cpWANEventDiagAndInfo,
            cpWANEventDiagnostics,
            cpWANEventPreformITOA,
            cpWANEventAdapterName,
            cpWANEventEngrDlgCmdValid,
            cpWANEventLaunchEngrDlg,
            cpWANEventDeviceTechnology,
            cpWANEventOperator,
            cpWANEventCurOperator,
            cpWANEventAvailOperators,
            cpWANEventPDP,
            cpWANEventReqQOS,
            cpWANEventMinQOS,
            cpWANEventNetworkStatus,            // This is CDMA status update
            cpWANEventGPRSEdgeNetworkStatus,    // This is GPRS/EDGE status update
            cpWANEventAllStatus,                // CDMA All status update
            cpWANEventGPRSEdgeNetworkAllStatus, // GPRS/EDGE All status update
            cpWANEventUsage,
            cpWANEventResetUsage,
            cpWANEventNetworkType,
            cpWANEventMeasurementReport,
            cpWANEventInitStatus,
            cpWANEventOwnNumber,
            cpWANEventSelectedProfile,
            cpWANEventPowerConnectDisconnect,
            cpWANEventGPRSDataConnectMode,
            // STK Commands
            cpSTKEventMenu,
            cpSTKEventQueryMenu,
            cpSTKEventSetupMenu,
            cpSTKEventMenuItems,
            cpSTKEventSelectMenuItem,
            cpSTKEventInput,
            cpSTKEventDisplay,
            cpSTKEventRefresh,
            cpSTKEventSendSMS,
            cpSTKEventCancel,
            cpSTKEventEndDisplay,
            // SMS Commands
            cpSMSEventReadMessage,
            cpSMSEventSendMessage,
            cpSMSEventDeleteMessage,
            // PB Commands
            cpPBEventReadContact,
            cpPBEventWriteContact,
            // WLAN Commands
            cpWLANEvent,
            cpWLANEventSetAutoIP,
            cpWLANEventSetAdapterGUID,
            cpWLANEventSetIPStruct,
            cpWLANEventSetIPAddress,
            cpWLANEventInitMP,
            cpWLANEventMobilityPower,
            cpWLANEventSSID,
            cpWLANEventAddAP,
            cpWLANEventScanAPs,
            cpWLANEventMode,
            cpWLANEventBand,
            cpWLANEventLaunchWZC,
            cpWLANEventAPCount,
            cpWLANEventStartTime,
            cpWLANEventRadioState,
            cpWLANEventExist,
            cpWLANEventHWState,
            //NDIS.Status.Interface - Unique Defines for NDIS Status Interface
            cpWLANEventInitPlugin,
            cpWLANEventDeinitPlugin,
            cpWLANEventSupported,
            cpWLANEventToggleWZC,
            cpWLANEventWZCStatus,
            cpWLANEventBandDriver,
            cpWLANStopPollingThread,
            cpWLANEventBandCapability,
            cpWLANEventLED,
            cpWLANEventResumeLED,
            //WPS Interface
            cpWLANEventWPS,
            cpWLANEventSetup,
            cpWLANEventNetworkAvailable,
            // BT Plugin Events:
            cpBTEvent,
            //BT USPS Events
            cpBTEventDiscovery,
            cpBTEventConnectable,
            cpBTEventConnectedDeviceInfo,
            cpBTEventLaunchBTCPL,
            cpBTEventPowerPref,
            cpBTEventResPower,
            cpEventWirelessSwitch,
            cpWANEventGPRSAutoConnectCountDown,
            cpWANEventGPRSAutConnectCancel,
            cpEventDeleteProfile,
            cpEventProfile,
            cpWANEventCurrentNetworks,
            cpEventVPN,
            cpEventVPNList,
            cpEventModemModel,
            cpEventManufacturerID,
            cpEventDriverBuildDate,
            cpEventVPNLaunch,
            cpEventVPNSelect,
            cpEventConnectStatus,
            cpEventCancelConnect,
            cpEventSignalStrength,// Get the signal strength explicitly
            cpWLANEventLaunchVWA,
            cpWLANEventPreferredList,
            cpWLANEventProfileList,
            cpWLANProfileIPAddress,
            cpWLANProfileProxy,
            cpWLANProfileVPN,
            cpEventResumePower,
            cpEventSwitchingPower,
            cpSMSEventOutboxAdd,
            cpSMSEventOutboxDelete,
            cpSMSEventOutboxRead,
            cpSMSEventSend,
            cpSMSEventInboxDelete,
            cpSMSEventInboxRead,
            cpSMSEventInboxAdd,
            cpSMSEventContactsDelete,
            cpSMSEventContactsAdd,
            cpSMSEventContactsRead,
            cpEventDeviceChange,
            cpEventDeviceStatus,
            cpEventError,
            cpWANEventLaunchCCM,
            cpWANEventCloseCCM,
            cpWANEventIsCCMRunning,
            cpWANEventShowCCM,
            cpWANEventCCMMessage,
            cpEventCancelProcess,
            cpEventBatteryInserted,
            cpEventInformation,
            cpEventListenerRefresh,
            cpEventListenerDisconnect,
            cpEventSystemPowerSuspend,
            cpEventICCID,
            cpEventDumpActivationXML,
            cpEventAutoconnect,
            cpBtPollingCtrl,
            cpBtEventName,
            cpBtEventPairedDevCount,
            cpBtEventPairedDev,
            cpRestoreMainWindow,
            // End of all events
            cpEventMaxEvent,
            //GPS plugin related
            cpGPSEventStart,
            cpGPSEventEnd,
            cpGPSEventGetLocation,
            cpGPSEventGetFix,
            cpGPSEventGetVelocity,
            cpGPSEventGetHeading,
            cpGPSEventStatus,
            cpGPSPowerState,
            cpGPSReadyState,
            cpGPSEventTurnOn,
            //WiMax Plugin
            cpWiMaxEventDiagnostics,
            cpWiMaxEventDiagAndInfo,
            cpWiMaxEventIsWiMaxInitalized,
            cpWiMaxEventRoamMode,
            cpWiMaxEventScan,
            cpWiMaxEventAutoScan,
            cpWiMaxEventInitActivation,
            cpWiMaxEventReset,
            cpWiMaxEventResetToFactory,
            cpWiMaxEventRestoreBackupProvisioningDatabase,
            cpWiMaxEventEngrDlgCmdValid,
            //Gobi Plugin
            cpGobiEventDiagnostics,
            cpGobiEventDiagAndInfo,
            cpGobiEventIsGobiInitalized,
            cpGobiEventRoamMode,
            cpGobiEventInitActivation,
            cpGobiEventReset,
            cpGobiEventResetToFactory,
            cpGobiEventEngrDlgCmdValid,
            /// <summary>
            /// At 229 this is the highest enum value, well below NotFound's 999, so NotFound cannot
            /// equal any member cast to int.
            /// </summary>
            cpGobiEventMEIDTrackingInfo,
        }
        // Error return value from element value get
        public static int NotFound = 999;

        /// <summary>
        /// Keyed by string with uint values, the same type the enum is based on. Being static, a
        /// single instance of each dictionary is shared by every caller.
        /// </summary>
        private static Dictionary<string, uint> AllEvents = new Dictionary<string, uint>();
        private static Dictionary<string, uint> PhoenixEvents = new Dictionary<string, uint>();
        private static Dictionary<string, uint> SystemNPowerEvents = new Dictionary<string, uint>();
        private static Dictionary<string, uint> WLANEvents = new Dictionary<string, uint>();
        /// <summary>
        /// Lowercase, like the plugin names below, so a case-sensitive comparison against a
        /// differently cased string will not match.
        /// </summary>
        public static string strSystemEvent = "system";
        //Plugin string names
        public static string WWANPlugIn = "wwan";
        public static string WLANPlugIn = "wlan";
        public static string WIMAXPlugIn = "wimax";
        public static string BTPlugIn = "bt";
        //Power Plugin Names
        public static string WWANPlugInPower = "WwanPower";
        public static string WLANPlugInPower = "WlanPower";
        public static string BTPlugInPower = "BtPower";
        public static string WiMaxPluginPower = "WiMaxPower";

        /// <summary>
        /// Six consecutive numbers, 0x444 (1092) through 0x449 (1097), one per event category, so a
        /// received number identifies its category by plain equality.
        /// </summary>
        public static uint WWANEvent = 0x444;
        public static uint WLANEvent = 0x445;
        public static uint BTEvent = 0x446;
        public static uint SystemEvent = 0x447;
        public static uint CustomEvent = 0x448;
        public static uint ActivateEvent = 0x449;
        //WM_COPYDATA: Message to force shutdown CCP
        public static uint ForceExit = 0x0450;
        //BravafenUtilsPower.Message
        public static uint BravafenUtilsPowerMsg = 0x0500;
        /// <summary>
        /// Names that identify each communicating component; the column alignment of the values has
        /// no effect on their content.
        /// </summary>
        public static string IPC_SMARTWI                 = "SmartWiMainUi";
        public static string IPC_PHOENIX                 = "PhoenixSDK";
        public static string IPC_3RD_PARTY               = "ThirdPartyManager";
        public static string IPC_POWERMGR                = "PowerManager";
        public static string IPC_TOGGLET                 = "SmartWiTogglet";
        public static string IPC_GADGET                  = "SmartWiGadget";
        public static string IPC_ACTIVATION              = "ActivationManager";
        public static string IPC_UIMANAGER               = "SmartWiUIManager";
        public static string CCP_NAME                    = "ConnectionControlPlatform";
        public static string CCP_PORTNAME                = "CCPServerChannel";
        /// <summary>
        /// Initializers of static fields run in textual order, so CCP_PORTNAME and CCP_NAME already
        /// hold their values here. The URL takes the form scheme, port name, slash, object name. It
        /// is computed once, so reassigning either part later does not change CCPURL.
        /// </summary>
        public static string CCPURL = "ipc://" + CCP_PORTNAME + "/" + CCP_NAME;

        public static string UM_NAME                    = "UIHub";
        public static string UM_PORTNAME                = "UIManagerServerChannel";
        /// <summary>
        /// Built the same way as CCPURL from the two fields just above it, and fixed at type
        /// initialization.
        /// </summary>
        public static string UMURL = "ipc://" + UM_PORTNAME + "/" + UM_NAME;
        public static string UM_GADGET_OBJ_NAME = "JalvonexGadget";
        public static string UM_GADGET_OBJ_PORTNAME = "UIManagerGadgetChannel";
        /// <summary>
        /// Uses the gadget port and object names, not UM_PORTNAME or UM_NAME, so it names a
        /// different channel and object from UMURL.
        /// </summary>
        public static string UM_GADGET_URL = "ipc://" + UM_GADGET_OBJ_PORTNAME + "/" + UM_GADGET_OBJ_NAME;

        /// <summary>
        /// Four request kinds: get, set, action and status change, each sharing the "cp" prefix of
        /// the enum member names.
        /// </summary>
        public static string GetEvent                  = "cpGet";
        public static string SetEvent                  = "cpSet";
        public static string ActionEvent               = "cpAction";
        public static string StatusEvent               = "cpStatusChange";
        /// <summary>
        /// Result strings; EVENT_SDK_FAILURE contains a space, so splitting on whitespace would
        /// break it into two tokens.
        /// </summary>
        public static string EVENT_SDK_FAILURE         = "sdk failure";
        public static string EVENT_FAILED              = "failed";
        public static string EVENT_SUCCESS             = "success";

        /// <summary>
        /// Main UI plugin identifiers, each beginning with "SW".
        /// </summary>
        public static string PLUGIN_MAINUI_BT = "SWBTH";
        public static string PLUGIN_MAINUI_WLAN = "SWLAN";
        public static string PLUGIN_MAINUI_ETH = "SWETH";
        public static string PLUGIN_MAINUI_WIMAX = "SWWIMAX";
        public static string PLUGIN_MAINUI_GOBI = "SWGOBI";
        public static string PLUGIN_MAINUI_WWAN_VERIZON = "SWWANVerizon";
        public static string PLUGIN_MAINUI_WWAN_ATT = "SWWANATT";
        public static string PLUGIN_MAINUI_WWAN_CINGULAR = "SWWANCingular";
        public static string PLUGIN_MAINUI_WWAN_IUSACELL = "SWWANIusacell";
        public static string PLUGIN_MAINUI_WWAN_SPRINT = "SWWANSprint";
        public static string PLUGIN_MAINUI_WWAN_BELL = "SWWANBell";
        /// <summary>
        /// Every WWAN main UI name above begins with "SWWAN", so a prefix test on this value
        /// matches all six. It does not match "SWLAN", because the third letter differs.
        /// </summary>
        public static string PLUGIN_MAINUI_WWAN_PREFIX = "SWWAN";
        public static string PLUGIN_MAINUI_GPS = "SWGPS";
        public static string PLUGIN_MAINUI_TASKBAR = "SWTSK";

        /// <summary>
        /// Gadget plugin names share the "SmartWiGadget" prefix, and the WWAN ones add "Wwan"
        /// before the carrier name.
        /// </summary>
        public static string PLUGIN_GADGET_BT = "SmartWiGadgetBt";
        public static string PLUGIN_GADGET_WLAN = "SmartWiGadgetWlan";
        public static string PLUGIN_GADGET_WWAN_BELL = "SmartWiGadgetWwanBell";
        public static string PLUGIN_GADGET_WWAN_SPRINT = "SmartWiGadgetWwanSprint";
        public static string PLUGIN_GADGET_WWAN_IUSACELL = "SmartWiGadgetWwanIusacell";
        public static string PLUGIN_GADGET_WWAN_CINGULAR = "SmartWiGadgetWwanCingular";
        public static string PLUGIN_GADGET_WWAN_VERIZON = "SmartWiGadgetWwanVerizon";
 
        /// <summary>
        /// Third-party plugin names all end in "ThirdPartyApp".
        /// </summary>
        public static string PLUGIN_3RDPARTY_GOBI = "GobiThirdPartyApp";
        public static string PLUGIN_3RDPARTY_WIMAX = "WiMaxThirdPartyApp";
        public static string PLUGIN_3RDPARTY_TOSHIBA_BT = "TosBtThirdPartyApp";
        public static string PLUGIN_3RDPARTY_PHOENIX = "PhoenixThirdPartyApp";
        public static string PLUGIN_3RDPARTY_CCM = "CcmThirdPartyApp";
        public static string PLUGIN_3RDPARTY_NATIVE_WIFI = "NativeWifiThirdPartyApp";
        public static string PLUGIN_3RDPARTY_TELESPREE = "TelespreeThirdPartyApp";
        public static string PLUGIN_3RDPARTY_ETHERNET = "EthernetThirdPartyApp";
        
        /// <summary>
        /// Activation plugin names end in "Activation" and use capitalized carrier names, unlike
        /// the lowercase CARRIER_* values below.
        /// </summary>
        public static string PLUGIN_ACTIVATION_VERIZON = "VerizonActivation";
        public static string PLUGIN_ACTIVATION_CINGULAR = "CingularActivation";
        public static string PLUGIN_ACTIVATION_IUSACELL = "IusacellActivation";
        public static string PLUGIN_ACTIVATION_SPRINT = "SprintActivation";
        public static string PLUGIN_ACTIVATION_BELL = "BellActivation";


        /// <summary>
        /// Lowercase carrier keys; they match the activation plugin names above only
        /// case-insensitively and with "Activation" removed.
        /// </summary>
        public static string CARRIER_SPRINT = "sprint";
        public static string CARRIER_CINGULAR = "cingular";
        public static string CARRIER_IUSACELL = "iusacell";
        public static string CARRIER_BELL = "bell";
        public static string CARRIER_VERIZON = "verizon";

        /// <summary>
        /// Status value strings; the NDIS variants add an "ndis_" prefix, so an exact comparison
        /// with EVENT_VALUE_CONNECTED does not match "ndis_connected".
        /// </summary>
        public static string EVENT_VALUE_CONNECTED     = "connected";
        public static string EVENT_VALUE_DISCONNECTED  = "disconnected";
        public static string EVENT_VALUE_CONNECTED_NDIS = "ndis_connected";
        public static string EVENT_VALUE_DISCONNECTED_NDIS = "ndis_disconnected";
        public static string EVENT_VALUE_ENABLE = "enabled";
        public static string EVENT_VALUE_DISABLE = "disabled";

        /* Added to support Novatel E725 */
        public static string[] WWANDeviceIDs = new string[] { @"USB\\VID_1410&PID_1130&MI_00", @"USB\\VID_1410&PID_2110&MI_00", @"USB\\VID_1410&PID_2110&REV_0000&MI_00", @"USB\\VID_1410&PID_2120&MI_00" };
        public static string[] GOBIDeviceIDs  = new string[] { @"USB\\VID_05C6&PID_9222&REV_0001&MI_03", @"USB\\VID_05C6&PID_9222&MI_03" };

        /// <summary>
        /// A one-entry array, so code that loops over these ID lists handles it the same way as the
        /// longer lists.
        /// </summary>
        public static string[] GOBI2000DeviceIDs = new string[] { @"USB\\VID_05C6&PID_9225&MI_00" };

        /// <summary>
        /// Three hardware ID strings written in the same verbatim form as the lists above.
        /// </summary>
        public static string[] GOBI3000DeviceIDs = new string[] { @"USB\\VID_12D1&PID_14F1&MI_00", @"USB\\VID_12D1&PID_14F5&MI_00", @"USB\\VID_05C6&PID_920D&MI_00" };

        /// <summary>
        /// Each flag is a distinct single bit: BT 0x1, WWAN 0x4, GPS 0x10, the three WLAN bands
        /// 0x100 to 0x400, and WIMAX 0x1000. They can therefore be ORed into one mask and tested
        /// with &amp;; for example, BT | WLAN_G gives 0x401, and 0x401 &amp; WWAN is 0.
        /// </summary>
        public static long WWAN                       = 0x00000004;
        public static long WLAN_B                     = 0x00000100;  // 802.11b
        public static long WLAN_A                     = 0x00000200;  // 802.11a
        public static long WLAN_G                     = 0x00000400;  // 802.11g
        public static long BT                         = 0x00000001;
        public static long GPS                        = 0x00000010;
        public static long WIMAX						= 0x00001000;
    }
}
