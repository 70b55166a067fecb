/*
 * Runs a Wi-Fi connection wizard as a process-wide singleton. A caller chooses an entry point with
 * CreateConnection, and a thread-pool worker tries a chain of strategies in turn until one returns
 * resolved: an existing connection, the radio switch, Windows auto-connect, WPS push-button or
 * PIN, a typed security key and finally a router script flow. The worker reaches the subscriber
 * through two events: MessageEvent carries status and expects no answer, while FireQuestionEvent
 * blocks on UserInputAREvent until someone stores an answer in TheUserSelection and signals it, so
 * that handler must answer from another thread. Static flags on NetworkProfile and the
 * _chooseDifferentNetwork field carry cancel and start-over requests between the subscriber and
 * the worker. A few wlanapi.dll calls read the first WLAN interface, and static helpers read
 * install paths and write a wizard flag in the registry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ConnectionProfile;
using Jalvonex.Utilities;
using ManagedNativeWiFi;
using MetricsLogging;
using Microsoft.Win32;
using SonyCommonLib;

namespace ConnectionSetupBL
{
    public class ConnectionSetup
    {
        #region Open Handle to WLAN

        /// <summary>
        /// Client version numbers for the dwClientVersion argument of WlanOpenHandle; GetInterface
        /// asks for version 2.
        /// </summary>
        public const uint WLAN_API_XP_VERSION = 1;
        public const uint WLAN_API_VERSION_2_0 = 2;
        public const uint ERROR_SUCCESS = 0;

        // Wlan API FUNCTIONs
        /// <param name="dwClientVersion">
        /// The highest version of the WLAN API that the client supports
        /// using on this handle.
        /// WLAN_API_VERSION_1_0 -> Windows XP with SP2
        /// WLAN_API_VERSION_2_0 -> Windows Vista and Windows Server 2008
        /// </param>
        /// <param name="pReserved">
        /// Reserved for future use; must be @IntPtr.Zero
        /// </param>
        /// <param name="pdwNegotiatedVersion">
        /// a pointer to a DWORD that receives the WLAN_API_VERSION that will be used by this session.
        /// </param>
        /// <param name="phClientHandle">
        /// pointer to a HANDLE to be used in subsequent calls
        /// </param>
        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern uint WlanOpenHandle(
            uint dwClientVersion,
            IntPtr pReserved,
            out uint pdwNegotiatedVersion,
            ref IntPtr phClientHandle);

        /// <summary>
        /// Releases a handle opened by WlanOpenHandle. The static wlanHandle used by GetInterface
        /// is never passed here, so that handle stays open while the process runs.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern UInt32 WlanCloseHandle(
            IntPtr hClientHandle,
            IntPtr pReserved);

        /// <summary>
        /// On success, ppInterfaceList receives native memory that must be released with
        /// WlanFreeMemory. GetInterface parses it through WLAN_INTERFACE_INFO_LIST and then frees
        /// it.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern uint WlanEnumInterfaces(
            IntPtr hClientHandle,
            IntPtr pReserved,
            ref IntPtr ppInterfaceList);

        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern void WlanFreeMemory(IntPtr pmemory);

        /// <summary>
        /// Reads one interface property chosen by OpCode into native memory returned through
        /// ppData, with its size in ulDataSize; that buffer is also released with WlanFreeMemory.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern UInt32 WlanQueryInterface(
            [In] IntPtr hClientHandle,
            [In] ref Guid InterfaceGuid,
            WLAN_INTF_OPCODE OpCode,
            IntPtr pReserved,
            out UInt32 ulDataSize,
            [In] [Out] ref IntPtr ppData,
            IntPtr pWlanOpcodeValueType);

        /// <summary>
        /// Writes the property selected by oPCODE from a caller-owned buffer of dwDataSize bytes.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern UInt32 WlanSetInterface(
            [In] IntPtr hClientHandle,
            [In] ref Guid pInterfaceGuid,
            [In] WLAN_INTF_OPCODE oPCODE,
            [In] UInt32 dwDataSize,
            [In] IntPtr pData,
            [In, Out] IntPtr pReserved);

        /// <summary>
        /// Members take the default values 0, 1 and 2 in declaration order, and they are marshalled
        /// as those integers in WLAN_PHY_RADIO_STATE.
        /// </summary>
        public enum DOT11_RADIO_STATE
        {
            dot11_radio_state_unknown,
            dot11_radio_state_on,
            dot11_radio_state_off
        }

        /// <summary>
        /// Members without an explicit value continue upward from the last explicit one:
        /// autoconf_enabled is 1 and radio_state is 4, while statistics follows msm_start at
        /// 0x10000101. Inserting or reordering a member shifts every value after it.
        /// </summary>
        public enum WLAN_INTF_OPCODE
        {
            wlan_intf_opcode_autoconf_start = 0x000000000,
            wlan_intf_opcode_autoconf_enabled,
            wlan_intf_opcode_background_scan_enabled,
            wlan_intf_opcode_media_streaming_mode,
            wlan_intf_opcode_radio_state,
            wlan_intf_opcode_bss_type,
            wlan_intf_opcode_interface_state,
            wlan_intf_opcode_current_connection,
            wlan_intf_opcode_channel_number,
            wlan_intf_opcode_supported_infrastructure_auth_cipher_pairs,
            wlan_intf_opcode_supported_adhoc_auth_cipher_pairs,
            wlan_intf_opcode_supported_country_or_region_string_list,
            wlan_intf_opcode_current_operation_mode,
            wlan_intf_opcode_supported_safe_mode,
            wlan_intf_opcode_certified_safe_mode,
            wlan_intf_opcode_hosted_network_capable,
            wlan_intf_opcode_autoconf_end = 0x0fffffff,
            wlan_intf_opcode_msm_start = 0x10000100,
            wlan_intf_opcode_statistics,
            wlan_intf_opcode_rssi,
            wlan_intf_opcode_msm_end = 0x1fffffff,
            wlan_intf_opcode_security_start = 0x20010000,
            wlan_intf_opcode_security_end = 0x2fffffff,
            wlan_intf_opcode_ihv_start = 0x30000000,
            wlan_intf_opcode_ihv_end = 0x3fffffff
        }

        /// <summary>
        /// Declaration order fixes the numbers (not_ready 0, connected 1, through authenticating
        /// 7), and these integers are what the native interface list stores in isState.
        /// </summary>
        public enum WLAN_INTERFACE_STATE
        {
            wlan_interface_state_not_ready,
            wlan_interface_state_connected,
            wlan_interface_state_ad_hoc_network_formed,
            wlan_interface_state_disconnecting,
            wlan_interface_state_disconnected,
            wlan_interface_state_associating,
            wlan_interface_state_discovering,
            wlan_interface_state_authenticating
        }

        /// <summary>
        /// Sequential Unicode layout: a 16-byte Guid, 256 UTF-16 characters (512 bytes) stored
        /// inline, then a 4-byte enum, 532 bytes in all. WLAN_INTERFACE_INFO_LIST steps through
        /// native memory by exactly this size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_INTERFACE_INFO
        {
            public Guid InterfaceGuid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strInterfaceDescription;

            public WLAN_INTERFACE_STATE isState;
        } ;

        /// <summary>
        /// One radio state per physical layer, with separate software and hardware readings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_PHY_RADIO_STATE
        {
            public int dwPhyIndex;
            public DOT11_RADIO_STATE dot11SoftwareRadioState;
            public DOT11_RADIO_STATE dot11HardwareRadioState;
        }

        /// <summary>
        /// Only one WLAN_PHY_RADIO_STATE is declared, so marshalling this struct reads the entry
        /// for the first phy and ignores any further ones, even when dwNumberOfPhys is larger.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_RADIO_STATE
        {
            public int dwNumberOfPhys;
            public WLAN_PHY_RADIO_STATE PhyRadioState;
        }

        /// <summary>
        /// Managed copy of the native interface list, built by hand from a pointer rather than
        /// marshalled as a whole, because the array inside it has a length that is known only at
        /// run time.
        /// </summary>
        public struct WLAN_INTERFACE_INFO_LIST
        {
            public int dwNumberofItems;
            public int dwIndex;
            public WLAN_INTERFACE_INFO[] InterfaceInfo;

            /// <summary>
            /// pList must point to a list returned by WlanEnumInterfaces that has not yet been
            /// freed; the constructor copies everything it needs, so the caller may free the native
            /// memory afterwards.
            /// </summary>
            public WLAN_INTERFACE_INFO_LIST(IntPtr pList)
            {
                // The native header holds two 32-bit integers, the item count at offset 0 and the
                // current index at offset 4, and the items start at offset 8.
                dwNumberofItems = Marshal.ReadInt32(pList, 0);
                dwIndex = Marshal.ReadInt32(pList, 4);
                InterfaceInfo = new WLAN_INTERFACE_INFO[dwNumberofItems];

                for (int i = 0; i < dwNumberofItems; i++)
                {
                    // Each item lies 532 bytes after the previous one, the size of
                    // WLAN_INTERFACE_INFO. For example, item 2 starts at 8 + 2 × 532 = 1072 bytes
                    // past pList. Changing the struct's fields without changing this stride would
                    // make every item after the first read from the wrong place.
                    var pItemList = new IntPtr(pList.ToInt64() + ((i * 532) + 8));
                    InterfaceInfo[i] = (WLAN_INTERFACE_INFO) Marshal.PtrToStructure(pItemList, typeof (WLAN_INTERFACE_INFO));
                }
            }
        }

        /// <summary>
        /// Bit flags for the flags argument of WlanGetAvailableNetworkList, so they can be combined
        /// with a bitwise OR.
        /// </summary>
        public enum WlanGetAvailableNetworkFlags
        {
            // Include all ad-hoc network profiles in the available network
            // list, including profiles that are not visible.
            IncludeAllAdhocProfiles = 0x00000001,

            // Include all hidden network profiles in the available network
            // list, including profiles that are not visible.
            IncludeAllManualHiddenProfiles = 0x00000002
        } ;

        /// <summary>
        /// The interface Guid is passed by pointer through LPStruct. The returned list pointer
        /// refers to native memory that belongs to the WLAN API until it is freed with
        /// WlanFreeMemory.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        public static extern uint WlanGetAvailableNetworkList(
            [In] IntPtr hClientHandle,
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid,
            [In] WlanGetAvailableNetworkFlags flags,
            [In, Out] IntPtr reservedPtr,
            out IntPtr availableNetworkListPtr);

        /// <summary>
        /// The argv array is marshalled as an array of native string pointers, with argc passed
        /// beside it as a separate count.
        /// </summary>
        [DllImport("WCNConfigure.dll")]
        public static extern int Command(
            int argc,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPTStr, SizeConst=9)] string[] argv);

        #endregion

        #region singleton

        /// <summary>
        /// The single instance is created lazily by GetInstance and is never replaced afterwards.
        /// </summary>
        private static ConnectionSetup _instance = null;
        /// <summary>
        /// Guards only the creation of _instance; none of the instance members take this lock.
        /// </summary>
        private static readonly object singletonLock = new object();
        private static bool m_bIsInit = false;
        /// <summary>
        /// Shared by all callers of GetInterface. Zero means that no WLAN handle has been opened
        /// yet.
        /// </summary>
        private static IntPtr wlanHandle = IntPtr.Zero;

        /// <summary>
        /// Both the null test and the construction run inside the lock, so two threads calling this
        /// at the same moment get the same object.
        /// </summary>
        public static ConnectionSetup GetInstance()
        {
            lock(singletonLock)
            {
                if (_instance == null)
                    _instance = new ConnectionSetup();
            }

            return _instance;
        }

        #endregion

        /// <summary>
        /// Data handed to the thread-pool proc of the export dialog: the SSID to open, and an event
        /// that the proc sets when it has finished so that a waiting caller can go on.
        /// </summary>
        public class ExportProfileThreadInfo
        {
            public string Ssid;
            public AutoResetEvent Are;

            public ExportProfileThreadInfo(string ssid, AutoResetEvent are)
            {
                Ssid = ssid;
                Are = are;
            }
        }

        private int _WPSConnectionResult;

        public NetworkProfile[] NetworkList;
        public NetworkProfile[] SavedProfileList;

        private string _wlanExportProfileWirelessNetworkProperties = string.Empty;
        private string _wlanExportProfileWirelessNetworkPropertiesConnection = string.Empty;

        /// <summary>
        /// Auto-reset event that starts unsignalled. Each Set releases exactly one WaitOne in
        /// FireQuestionEvent or TurnOnSwitch and then resets itself, so an answer given while
        /// nothing is waiting is held for the next wait.
        /// </summary>
        public EventWaitHandle UserInputAREvent = new AutoResetEvent(false);
        /// <summary>
        /// Starts signalled, so every caller of TurnOnSwitch must Reset it first; otherwise WaitAny
        /// would return at once as if the switch had already been turned on.
        /// </summary>
        public EventWaitHandle SwitchOnAREvent = new AutoResetEvent(true);

        /// <summary>
        /// Router helper used only by ConnectUsingScripts, for the plug check, the UPnP lookup, the
        /// password check and profile creation.
        /// </summary>
        public Router router = new Router();

        #region Fired Events

        /// <summary>
        /// Raised synchronously on the worker thread. The handler's return is not awaited for any
        /// answer, and no handler may be missing, because the event is invoked without a null
        /// check.
        /// </summary>
        public delegate void MessageHandlerDelegate(Message message);

        public event MessageHandlerDelegate MessageEvent;

        /// <summary>
        /// The bool result of the handler is ignored everywhere in this class; answers come back
        /// only through TheUserSelection together with UserInputAREvent.
        /// </summary>
        public delegate bool QuestionHandlerDelegate(Question question);

        public event QuestionHandlerDelegate QuestionEvent;

        #endregion

        #region In/Out Parameters

        /// <summary>
        /// Queries AvailableNetworkListManager on every read, so the value follows whatever network
        /// is selected at that moment.
        /// </summary>
        public NetworkProfile CurrentProfile
        {
            get
            {
                AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();

                NetworkProfile profile = anlManager.GetSelectedProfile();

                return profile;
            }
        }

        public bool IsShownInFuture { get; set; }

        /// <summary>
        /// Written by the question handler before it signals UserInputAREvent, and reset to None by
        /// FireQuestionEvent and TurnOnSwitch before each question.
        /// </summary>
        public UserSelection TheUserSelection { get; set; }
        public bool WPSButtonPushed { get; set; }

        public bool IsPage8Shown { get; set; }

        #endregion

        #region Constructor and Dispose

        /// <summary>
        /// Private so that GetInstance is the only way to obtain an instance.
        /// </summary>
        private ConnectionSetup()
        {
        }

        public virtual void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Returns true as soon as the work is queued; the outcome arrives later through
        /// MessageEvent and QuestionEvent on a thread-pool thread.
        /// </summary>
        [STAThread]
        public bool CreateConnection(EntryPoint entry)
        {
            // Stored before the work item is queued, because CreateConnectionThreadProc,
            // IsRunFromVGCService and WaitCreatingAutoConnection all read it from the worker
            // thread.
            _entry = entry;
            ThreadPool.QueueUserWorkItem(this.CreateConnectionThreadProc, this);

            return true;
        }

        /// <summary>
        /// Entry point of the current run, kept for the whole run and replaced by the next
        /// CreateConnection call.
        /// </summary>
        private EntryPoint _entry;

        public void ExportProfile()
        {
        }

        /// <summary>
        /// The two property strings are stored in instance fields and read later by the worker, so
        /// a second call made before the first worker reads them replaces the values the first
        /// worker sends. Returns true once the work is queued.
        /// </summary>
        public bool ShowWindowsExportProfileDialog(ExportProfileThreadInfo threadInfo, string wlanExportProfileWirelessNetworkProperties, string wlanExportProfileWirelessNetworkPropertiesConnection)
        {
            _wlanExportProfileWirelessNetworkProperties = wlanExportProfileWirelessNetworkProperties;
            _wlanExportProfileWirelessNetworkPropertiesConnection = wlanExportProfileWirelessNetworkPropertiesConnection;
            ThreadPool.QueueUserWorkItem(this.ShowWindowsExportProfileDialogProc, threadInfo);
            return true;
        }

        delegate bool ShowWlanEditProfileUIDelegate(System.Text.StringBuilder ssid);

        /// <summary>
        /// Opens the WLAN profile editor asynchronously for the SSID, waits through
        /// BravafenMiscUtils.Delay(500) so that the editor can appear, sends it the two stored
        /// property strings, and then sets the caller's event.
        /// </summary>
        public void ShowWindowsExportProfileDialogProc(object threadInfo)
        {
            string ssid = ((ExportProfileThreadInfo)threadInfo).Ssid;
            // The SSID is copied into a StringBuilder with an initial capacity of 1000 characters
            // because the delegate signature takes a StringBuilder rather than a string.
            System.Text.StringBuilder profile = new System.Text.StringBuilder(1000);
            profile.Append(ssid);
            ShowWlanEditProfileUIDelegate aDelegate = new ShowWlanEditProfileUIDelegate(BravafenMiscUtils.ShowWlanEditProfileUI);
            // BeginInvoke returns without waiting and the result is never collected, so any return
            // value or exception from ShowWlanEditProfileUI is not seen here.
            aDelegate.BeginInvoke(profile, null, null);
            BravafenMiscUtils.Delay(500);
            // Are is set after the message is sent whatever the message achieved, so a waiter is
            // released even when the editor did not respond.
            BravafenMiscUtils.SendMessageToWlanEditProfileUI(ssid, _wlanExportProfileWirelessNetworkProperties, _wlanExportProfileWirelessNetworkPropertiesConnection);
            ((ExportProfileThreadInfo)threadInfo).Are.Set();
        }

        /// <summary>
        /// Result of each strategy: resolved means the flow has reached an end state (success, a
        /// final message, or cancellation) and the caller must stop; notResolved lets the caller
        /// try the next strategy.
        /// </summary>
        private enum FuncResult
        {
            resolved,
            notResolved
        }

        /// <summary>
        /// Thread-pool callback queued by CreateConnection. The object argument is not used; the
        /// branch is chosen by _entry, and any EntryPoint value without a case does nothing.
        /// </summary>
        private void CreateConnectionThreadProc(object o)
        {
            switch (_entry)
            {
                default:
                    break;

                case EntryPoint.mainMenu:
                    FireMessageEvent(Message.mainMenu);
                    break;

                case EntryPoint.easySetup:
                    MainProcess();
                    break;

                case EntryPoint.chooseDifferentNetwork:
                    // The flag makes MainProcess skip its checks for an existing connection and
                    // for Windows auto-connect, so the flow goes straight to the network list.
                    _chooseDifferentNetwork = true;
                    MainProcess();
                    break;

                // Runs an auto-connect attempt and then reports ProcessClosed whatever the attempt
                // returned.
                case EntryPoint.vgcService:
                    var wifiProfileMgr = ConnectionProfile.WifiProfileManager.GetInstance();
                    wifiProfileMgr.AutoConnect();

                    MessageEvent(Message.ProcessClosed);
                    break;

                // Only a YesOk answer starts the wizard; any other answer ends the run.
                case EntryPoint.oobeWifi:
                    FireQuestionEvent(Question.oobeContinue);
                    if (TheUserSelection == UserSelection.YesOk)
                        MainProcess();
                    else
                        FireMessageEvent(Message.ProcessFinished);
                    break;

                // Here the test is reversed: only No ends the run, and any other answer, Cancelled
                // included, starts the wizard.
                case EntryPoint.oobeWwan:
                    FireQuestionEvent(Question.doYouNeedHelp);

                    if (TheUserSelection == UserSelection.No)
                        FireMessageEvent(Message.ProcessFinished);
                    else
                        MainProcess();
                    break;

                // Starts directly at the network list, so neither the switch nor the existing
                // connection is checked.
                case EntryPoint.networkList:
                    ConnectUsingWPS();
                    break;

                case EntryPoint.checkHardwareSwitch:
                    HardwareSwitchProcess();
                    break;
            }
        }

        /// <summary>
        /// Set only by the chooseDifferentNetwork entry point and cleared by cancellation paths and
        /// start-over. Because the singleton keeps it, a later run sees whatever value the last run
        /// left.
        /// </summary>
        private bool _chooseDifferentNetwork = false;

        /// <summary>
        /// Public so that cancel paths and the subscriber can stop MainProcess and
        /// HardwareSwitchProcess from skipping the automatic-connection checks on later runs.
        /// </summary>
        public void SetDisableChooseDifferentNetwork()
        {
            _chooseDifferentNetwork = false;
        }

        /// <summary>
        /// Strategy chain for the easySetup, chooseDifferentNetwork and OOBE entry points. Each
        /// step returns early on resolved, and falling past every step ends without a final
        /// message. Any exception, including the Invalid choice! thrown by TurnOnSwitch, is turned
        /// into ProcessFinished.
        /// </summary>
        private void MainProcess()
        {
            try
            {
                // The hardware switch state is read once here and again at the second GetHWState
                // call below, because the switch may be changed while the earlier steps are
                // waiting.
                bool bStateOn = false;
                BravafenMiscUtils.GetHWState(ref bStateOn);

                // Unless a different network was asked for, an access point that is already
                // connected goes straight to ConnectedSubFlow. That flow always returns resolved,
                // so an existing connection ends the run here.
                if (_chooseDifferentNetwork == false)
                {
                    bool bIsAPConnected = BravafenMiscUtils.IsAPConnected();

                    if (bIsAPConnected)
                    {
                        if (ConnectedSubFlow() == FuncResult.resolved)
                        {
                            return;
                        }
                    }
                }

                if (bStateOn == false)
                {
                    // Clears the initially signalled event before TurnOnSwitch waits on it; see
                    // SwitchOnAREvent.
                    SwitchOnAREvent.Reset();

                    FuncResult fr = TurnOnSwitch();

                    if (fr == FuncResult.resolved)
                    {
                        return;
                    }
                }
                else
                {
                    //func result is not important -
                    TurnOnSoftSwitch();

                    // Pings about once a second: with a limit of 3 the loop makes four ping
                    // attempts, roughly four seconds, before giving up.
                    if (_chooseDifferentNetwork == false)
                    {
                        FuncResult fr = WaitWindowsToCreateConnection(3);
                        if (fr == FuncResult.resolved)
                        {
                            return;
                        }
                    }

                    // The second check asks WifiProfileManager to connect to a saved profile; a
                    // return code showing that any attempt was made ends the flow as resolved.
                    if (_chooseDifferentNetwork == false)
                    {
                        FuncResult fr = WaitCreatingAutoConnection();
                        if (fr == FuncResult.resolved)
                        {
                            return;
                        }
                    }
                }

                // Checked again because the switch may have been turned off while the automatic
                // attempts were running; when it is off, the user is asked to turn it on before
                // WPS is tried.
                BravafenMiscUtils.GetHWState(ref bStateOn);
                if (bStateOn)
                {
                    TurnOnSoftSwitch();
                }
                else
                {
                    SwitchOnAREvent.Reset();
                    FuncResult fr1 = TurnOnSwitch();
                    if (fr1 == FuncResult.resolved)
                    {
                        return;
                    }
                }

                // ConnectUsingWPS leaves the chain unresolved only when no WPS method led to a
                // result; ConnectUsingScripts then returns resolved on every path it can reach.
                if (ConnectUsingWPS() == FuncResult.resolved)
                {
                    return;
                }

                if (ConnectUsingScripts() == FuncResult.resolved)
                {
                    return;
                }
            }
            catch (Exception)
            {
                // Every exception in the chain ends the wizard with ProcessFinished; the exception
                // itself is discarded.
                FireMessageEvent(Message.ProcessFinished);
            }
        }

        /// <summary>
        /// Blocks for the answer to the noThanks question and then writes the registry flag that
        /// turns the wizard off, whatever the answer was.
        /// </summary>
        public void NotUseWizardInFutureProcess()
        {
            FireQuestionEvent(Question.noThanks);

            SetVGCServiceState(false);
        }

        /// <summary>
        /// Raises MessageEvent on the calling thread and returns once all handlers have run.
        /// </summary>
        private void FireMessageEvent(Message message)
        {
            MessageEvent(message);
        }

        /// <summary>
        /// Clears the previous answer, raises the question, and blocks until UserInputAREvent is
        /// set. If a handler runs on this same thread and waits for the UI before setting the event
        /// itself, the wizard stops here, so answering must happen on another thread that writes
        /// TheUserSelection and then calls Set.
        /// </summary>
        private UserSelection FireQuestionEvent(Question question)
        {
            TheUserSelection = UserSelection.None;
            QuestionEvent(question);

            // No timeout: if the event is never set, the worker thread waits forever.
            UserInputAREvent.WaitOne();

            return TheUserSelection;
        }

        public void callMessageEventMainMenu()
        {
            FireMessageEvent(Message.ProcessFinished);
        }

        /// <summary>
        /// Always ends the run with ProcessFinished and returns resolved.
        /// </summary>
        private FuncResult ConnectToPublicWiFi()
        {
            FuncResult fr = FuncResult.resolved;

            FireMessageEvent(Message.ProcessFinished);

            return fr;
        }

        private bool TryWPSConnection()
        {
            return true;
        }

        /// <summary>
        /// Looks up the connected profile, disconnects it, and then hands its SSID to
        /// SavedUnsecureProfileManager as both arguments of SaveProfile. When nothing is connected,
        /// nothing is disconnected or saved.
        /// </summary>
        public void SaveUnsecureNetwork()
        {
            AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();
            ConnectionProfile.SavedUnsecureProfileManager sunpManager = ConnectionProfile.SavedUnsecureProfileManager.GetInstance();


            NetworkProfile networkProfile = null;
            if (anlManager != null)
                networkProfile = anlManager.GetConnectedProfile();

            if (networkProfile != null)
            {
                // The disconnect happens before the save, so by the time this method returns the
                // network is no longer connected.
                networkProfile.Disconnect();
                sunpManager.SaveProfile(networkProfile.SSID.ToString() , networkProfile.SSID.ToString());
            }            
        }

        /// <summary>
        /// Tries three sources in a fixed order (the selected available network, the profile
        /// selected in the saved unsecure list, then the profile the access point is connected on)
        /// and disconnects the first one found. It does nothing if all three are null.
        /// </summary>
        public void DisconnectCurrent()
        {
            AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();
            ConnectionProfile.SavedUnsecureProfileManager sunpManager = ConnectionProfile.SavedUnsecureProfileManager.GetInstance();


            NetworkProfile networkProfile = anlManager.GetSelectedProfile();
            
            if (networkProfile == null)
                networkProfile = sunpManager.GetSelectedProfile();

            if (networkProfile == null)
                networkProfile = anlManager.GetAPConnectedProfile();

            if (networkProfile != null)
            {
                networkProfile.Disconnect();
            }
        }  

        /// <summary>
        /// Asks the user to pick a network and then chooses a method from the profile: push-button
        /// WPS first, then PIN WPS, then the security key; an open network connects directly.
        /// Returns resolved unless a method below reports notResolved; a network list answer other
        /// than YesOk or Cancelled also returns resolved.
        /// </summary>
        private FuncResult ConnectToAvaiableNetwork()
        {
            FuncResult fr = FuncResult.resolved;

            FireQuestionEvent(Question.showNetworkList);

            if (TheUserSelection == UserSelection.YesOk)
            {
                AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();
                
                NetworkProfile profile = anlManager.GetSelectedProfile();

                if (profile != null)
                {
                    // An unsecured network skips all WPS and key handling and goes to the direct
                    // connect in the else branch.
                    if (profile.IsSecurityEnabled)
                    {
                        if (profile.IsWpsSupported)
                        {
                            // WpsConfigMethods is a bit mask. For example, a router that
                            // advertises both push-button and keypad takes only this branch,
                            // because push-button is tested first.
                            if ((profile.WpsConfigMethods & (uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_PUSHBUTTON) != 0)
                            {
                                fr = ConnectWithWPSButton();
                                return fr;
                            }

                            if (((profile.WpsConfigMethods & (uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_KEYPAD) != 0)
                                || ((profile.WpsConfigMethods & (uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_DISPLAY) != 0))
                            {
                                fr = ConnectWithWPSPin();

                                // When the PIN attempt fails and the last answer was
                                // UsingSecurityKey, the user has asked to type a key instead, so
                                // the key flow runs before returning.
                                if (fr == FuncResult.notResolved && TheUserSelection == UserSelection.UsingSecurityKey)
                                {
                                    fr = ConnectWithSecurityKey();
                                }

                                return fr;
                            }

                            // The network supports WPS but advertises neither push-button nor PIN,
                            // so only the security key is left.
                            fr = ConnectWithSecurityKey();

                            return fr;
                        }

                        fr = ConnectWithSecurityKey();

                        return fr;
                    }
                    else
                    {
                        // DoNothing connects using the profile alone, with no WPS or key prompt.
                        if (profile.Connect(NetworkProfile.ConnectingMethod.DoNothing)) // just using profile to connect
                        {
                            bool bIsAPConnected = false;
                            // Two polls one second apart give the access point about two seconds
                            // to report a connection.
                            for (int i = 0; i < 2; i++)
                            {
                                Thread.Sleep(1000);
                                bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                                if (bIsAPConnected)
                                {
                                    break;
                                }
                            }

                            if (bIsAPConnected)
                            {
                                fr = ConnectedSubFlow();
                                return fr;
                            }
                            else
                            {
                                // Shown through QuestionEvent directly, so the worker does not
                                // wait for an answer, and fr stays resolved.
                                QuestionEvent(Question.sorry);
                            }
                        }
                        else
                        {
                            QuestionEvent(Question.sorry);
                        }
                    }
                }
            }
            else if (TheUserSelection == UserSelection.Cancelled)
            {
                // Cancelling the network list clears the choose-different flag and drops any
                // current connection before reporting ProcessFinished.
                _chooseDifferentNetwork = false;
                DisconnectCurrent();
                FireMessageEvent(Message.ProcessFinished);
            }

            return fr;
        }

        /// <summary>
        /// The object parameter matches the WaitCallback signature and is not used. The flags are
        /// cleared first so that only NoButton or WpsStartOver calls made during this Connect can
        /// set them.
        /// </summary>
        public void ConnectUsingPBC(object o)
        {
            NetworkProfile.NoButtonClicked = false;
            NetworkProfile.WpsStartOverClicked = false;
            NetworkProfile.WPSButtonPressed = false;

            var profileMgr = AvailableNetworkListManager.GetInstance();
            var profile = profileMgr.GetSelectedProfile();
            // Connect is called synchronously, so this method returns only after the push-button
            // attempt has succeeded or failed.
            bool bConnectSuccessful = profile.Connect(NetworkProfile.ConnectingMethod.PinByUser);
            if (bConnectSuccessful)
            {
                NetworkProfile.WPSButtonPressed = true;
                MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event29_WPS_Request, true);
            }
            else
            {
                // A failure is logged only when neither NoButton nor WpsStartOver was called
                // during the attempt, so a user who backs out is not counted as a failed WPS
                // request.
                if (!NetworkProfile.NoButtonClicked && !NetworkProfile.WpsStartOverClicked)
                {
                    MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event29_WPS_Request, false);
                }
            }
        }

        /// <summary>
        /// WPS-first flow used by MainProcess, the networkList entry point and the other switch
        /// flows. Push-button is offered when the router advertises it, otherwise PIN, with a
        /// fallback to the security key. The cable answer on the list shows the usingCable message
        /// without waiting and returns resolved.
        /// </summary>
        private FuncResult ConnectUsingWPS()
        {
            FuncResult fr = FuncResult.resolved;

            // Blocks until the user answers the network list; the chosen network is then read from
            // AvailableNetworkListManager rather than from the answer.
            FireQuestionEvent(Question.showNetworkList);

            if (TheUserSelection == UserSelection.YesOk)
            {
                AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();

                NetworkProfile profile = anlManager.GetSelectedProfile();

                if (profile != null)
                {
                    if (profile.IsSecurityEnabled)
                    {
                        if (profile.IsWpsSupported)
                        {
                            bool bCanUsePBC = false;
                            bool bCanUsePin = false;

                            // Push-button wins over PIN here just as in ConnectToAvaiableNetwork;
                            // PIN is considered only when the push-button bit is clear.
                            if ((profile.WpsConfigMethods & (uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_PUSHBUTTON) != 0)
                            {
                                FireQuestionEvent(Question.pushWpsButton);

                                switch (TheUserSelection)
                                {
                                    // Done only records that the user reports pressing the router
                                    // button; no Connect call is made here, and the code below
                                    // just polls IsAPConnected.
                                    case UserSelection.Done:
                                        bCanUsePBC = true;

                                        break;

                                    // Both flags stay false, so the code below falls through to
                                    // the NetworkProfile static flags; any answer not listed in
                                    // this switch takes the same path.
                                    case UserSelection.UsingCableConnection:
                                        break;

                                    // WpsStartOver sets the static start-over flag, clears the
                                    // choose-different flag and raises mainMenu, after which the
                                    // flow is resolved.
                                    case UserSelection.Cancelled:
                                        WpsStartOver();
                                        return FuncResult.resolved;

                                    case UserSelection.UsingSecurityKey:
                                        return ConnectWithSecurityKey();
                                }
                                
                            }
                            else if (((profile.WpsConfigMethods & (uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_KEYPAD) != 0)
                                || ((profile.WpsConfigMethods & (uint)WPS_CONFIG_MTHODS.eWPS_CONFIG_DISPLAY) != 0))
                            {
                                // Recorded so that a later timeout re-asks with pinToConnectFailed
                                // instead of moving to the key flow.
                                bCanUsePin = true;

                                // The first question is asked once; later rounds of the loop
                                // depend on the pinToConnectFailed answer given inside it.
                                FireQuestionEvent(Question.pinToConnect);

                                while (true)
                                {
                                    if (TheUserSelection == UserSelection.YesOk)
                                    {
                                        NetworkProfile.NoButtonClicked = false;
                                        NetworkProfile.WpsStartOverClicked = false;

                                        // bCanUsePBC is reused here to hold the PIN result, so the
                                        // shared wait-for-connection block below handles PIN and
                                        // push-button successes alike.
                                        bCanUsePBC = profile.Connect(NetworkProfile.ConnectingMethod.ByUserEnteredPin);

                                        if (bCanUsePBC)
                                        {
                                            MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event31_WPS_PIN, true);
                                            break;
                                        }
                                        else
                                        {
                                            MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event31_WPS_PIN, false);
                                            FireQuestionEvent(Question.pinToConnectFailed);
                                        }
                                    }
                                    else if(TheUserSelection == UserSelection.Cancelled)
                                    {
                                        // A cancelled PIN clears the choose-different flag and
                                        // ends the run with ProcessFinished.
                                        SetDisableChooseDifferentNetwork();
                                        FireMessageEvent(Message.ProcessFinished);
                                        fr = FuncResult.resolved;
                                        return fr;
                                    }
                                    else if (TheUserSelection == UserSelection.UsingSecurityKey)
                                    {
                                        // Leaves the loop with bCanUsePBC false, so the test just
                                        // below sends the user to the key flow.
                                        break;
                                    }
                                }

                                if (!bCanUsePBC)
                                {
                                    return ConnectWithSecurityKey();
                                }
                            }

                            // After a push-button Done or a PIN success, the access point gets two
                            // one-second polls. A connection hands over to ConnectedSubFlow with a
                            // limit of two, whose result is always resolved.
                            if (bCanUsePBC)
                            {
                                FireMessageEvent(Message.waitingSystemCreatingConnection);

                                bool bIsAPConnected = false;
                                for (int i = 0; i < 2; i++)
                                {
                                    Thread.Sleep(1000);
                                    bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                                    if (bIsAPConnected)
                                    {
                                        fr = ConnectedSubFlow(2);

                                        break;
                                    }
                                }

                                // On timeout, a PIN user gets the PIN-failed question and the flow
                                // returns resolved. A push-button user is moved to the security
                                // key instead.
                                if (!bIsAPConnected)
                                {
                                    if (bCanUsePin)
                                    {
                                        FireQuestionEvent(Question.pinToConnectFailed); // same message as timeout
                                    }
                                    else
                                    {
                                        return ConnectWithSecurityKey();
                                    }
                                }
                            }
                            else if (NetworkProfile.WpsStartOverClicked) // cancel
                            {
                                // These static flags keep whatever value the last Connect call or
                                // the subscriber left in them, since nothing in this branch resets
                                // them.
                                fr = FuncResult.resolved;
                            }
                            else if (NetworkProfile.NoButtonClicked)
                            {
                                // The No button means the user declined WPS, so the key flow runs.
                                return ConnectWithSecurityKey();
                            }
                            else // if no pin!
                            {
                                // The only notResolved outcome of this method, which lets the
                                // caller go on to ConnectUsingScripts.
                                fr = FuncResult.notResolved;
                            }
                        }
                        else
                        {
                            // A secured network without WPS support goes straight to the key flow.
                            return ConnectWithSecurityKey();
                        }
                    }
                    else
                    {
                        // Open network: the same direct connect, two-second poll and sorry message
                        // as in ConnectToAvaiableNetwork.
                        if (profile.Connect(NetworkProfile.ConnectingMethod.DoNothing)) // just using profile to connect
                        {
                            bool bIsAPConnected = false;
                            for (int i = 0; i < 2; i++)
                            {
                                Thread.Sleep(1000);
                                bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                                if (bIsAPConnected)
                                {
                                    break;
                                }
                            }

                            if (bIsAPConnected)
                            {
                                fr = ConnectedSubFlow();
                                return fr;
                            }
                            else
                            {
                                QuestionEvent(Question.sorry);
                            }
                        }
                        else
                        {
                            QuestionEvent(Question.sorry);
                        }
                    }
                }
            }
            else if (TheUserSelection == UserSelection.Cancelled)
            {
                // Cancelling the list ends the whole run, not just this step; fr stays resolved.
                _chooseDifferentNetwork = false;
                DisconnectCurrent();
                FireMessageEvent(Message.ProcessFinished);
            }
            else if (TheUserSelection == UserSelection.UsingCableConnection)
            {
                // Not awaited: the message is raised and the method returns resolved at once.
                QuestionEvent(Question.usingCable);
            }

            return fr;
        }

        /// <summary>
        /// Calls GetPELVOVANImageRegion, whose return value is not used here; the answer comes only
        /// from IsCurrentUILanguageSupported.
        /// </summary>
        private bool CheckLanguageAndRegion()
        {
            BravafenMiscUtils.GetPELVOVANImageRegion();

            if (IsCurrentUILanguageSupported())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Router-assisted setup: confirm that a router is plugged in, find it over UPnP, check its
        /// password, ask the user to create a profile through the router, and then check the
        /// connection. Every return path sets resolved, so callers stop after this method. When the
        /// language and region are not supported, all router steps are skipped and the method drops
        /// to the final check, which normally shows sorry.
        /// </summary>
        private FuncResult ConnectUsingScripts()
        {
            FuncResult fr = FuncResult.notResolved;

            bool bInternetOk = false;
            bool bEverConnectIsShown = false;
            bool isCongratulationsShown = false;
            bool bIsAPConnected = false;

            // Selects the first wording of the start question; after an answer that did not find a
            // plugged router, the second wording is shown.
            bool bIsFirstTimeAskingConfigureStart = true;

            if (CheckLanguageAndRegion())
            {
                bool bIsPlugged = false;

                // Leaves only on a YesOk answer with a plugged router, or on Cancelled. Any other
                // answer, or YesOk with nothing plugged in, asks again.
                while (true)
                {
                    if (bIsFirstTimeAskingConfigureStart)
                    {
                        FireQuestionEvent(Question.vwwConfigureStart);
                    }
                    else
                    {
                        FireQuestionEvent(Question.vwwConfigureStart1);
                    }
                
                
                    if (TheUserSelection == UserSelection.YesOk)
                    {
                        if (router.IsPlugged())
                        {
                            bIsPlugged = true;
                            break;
                        }
                    
                        bIsFirstTimeAskingConfigureStart = false;
                    }
                    else if (TheUserSelection == UserSelection.Cancelled)
                    {
                        break;
                    }
                }

                // Cancelling leaves bIsPlugged false, so the run ends here with ProcessFinished.
                if (!bIsPlugged)
                {
                    FireMessageEvent(Message.ProcessFinished);
                    fr = FuncResult.resolved;

                    return fr;
                }

                FireMessageEvent(Message.vwwSearchingRouterInfo);
                // A successful UPnP lookup is logged and followed by a password check. A failed
                // one is logged and goes straight to the manual router-selection question.
                if (router.UPnPProcedure())
                {
                    MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event57_VWW_Plugged_Router, true);
                    FireMessageEvent(Message.vwwRouterInfo);

                    Thread.Sleep(1000);

                    FireMessageEvent(Message.vwwCheckingPassword);
                    if (router.IsPasswordCorrect())
                    {
                        bInternetOk = true;
                    }
                }
                else
                {
                    MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event57_VWW_Plugged_Router, false);
                }

                if (bInternetOk == false)
                {
                    FireQuestionEvent(Question.vwwRouterSelection);
                    // Router settings are read right after the question and before Cancelled is
                    // tested, so they are read even when the user cancels.
                    router.GetRouterSetting();

                    if (TheUserSelection == UserSelection.Cancelled)
                    {
                        FireMessageEvent(Message.ProcessFinished);
                        fr = FuncResult.resolved;

                        return fr;
                    }
                }

                // Leaves only when the password check passes or the user cancels, so bInternetOk
                // is true whenever execution gets past this loop. The first failure asks
                // vwwEnterRouterInfo and later ones ask vwwEnterRouterInfo2.
                while (true)
                {
                    FireMessageEvent(Message.vwwCheckingPassword);
                    Thread.Sleep(1000);
                    if (router.IsPasswordCorrect())
                    {
                        bInternetOk = true;
                        break;
                    }

                    // bEverConnectIsShown also decides later which success or failure metric is
                    // logged: 58 when the user never had to type router info, 59 otherwise.
                    if (bEverConnectIsShown == false)
                    {
                        bEverConnectIsShown = true;
                        FireQuestionEvent(Question.vwwEnterRouterInfo);

                        if (TheUserSelection == UserSelection.Cancelled)
                        {
                            FireMessageEvent(Message.ProcessFinished);
                            fr = FuncResult.resolved;

                            return fr;
                        }
                    }
                    else
                    {
                        FireQuestionEvent(Question.vwwEnterRouterInfo2);
                        if (TheUserSelection == UserSelection.Cancelled)
                        {
                            FireMessageEvent(Message.ProcessFinished);
                            fr = FuncResult.resolved;

                            return fr;
                        }
                    }
                    Thread.Sleep(1000);
                }

                // Up to two rounds of profile creation. An exit code of 0 from CreateProfile
                // counts as success; any other code, or an answer other than YesOk, leads to the
                // enter-router-info question.
                UInt32 m_CreateProfilExitcode = 0;
                for (int i = 0; i < 2; i++)
                {
                    if (bInternetOk)
                    {
                        m_CreateProfilExitcode = 0;

                        FireMessageEvent(Message.vwwAccessingRouter);
                        Thread.Sleep(1000);

                        // The user must confirm before CreateProfile runs; a different answer
                        // skips creation for this round.
                        FireQuestionEvent(Question.vwwIEAccessingRouter);

                        if (TheUserSelection == UserSelection.YesOk)
                        {
                            FireMessageEvent(Message.vwwCreatingAndConnecting);
                            m_CreateProfilExitcode = router.CreateProfile();

                            if (m_CreateProfilExitcode == 0)
                            {
                                isCongratulationsShown = true;

                                FireMessageEvent(Message.vwwConfiguringCompleted);

                                Thread.Sleep(1000);

                                break;
                            }
                        }
                    }

                    // Reached after a round that did not succeed. The flag is set so the final
                    // metric reports the case where router info was asked for.
                    bEverConnectIsShown = true;

                    FireQuestionEvent(Question.vwwEnterRouterInfo2);

                    if (TheUserSelection == UserSelection.Cancelled)
                    {
                        FireMessageEvent(Message.ProcessFinished);
                        fr = FuncResult.resolved;

                        return fr;
                    }

                }

                FireMessageEvent(Message.vwwCheckingInternet);
                Thread.Sleep(1000);
            }

            // The final result depends both on a connected access point and on a profile having
            // been created in this run; with either one missing, the failure metric is logged and
            // sorry is shown.
            bIsAPConnected = BravafenMiscUtils.IsAPConnected();
            if (bIsAPConnected)
            {
                if (isCongratulationsShown)
                {
                    if (bEverConnectIsShown == false)
                    {
                        MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event58_VWW_Internet_Success_Plugged, true);
                    }
                    else
                    {
                        MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event59_VWW_Internet_Success_Not_Plugged, true);
                    }

                    // With an access point connected, a failed ping is reported as noInternet;
                    // both outcomes are resolved.
                    bool bIsPingOk = BravafenMiscUtils.IsPingOk();

                    if (bIsPingOk)
                    {
                        fr = FuncResult.resolved;

                        QuestionEvent(Question.congratulations2);

                        return fr;
                    }
                    else
                    {
                        QuestionEvent(Question.noInternet);
                        fr = FuncResult.resolved;
                        return fr;
                    }
                    
                }
            }
            if (bEverConnectIsShown == false)
            {
                MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event58_VWW_Internet_Success_Plugged, false);
            }
            else
            {
                MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event59_VWW_Internet_Success_Not_Plugged, false);
            }
            // Not awaited: sorry is raised and the method returns resolved at once.
            QuestionEvent(Question.sorry);
            fr = FuncResult.resolved;
            return fr;
        }

        /// <summary>
        /// Returns true only when the current region is in regionLang. For a listed region, a UI
        /// language whose two-letter prefix is in lang is accepted only if it is es, en, pt or fr,
        /// while a prefix not in lang is accepted.
        /// </summary>
        private bool IsCurrentUILanguageSupported()
        {
            // Two-letter prefixes checked against the start of CultureInfo.CurrentUICulture.Name.
            var lang = new[] {"en", "el", "ja", "de", "cs", "es", "fr", "hu", "it", "ko", "nl", "pl", "pt", "ru", "sk", "th", "zh", "us", "tr", "bg", "ro"};
            // Region matching compares RegionInfo.EnglishName with exact, case-sensitive strings,
            // so a name that differs only in spelling or case counts as unsupported.
            var sCurrentRegion = RegionInfo.CurrentRegion.EnglishName;
            var regionLang = new[]
                         {
                             "Peru", "Puerto Rico", "Argentina", "Bolivia", "Chile", "Venezuela", "Uruguay", "Nicaragua", "Panama",
                             "Paraguay", "Mexico", "Honduras", "Guatemala", "El Salvador", "Dominican Republic", "Costa Rica",
                             "Colombia", "Ecuador", "Brazil", "Canada", "United States"
                         };
            // Example: region United States with UI culture de-DE gives prefix de, which is in
            // lang but is not es, en, pt or fr, so the result is false. With sv-SE the prefix sv
            // is not in lang, so the result is true. With region Germany the result is false
            // whatever the language.
            bool bRegionSupported = regionLang.Contains(sCurrentRegion);

            var cultureInfo = CultureInfo.CurrentUICulture;
            if (bRegionSupported)
            {
                // Substring(0, 2) needs a culture name of at least two characters; an empty name,
                // as for the invariant culture, makes it throw ArgumentOutOfRangeException.
                if (lang.Contains(cultureInfo.Name.ToLower().Substring(0, 2)))
                {
                    if (cultureInfo.Name.ToLower().StartsWith("es") || cultureInfo.Name.ToLower().StartsWith("en") ||
                        cultureInfo.Name.ToLower().StartsWith("pt") || cultureInfo.Name.ToLower().StartsWith("fr"))
                    {
                        return true;
                    }

                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Waits for Windows to connect by pinging: one attempt, a one-second sleep, and a stop
        /// once the counter reaches nTimeout. On success it runs ConnectedSubFlow, which returns
        /// resolved; otherwise it returns notResolved.
        /// </summary>
        private FuncResult WaitWindowsToCreateConnection(int nTimeout)
        {
            bool isPingOK = false;

            FuncResult fr = FuncResult.resolved;

            FireMessageEvent(Message.waitingSystemCreatingConnection);

            // Trace for nTimeout 3: the test after each sleep compares 0, 1, 2, 3 with 3 and stops
            // on the fourth, so there are four pings and about four seconds of sleep. A limit of 5
            // gives six pings.
            int nTimer = 0;
            while (!isPingOK)
            {
                isPingOK = BravafenMiscUtils.IsPingOk();

                if (isPingOK)
                {
                    break;
                }

                Thread.Sleep(1000);

                if ((nTimer++) >= nTimeout)
                {
                    break;
                }
            }

            if (isPingOK)
            {
                fr = ConnectedSubFlow();
                return fr;
            }

            fr = FuncResult.notResolved;

            return fr;
        }

        public static void TurnOnSoftSwitch()
        {
        }

        /// <summary>
        /// Asks the user to turn on the wireless switch and waits until either the answer arrives
        /// or SwitchOnAREvent is set. Callers must Reset SwitchOnAREvent first. Returns resolved
        /// when the run has ended here, and notResolved when the switch came on but no connection
        /// appeared.
        /// </summary>
        private FuncResult TurnOnSwitch()
        {
            // Cleared before the question so that None afterwards means that SwitchOnAREvent, not
            // a user answer, ended the wait.
            TheUserSelection = UserSelection.None;

            FuncResult fr = FuncResult.resolved;

            // Raised without blocking, because the wait below covers both the user's answer and
            // the switch being turned on.
            QuestionEvent(Question.turnOnSwitch);

            var handles = new WaitHandle[] {UserInputAREvent, SwitchOnAREvent};

            // Returns as soon as either handle is set. Because both are auto-reset events, only
            // the one that ended the wait is consumed, and a later Set of the other stays pending
            // for its next wait.
            WaitHandle.WaitAny(handles);

            // None means the switch was turned on. With saved profiles present, Windows gets about
            // six seconds of pings and then an auto-connect attempt; with no saved profile it gets
            // a fixed ten-second pause and the method returns notResolved.
            if (TheUserSelection == UserSelection.None)
            {
                TurnOnSoftSwitch();

                ConnectionProfile.WifiProfileManager wifiProfileMgr = ConnectionProfile.WifiProfileManager.GetInstance();
                // If either ConnectedSubFlow or the auto-connect step resolves the flow, the
                // method returns resolved. If neither does, it returns notResolved and the caller
                // goes on to WPS.
                if (wifiProfileMgr.isAnyProfileExist())
                {
                    fr = WaitWindowsToCreateConnection(5);
                    if (fr == FuncResult.notResolved)
                    {
                        FireMessageEvent(Message.waitingSystemCreatingConnection);
                        fr = WaitCreatingAutoConnection();
                    }
                }
                else
                {
                    FireMessageEvent(Message.waitingSystemCreatingConnection);
                    // A fixed ten-second pause, presumably to let the adapter come up; nothing is
                    // checked during it.
                    Thread.Sleep(10000);
                    fr = FuncResult.notResolved;
                }
            }
            else if (TheUserSelection == UserSelection.UsingCableConnection)
            {
                // Blocks for an answer to the cable question, then ends the run with
                // ProcessFinished; fr stays resolved.
                FireQuestionEvent(Question.usingCable);
                FireMessageEvent(Message.ProcessFinished);
            }
            else if (TheUserSelection == UserSelection.Cancelled)
            {
                FireMessageEvent(Message.ProcessFinished);
            }
            else
            {
                // Any answer other than None, UsingCableConnection or Cancelled ends up here. The
                // callers' catch-all handlers end the flow with ProcessFinished.
                throw (new Exception("Invalid choice!"));
            }            

            return fr;
        }

        public bool SignupWWAN()
        {
            return true;
        }

        /// <summary>
        /// Returns the InstallPath string from the named HKLM key using the registry view of the
        /// running process, so a 32-bit process may be redirected. Returns null when the key or
        /// value is missing, when the value is not a string, or when it is empty.
        /// </summary>
        public static string GetVMBSInstallPath()
        {
            string installPath = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Sony Corporation\\PELVOVAN Mobile Broadband Setup"))
            {
                if (key != null)
                {
                    installPath = key.GetValue("InstallPath") as string;
                    key.Close();
                    // An empty string is normalised to null, so callers need only one check for a
                    // missing path.
                    if ((installPath != null) && (installPath.Length == 0))
                    {
                        installPath = null;
                    }
                }
            }
            return installPath;
        }
        /// <summary>
        /// Same lookup and null handling as GetVMBSInstallPath, but the key is opened through the
        /// 64-bit registry view, so a 32-bit process reads the native 64-bit hive instead of the
        /// redirected one.
        /// </summary>
        public static string GetPELVOVANCareInstallPath()
        {
            string installPath = null;
            var sRequiredPath = @"SOFTWARE\Sony Corporation\PELVOVAN Care";
            RegistryKey regKey64Bit = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            using (RegistryKey key = regKey64Bit.OpenSubKey(sRequiredPath))
            {
                if (key != null)
                {
                    installPath = key.GetValue("InstallPath") as string;
                    key.Close();
                    if ((installPath != null) && (installPath.Length == 0))
                    {
                        installPath = null;
                    }
                }
            }
            return installPath;
        }

        /// <summary>
        /// Checks the access point twice in a row with no delay; when either check succeeds it runs
        /// ConnectedSubFlow and returns true, otherwise it returns false without raising any event.
        /// </summary>
        public bool OnCableNextClicked()
        {
            bool bIsAPConnected = false;

            for (int i = 0; i < 2; i++)
            {
                bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                if (bIsAPConnected)
                {
                    ConnectedSubFlow();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Raises mainMenu on the caller's thread; unlike WpsStartOver, it changes neither the
        /// static WPS flag nor the choose-different flag.
        /// </summary>
        public void StartOver()
        {
            MessageEvent(Message.mainMenu);
        }

        /// <summary>
        /// The static flag is set first so that a Connect call in progress, and the checks after
        /// it, can see that the user chose to start over.
        /// </summary>
        public void WpsStartOver()
        {
            NetworkProfile.WpsStartOverClicked = true;
            SetDisableChooseDifferentNetwork();
            MessageEvent(Message.mainMenu);
        }

        /// <summary>
        /// Only sets the static flag; the code that called Connect reads it after Connect returns,
        /// to send the user to the PIN or key flow.
        /// </summary>
        public void NoButton()
        {
            NetworkProfile.NoButtonClicked = true;
        }

        public void OnP35CannotFind()
        {
        }

        /// <summary>
        /// Push-button WPS used by ConnectToAvaiableNetwork. A successful Connect is followed by a
        /// five-second access-point check; when no connection appears, or the attempt failed and
        /// was not a start-over, the PIN flow takes over. Returns notResolved only when no profile
        /// is selected.
        /// </summary>
        private FuncResult ConnectWithWPSButton()
        {
            FuncResult fr = FuncResult.notResolved;
            bool bConnectionResult = false;

            var profileMgr = AvailableNetworkListManager.GetInstance();
            var profile = profileMgr.GetSelectedProfile();
            if (profile != null)
            {
                // Raised without waiting, so Connect below starts while the push-button prompt is
                // on screen.
                QuestionEvent(Question.pushWpsButton);

                // Cleared so that only presses made during this attempt are seen.
                NetworkProfile.NoButtonClicked = false;
                NetworkProfile.WpsStartOverClicked = false;
                WPSButtonPushed = false;

                bConnectionResult = profile.Connect(NetworkProfile.ConnectingMethod.PinByUser);

                if (bConnectionResult)
                {
                    WPSButtonPushed = true;
                    FireMessageEvent(Message.waitingSystemCreatingConnection);
                    MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32) VECEventIDs.Event29_WPS_Request,
                                                                     WPSButtonPushed);
                    
                    bool bIsAPConnected = false;
                    // All five one-second polls always run, with no early exit, so only the
                    // reading taken after the fifth second decides the branch below.
                    for (int i = 0; i < 5; i++)
                    {
                        Thread.Sleep(1000);
                        bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                    }

                    // ConnectedSubFlow with a limit of five tries the ping six times; its result
                    // is then replaced by resolved just below.
                    if (bIsAPConnected)
                    {
                        fr = ConnectedSubFlow(5);
                    }
                    else
                    {
                        return ConnectWithWPSPin();
                    }

                    fr = FuncResult.resolved;
                }
                else
                {
                    // WPSButtonPushed is still false here, so the metric always records a failed
                    // request.
                    MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32) VECEventIDs.Event29_WPS_Request,
                                                                     WPSButtonPushed);

                    // Start-over ends this method as resolved; a No press or any other failure
                    // falls back to the PIN flow.
                    if (NetworkProfile.WpsStartOverClicked) // cancel
                    {
                        fr = FuncResult.resolved;
                    }
                    else if (NetworkProfile.NoButtonClicked)
                    {
                        return ConnectWithWPSPin();
                    }
                    else // if no pin!
                    {
                        return ConnectWithWPSPin();
                    }
                }
            }

            return fr;
        }

        /// <summary>
        /// PIN WPS: ask for the PIN, retry until it connects, the user cancels or the user switches
        /// to the key, then poll the access point for five seconds. Any outcome other than a
        /// confirmed connection or a cancellation moves on to ConnectWithSecurityKey. Returns
        /// notResolved only when no profile is selected.
        /// </summary>
        private FuncResult ConnectWithWPSPin()
        {
            FuncResult fr = FuncResult.notResolved;

            AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();

            NetworkProfile profile = anlManager.GetSelectedProfile();

            if (profile != null)
            {
                bool bConnectionResult = false;

                // Blocks for the first answer; each later round of the loop reads the answer to
                // pinToConnectFailed.
                FireQuestionEvent(Question.pinToConnect);

                // The loop tests the stored TheUserSelection again each round and asks a new
                // question only after a failed connect. A fresh question therefore comes only
                // after YesOk, and Cancelled or UsingSecurityKey ends the loop.
                while (true)
                {
                    if (TheUserSelection == UserSelection.YesOk)
                    {
                        NetworkProfile.NoButtonClicked = false;
                        NetworkProfile.WpsStartOverClicked = false;

                        // ByUserEnteredPin uses the PIN the user entered in answer to the
                        // question; the flags are cleared first so that NoButton and WpsStartOver
                        // calls made during this attempt are what the code sees afterwards.
                        bConnectionResult = profile.Connect(NetworkProfile.ConnectingMethod.ByUserEnteredPin);

                        if (bConnectionResult)
                        {
                            MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event31_WPS_PIN, true);
                            break;
                        }
                        else
                        {
                            MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event31_WPS_PIN, false);
                            // Blocks for the next answer, which the following round of the loop
                            // acts on.
                            FireQuestionEvent(Question.pinToConnectFailed);
                        }
                    }
                    else if (TheUserSelection == UserSelection.Cancelled)
                    {
                        // A cancelled PIN clears the choose-different flag and ends the run with
                        // ProcessFinished.
                        SetDisableChooseDifferentNetwork();
                        FireMessageEvent(Message.ProcessFinished);
                        fr = FuncResult.resolved;
                        return fr;
                    }
                    else if (TheUserSelection == UserSelection.UsingSecurityKey)
                    {
                        break;
                    }
                }

                // Breaking out through UsingSecurityKey leaves the result false, which sends the
                // user to the key flow here.
                if (!bConnectionResult)
                {
                    return ConnectWithSecurityKey();
                }

                if (bConnectionResult)
                {
                    FireMessageEvent(Message.waitingSystemCreatingConnection);

                    bool bIsAPConnected = false;
                    // Stops at the first of five one-second polls that sees the access point, then
                    // runs ConnectedSubFlow with a limit of five; its result is replaced by
                    // resolved after the loop.
                    for (int i = 0; i < 5; i++)
                    {
                        Thread.Sleep(1000);
                        bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                        if (bIsAPConnected)
                        {
                            fr = ConnectedSubFlow(5);
                            break;
                        }
                    }

                    if (!bIsAPConnected)
                    {
                        return ConnectWithSecurityKey();
                    }

                    fr = FuncResult.resolved;
                }
                else if (NetworkProfile.WpsStartOverClicked) // cancel
                {
                    fr = FuncResult.resolved;
                }
                else
                {
                    return ConnectWithSecurityKey();
                }
            }

            return fr;
        }

        /// <summary>
        /// Security-key flow. It asks how the password is configured and, on YesOk, connects using
        /// the key stored in the selected profile. When that key is empty, or the user answers No,
        /// it turns to the router script flow if the language and region allow it. After a
        /// successful connect it gives the access point five seconds and restarts the whole flow
        /// when none appears. Returns notResolved only when no profile is selected.
        /// </summary>
        private FuncResult ConnectWithSecurityKey()
        {
            FuncResult fr = FuncResult.notResolved;

            var profileMgr = AvailableNetworkListManager.GetInstance();
            var profile = profileMgr.GetSelectedProfile();
            if (profile != null)
            {
                bool bConnectionResult = false;

                // The first round asks howToConfigurePassword; after a failed connect the question
                // becomes wpsPinIsNotEnabledOnYourRouter.
                bool bIsFirstTimeAskingSecurityKey = true;

                while (true)
                {
                    bConnectionResult = false;

                    var firstQuestion = (bIsFirstTimeAskingSecurityKey)
                                            ? Question.howToConfigurePassword
                                            : Question.wpsPinIsNotEnabledOnYourRouter;

                    // The answer is taken from FireQuestionEvent's return value, which is the
                    // TheUserSelection written by the subscriber.
                    UserSelection ret = FireQuestionEvent(firstQuestion);
                    if (ret == UserSelection.YesOk)
                    {
                        FireMessageEvent(Message.waitingSystemCreatingConnection);

                        // An empty key means the profile holds nothing to connect with, so the
                        // scripts flow is tried when the language and region are supported, and
                        // sorry is shown otherwise.
                        if (profile.SecurityKey == "")
                        {
                            if (CheckLanguageAndRegion())
                            {
                                return ConnectUsingScripts();
                            }
                            else
                            {
                                QuestionEvent(Question.sorry);
                                fr = FuncResult.resolved;
                                return fr;
                            }
                        }
                        // BySecurityKey uses the key already stored in the profile; a failure is
                        // logged and the loop asks the second question.
                        bConnectionResult = profile.Connect(NetworkProfile.ConnectingMethod.BySecurityKey);
                        if (bConnectionResult)
                        {
                            MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event41_Connect_with_Key,
                                                                             true);
                            break;
                        }

                        MetricsLogging.VECMetricsLogging.PhilatelistCall((Int32)VECEventIDs.Event41_Connect_with_Key,
                                                                         false);

                        // Only a failed connect changes the question; a No answer outside a
                        // supported region shows sorry and asks the same question again.
                        bIsFirstTimeAskingSecurityKey = false;
                    }
                    else if (ret == UserSelection.Cancelled)
                    {
                        // Cancelling here returns to the main menu instead of ending the run with
                        // ProcessFinished as the PIN flow does.
                        SetDisableChooseDifferentNetwork();
                        MessageEvent(Message.mainMenu);
                        return FuncResult.resolved;
                    }
                    else if (ret == UserSelection.No)
                    {
                        // No means the user cannot supply a key, so the router script flow is
                        // offered when the language and region are supported.
                        if (CheckLanguageAndRegion() )
                        {
                            return ConnectUsingScripts();
                        }

                        // Not awaited: sorry is raised and the loop asks the same first question
                        // again.
                        QuestionEvent(Question.sorry);
                    }
                }

                if (bConnectionResult)
                {
                    bool bIsAPConnected = false;
                    for (int i = 0; i < 5; i++)
                    {
                        Thread.Sleep(1000);
                        bIsAPConnected = BravafenMiscUtils.IsAPConnected();
                        if (bIsAPConnected)
                        {
                            fr = ConnectedSubFlow(5);

                            break;
                        }
                    }

                    // When the five one-second checks never see the access point connected, the
                    // key is asked for again.
                    if (!bIsAPConnected)
                    {
                        return ConnectWithSecurityKey();
                    }

                    fr = FuncResult.resolved;
                }
            }

            return fr;
        }

        /// <summary>
        /// The registry value is inverted: enabling writes 0 to DisableAutoConnectWizard and
        /// disabling writes 1. For example, NotUseWizardInFutureProcess passes false, which stores
        /// 1.
        /// </summary>
        public void SetVGCServiceState(bool bEnable)
        {
            int bEnableInt = (bEnable) ? 0:1;

            RegistryUtils.SetNumberValue(RegistryUtils.AppKeyFolder, "DisableAutoConnectWizard", bEnableInt);
        }

        /// <summary>
        /// Variant of MainProcess that asks doYouNeedHelp before going on and lets a checked option
        /// turn the wizard off for later runs. The No answers close the process; the Yes answers
        /// continue, and YesWithChecked also sets IsPage8Shown and disables the wizard. Exceptions
        /// end the run with ProcessFinished.
        /// </summary>
        private void MainProcessVGCService()
        {
            try
            {
                bool bStateOn = false;
                // Reset at the start of every run, so only this run's YesWithChecked answer can
                // set it.
                IsPage8Shown = false;
                BravafenMiscUtils.GetHWState(ref bStateOn);
                if (bStateOn == false)
                {
                    // NoWithChecked disables the wizard and closes; No closes; YesWithChecked
                    // disables the wizard but continues; YesOk, and any other answer, continues to
                    // the switch prompt.
                    TheUserSelection = FireQuestionEvent(Question.doYouNeedHelp);
                    if (TheUserSelection == UserSelection.NoWithChecked)
                    {
                        NotUseWizardInFutureProcess();

                        MessageEvent(Message.ProcessClosed);

                        return;
                    }
                    else if (TheUserSelection == UserSelection.No)
                    {
                        MessageEvent(Message.ProcessClosed);

                        return;
                    }
                    else if (TheUserSelection == UserSelection.YesWithChecked)
                    {
                        IsPage8Shown = true;
                        NotUseWizardInFutureProcess();
                    }
                    else if(TheUserSelection == UserSelection.YesOk)
                    {
                    }

                    // Clears the initially signalled event before TurnOnSwitch waits on it.
                    SwitchOnAREvent.Reset();
                    FuncResult fr = TurnOnSwitch();

                    if (fr == FuncResult.resolved)
                    {
                        return;
                    }
                }
                else
                {
                    TurnOnSoftSwitch();

                    // Requires both an access point and a working ping before it reports success,
                    // so a connection without internet access goes on to the auto-connect step.
                    bool bIsConnected = BravafenMiscUtils.IsAPConnected() && BravafenMiscUtils.IsPingOk();
                    if (bIsConnected)
                    {
                        FireQuestionEvent(Question.congratulations);
                        return;
                    }

                    // In the vgcService entry this shows connectedSecuredSavedProfile and closes
                    // the process whenever an auto-connect attempt was made.
                    FuncResult fr1 = WaitCreatingAutoConnection();

                    if (fr1 == FuncResult.resolved)
                    {
                        return;
                    }

                    // The same four answers as the first doYouNeedHelp question, asked again
                    // because the automatic connection did not resolve the flow.
                    TheUserSelection =  FireQuestionEvent(Question.doYouNeedHelp);

                    if (TheUserSelection == UserSelection.No)
                    {
                        MessageEvent(Message.ProcessClosed);

                        return;
                    }
                    else if (TheUserSelection == UserSelection.NoWithChecked)
                    {
                        NotUseWizardInFutureProcess();

                        MessageEvent(Message.ProcessClosed);

                        return;
                    }
                    else if (TheUserSelection == UserSelection.YesWithChecked)
                    {
                        IsPage8Shown = true;
                        NotUseWizardInFutureProcess();
                    }
                    else if (TheUserSelection == UserSelection.YesOk)
                    {
                    }
                }

                // Reached when the user still wants help. WPS is tried first, and scripts run only
                // if WPS returns notResolved.
                if (ConnectUsingWPS() == FuncResult.resolved)
                {
                    return;
                }

                if (ConnectUsingScripts() == FuncResult.resolved)
                {
                    return;
                }
            }
            catch (Exception)
            {
                FireMessageEvent(Message.ProcessFinished);
            }
        }

        /// <summary>
        /// True only while the run was started with the vgcService entry point;
        /// WaitCreatingAutoConnection uses the same test.
        /// </summary>
        public bool IsRunFromVGCService
        {
            get
            {
                return _entry == EntryPoint.vgcService;
            }
        }


        /// <summary>
        /// Asks WifiProfileManager to auto-connect. Any return code other than
        /// e_NO_CONNECTION_ATTEMPTED counts as handled and returns resolved, even when
        /// ConnectedSubFlow finds no internet. e_NO_CONNECTION_ATTEMPTED returns notResolved so the
        /// caller can go on.
        /// </summary>
        private FuncResult WaitCreatingAutoConnection()
        {
            FuncResult fr = FuncResult.notResolved;
            var wifiProfileMgr = ConnectionProfile.WifiProfileManager.GetInstance();
            var autoConnectRetCode = wifiProfileMgr.AutoConnect();

            if (autoConnectRetCode != ConnectionProfile.AutoConnectRetCode.e_NO_CONNECTION_ATTEMPTED)
            {
                // In the vgcService run the user is told that a saved secured profile connected,
                // and the process is closed, without checking the internet connection.
                if (_entry == EntryPoint.vgcService) //only applicable for vgc service
                {
                    FireQuestionEvent(Question.connectedSecuredSavedProfile);

                    FireMessageEvent(Message.ProcessClosed);
                }
                else
                {
                    fr = ConnectedSubFlow();
                }
                // Overwrites the ConnectedSubFlow result, so any attempted auto-connect resolves
                // the flow.
                fr = FuncResult.resolved;
            }

            return fr;
        }

        /// <summary>
        /// Entry point checkHardwareSwitch: the switch part of MainProcess, without the initial
        /// check for an existing connection and without the second switch read, followed by the
        /// same WPS and scripts fallbacks. Exceptions end the run with ProcessFinished.
        /// </summary>
        private void HardwareSwitchProcess()
        {
            try
            {
                bool bStateOn = false;
                BravafenMiscUtils.GetHWState(ref bStateOn);

                // With the switch off, the user is prompted. If TurnOnSwitch returns notResolved,
                // the flow goes on to WPS without reading the switch again.
                if (bStateOn == false)
                {
                    SwitchOnAREvent.Reset();
                    FuncResult fr = TurnOnSwitch();
                    if (fr == FuncResult.resolved)
                    {
                        return;
                    }
                }
                else
                {
                    //func result is not important -
                    TurnOnSoftSwitch();

                    if (_chooseDifferentNetwork == false)
                    {
                        FuncResult fr = WaitWindowsToCreateConnection(3);
                        if (fr == FuncResult.resolved)
                        {
                            return;
                        }
                    }


                    if (_chooseDifferentNetwork == false)
                    {
                        FuncResult fr = WaitCreatingAutoConnection();
                        if (fr == FuncResult.resolved)
                        {
                            return;
                        }
                    }
                }

                if (ConnectUsingWPS() == FuncResult.resolved)
                {
                    return;
                }

                if (ConnectUsingScripts() == FuncResult.resolved)
                {
                    return;
                }
            }
            catch (Exception)
            {
                FireMessageEvent(Message.ProcessFinished);
            }
        }

        /// <summary>
        /// Reads the connected profile from AvailableNetworkListManager on every access; it can be
        /// null when nothing is connected.
        /// </summary>
        public NetworkProfile ConnectedProfile
        {
            get
            {
                var anlManager = AvailableNetworkListManager.GetInstance();
                NetworkProfile profile = anlManager.GetConnectedProfile();

                return profile;
            }
        }

        /// <summary>
        /// Returns the SSID that AvailableNetworkListManager reports as connected; no caching is
        /// done here.
        /// </summary>
        public string SsidConnectedProfile()
        {
            AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();
            string ssid = anlManager.GetSsidNetworkConnected();

            return ssid;
        }

        /// <summary>
        /// True only when WifiProfileManager reports an unsecured saved profile and
        /// AvailableNetworkListManager reports that the same profile exists; the two checks are
        /// evaluated left to right with short-circuit AND.
        /// </summary>
        public bool bUnsecureProfileExist()
        {
            ConnectionProfile.WifiProfileManager wifiProfileMgr = ConnectionProfile.WifiProfileManager.GetInstance();
            AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();

            if (wifiProfileMgr.isAnyUnsecureProfileExist() && anlManager.bSameProfileExist())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the network name from WiFiUtils. ConnectedSubFlow treats a name containing ...
        /// or an empty name as one that is not yet settled.
        /// </summary>
        public string sGetNetworkName()
        {
            WiFiUtils wifiUtils = WiFiUtils.GetInstance();
            return wifiUtils.GetNetworkName();
        }

        /// <summary>
        /// Default of two extra ping attempts, three pings in all.
        /// </summary>
        private FuncResult ConnectedSubFlow()
        {
            return ConnectedSubFlow(2);
        }

        /// <summary>
        /// Confirms internet access with nTimeOut + 1 immediate pings and then runs the reporting
        /// overload; its result is always resolved.
        /// </summary>
        private FuncResult ConnectedSubFlow(int nTimeOut)
        {
            // The status message is raised only when an access point is already connected;
            // otherwise the pings run without any message.
            bool bConnected = BravafenMiscUtils.IsAPConnected();
            if (bConnected)
            {
                FireMessageEvent(Message.waitingSystemCreatingConnection);
            }

            bool bIsPingOk = false;
            // The loop has no sleep, so nTimeOut counts attempts rather than seconds: 2 gives
            // three pings and 5 gives six, with a stop at the first success.
            for (int i = 0; i <= nTimeOut; i++) 
            {
                bIsPingOk = BravafenMiscUtils.IsPingOk();
                if (bIsPingOk)
                {
                    break;
                }
            }

            // Calls the bool overload, which shows the final question for the connected state.
            return ConnectedSubFlow(bIsPingOk);
        }

        /// <summary>
        /// Shows the end-of-flow question for the current state and returns resolved on every path.
        /// When BravafenMiscUtils.Connection() is true, an unsaved connected profile may be saved
        /// first, and the result is congratulations, unsecuredConnection or noInternet. Otherwise
        /// it is congratulations, noInternet or connectCableFailed, depending on the ping and on
        /// whether a network name appears.
        /// </summary>
        private FuncResult ConnectedSubFlow(bool bIsInternetConnected)
        {
            bool bIsAPConnected = BravafenMiscUtils.Connection();

            // Decides both whether an unsaved profile is saved without asking and whether a
            // working connection is reported as secured or unsecured.
            bool bIsSecuredNetwork = BravafenMiscUtils.IsCurrentSecuredNetwork();

            // Never changed below, so every caller of this overload receives resolved.
            FuncResult fr = FuncResult.resolved;

            if (!bIsAPConnected) // wasn't connected
            {
                
                // Reached when BravafenMiscUtils.Connection() is false; a working ping is still
                // reported as congratulations.
                if (bIsInternetConnected)
                {
                    QuestionEvent(Question.congratulations);
                }
                else
                {
                    // Counts polls of the loop below: at most 51 checks with a 200-unit sleep
                    // between them, about ten seconds if the units are milliseconds.
                    int i = 0;
                    while (BravafenMiscUtils.IsAPConnected()) // just waiting some seconds to show network, after that is "not connected" but with an ssid
                    {
                        string sNetworkNameInProcess = sGetNetworkName();

                        // A name that is not empty and contains no ... shows that Windows has
                        // settled on a network, so noInternet is reported and the method returns
                        // at once.
                        if (!sNetworkNameInProcess.Contains("...") && sNetworkNameInProcess != "")
                        {
                            QuestionEvent(Question.noInternet);

                            return fr; // breaks the procedure
                        }

                        i++;
                        if (i > 50)
                        {
                            break;
                        }

                        Thread.Sleep(200);
                    }

                    // Reached when the access point drops or the poll limit passes without a
                    // settled name.
                    QuestionEvent(Question.connectCableFailed);
                }
            }
            else
            {
                AvailableNetworkListManager anlManager = AvailableNetworkListManager.GetInstance();
                // May be null; in that case the profile counts as saved and no save prompt is
                // shown.
                NetworkProfile networkProfile = anlManager.WifiNetworkConnected();
                bool bIsProfileUnsaved = false;
                if (networkProfile != null)
                {
                    ConnectionProfile.WifiProfileManager wifiProfileMgr = ConnectionProfile.WifiProfileManager.GetInstance();
                    // True when the connected network has no saved profile yet, the case that
                    // leads to the save prompt.
                    bIsProfileUnsaved = !wifiProfileMgr.DoesProfileExist(networkProfile);
                }

                if (bIsProfileUnsaved)
                {
                    // On an unsecured network the user is asked whether to save it; a secured
                    // network is saved without asking. Either way SaveUnsecureNetwork disconnects
                    // the profile before saving it, so the connection is dropped before the final
                    // message.
                    if (bIsSecuredNetwork == false) // if don't know, ask user
                    {
                        UserSelection result = FireQuestionEvent(Question.saveUnsecuredProfile);

                        if (result == UserSelection.YesOk)
                        {
                            SaveUnsecureNetwork();
                        }
                    }
                    else // save the profile if connected but don't ask anything
                    {
                        SaveUnsecureNetwork();
                    }
                }

                // The final question depends only on the ping passed in and on the security state
                // read at the start, not on the save step.
                if (bIsInternetConnected)
                {
                    if (bIsSecuredNetwork)
                    {
                        QuestionEvent(Question.congratulations);
                    }
                    else
                    {
                        QuestionEvent(Question.unsecuredConnection);
                    }
                }
                else
                {
                    QuestionEvent(Question.noInternet);
                }
            }

            return fr;
        }

        /// <summary>
        /// Copies the first WLAN interface into interfaceInfo and returns true. It returns false,
        /// leaving interfaceInfo unchanged, when enumeration fails or reports no interfaces. Only
        /// index 0 is ever used, so any further adapters are ignored.
        /// </summary>
        public static bool GetInterface(ref WLAN_INTERFACE_INFO interfaceInfo)
        {
            bool bIsLInterfaceAvailable = false;

            IntPtr ptrToInterfaceList = IntPtr.Zero;
            // The static wlanHandle is opened on first use and kept for the life of the process.
            // Any non-zero return code skips parsing and reports no interface.
            uint negotiatedVersion;
            if (wlanHandle == IntPtr.Zero)
                WlanOpenHandle(WLAN_API_VERSION_2_0, IntPtr.Zero, out negotiatedVersion, ref wlanHandle);
            // Runs even when WlanOpenHandle failed and left the handle at zero; the enumeration
            // then reports an error and the method returns false.
            uint result = WlanEnumInterfaces(wlanHandle, IntPtr.Zero, ref ptrToInterfaceList);
            if (result == 0)
            {
                // The constructor copies every item into managed memory, so the native list can be
                // freed right after.
                var objInterfaceList = new WLAN_INTERFACE_INFO_LIST(ptrToInterfaceList);
                if (objInterfaceList.dwNumberofItems > 0)
                {
                    interfaceInfo = objInterfaceList.InterfaceInfo[0];
                    bIsLInterfaceAvailable = true;
                }

                // The list is freed only after a successful enumeration, once the managed copy
                // exists.
                if (IntPtr.Zero != ptrToInterfaceList)
                {
                    WlanFreeMemory(ptrToInterfaceList);
                }
            }

            // The interface state in the copied info reflects the moment of enumeration and is not
            // refreshed afterwards.
            return bIsLInterfaceAvailable;
        }
    }
}
