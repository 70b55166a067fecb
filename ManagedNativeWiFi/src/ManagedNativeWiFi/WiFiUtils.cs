/*
 * Wraps the Windows Native Wi-Fi API behind one shared instance. Each public query opens a client
 * handle, picks the first wireless interface through OpenFirstInterface, and reads the native
 * buffer at fixed byte offsets. It then copies the data into managed types, frees the buffer and
 * closes the handle, so no native handle outlives a call. GetAvailableNetworks also keeps its
 * result in a field. GatewayAddress uses no Native Wi-Fi call at all: it pings the gateway of an
 * active wireless adapter.
 */
using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Xml.Serialization;

namespace ManagedNativeWiFi
{
public class WiFiUtils
{
    #region Variables
    /// <summary>
    /// Holds the boxed list from the latest GetAvailableNetworks call and is overwritten on each
    /// call.
    /// </summary>
    private ValueType m_listAvailableNetwork;
    private static WiFiUtils _pInstance;
    private static int instanceCreated = 0;
    #endregion
    
    #region properties and variables
    private unsafe HINSTANCE__* hinstLib;
    #endregion
    
    //get instance to create object
    public static WiFiUtils GetInstance()
    {
        // The flag, not a null check, decides creation: the first call builds the instance and
        // later calls return that same object.
        if (instanceCreated == 0)
        {
            _pInstance = new WiFiUtils();
            instanceCreated = 1;
        }
        return _pInstance;
    }
    
    #region Native Wi-Fi
    /// <summary>
    /// Bits of the dwFlags field in each native network entry, tested in GetAvailableNetworks to
    /// set IsConnected and IsSaved; for example, dwFlags 3 sets both, and 2 sets only IsSaved.
    /// </summary>
    private const uint WLAN_AVAILABLE_NETWORK_CONNECTED = 1;
    private const uint WLAN_AVAILABLE_NETWORK_HAS_PROFILE = 2;
    /// <summary>
    /// Opcode passed to WlanQueryInterface in GetNetworkName, whose returned buffer is then read at
    /// fixed offsets as connection attributes.
    /// </summary>
    private const int wlan_intf_opcode_current_connection = 7;

    /// <summary>
    /// Managed mirror of one native network entry. Its field order and fixed sizes (256 UTF-16
    /// characters, 32 SSID bytes, 8 PHY types) set the struct size that GetAvailableNetworks uses
    /// as the stride between entries, so changing any field misreads every entry after the first.
    /// Each bool marshals as a 4-byte Win32 BOOL by default.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WLAN_AVAILABLE_NETWORK
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string strProfileName;
        public uint uSSIDLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] ucSSID;
        public _DOT11_BSS_TYPE dot11BssType;
        public uint uNumberOfBssids;
        public bool bNetworkConnectable;
        public uint wlanNotConnectableReason;
        public uint uNumberOfPhyTypes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] dot11PhyTypes;
        public bool bMorePhyTypes;
        public uint wlanSignalQuality;
        public bool bSecurityEnabled;
        public _DOT11_AUTH_ALGORITHM dot11DefaultAuthAlgorithm;
        public _DOT11_CIPHER_ALGORITHM dot11DefaultCipherAlgorithm;
        public uint dwFlags;
        public uint dwReserved;
    }

    [DllImport("wlanapi.dll")]
    private static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

    [DllImport("wlanapi.dll")]
    private static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

    [DllImport("wlanapi.dll")]
    private static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

    [DllImport("wlanapi.dll")]
    private static extern uint WlanGetAvailableNetworkList(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, IntPtr pReserved, out IntPtr ppAvailableNetworkList);

    [DllImport("wlanapi.dll")]
    private static extern uint WlanQueryInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, int OpCode, IntPtr pReserved, out uint pdwDataSize, out IntPtr ppData, IntPtr pWlanOpcodeValueType);

    /// <summary>
    /// Every buffer the API returns here (interface list, network list, query data) is released
    /// through this call once its data has been copied.
    /// </summary>
    [DllImport("wlanapi.dll")]
    private static extern void WlanFreeMemory(IntPtr pMemory);

    /// <summary>
    /// Opens a client handle and finds the first wireless interface; false when there is none.
    /// </summary>
    private static bool OpenFirstInterface(out IntPtr handle, out Guid interfaceGuid)
    {
        // On true the caller owns the open handle and must close it with WlanCloseHandle; on false
        // nothing is left open. The GUID is set to Guid.Empty first, so it is defined on every
        // return path.
        uint version;
        interfaceGuid = Guid.Empty;
        // Any nonzero return is treated as failure before anything else is opened.
        if (WlanOpenHandle(2, IntPtr.Zero, out version, out handle) != 0)
            return false;
        IntPtr list;
        if (WlanEnumInterfaces(handle, IntPtr.Zero, out list) == 0)
        {
            // WLAN_INTERFACE_INFO_LIST: two DWORD counts, then the first interface's GUID.
            bool found = Marshal.ReadInt32(list, 0) > 0;
            if (found)
                interfaceGuid = (Guid)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + 8), typeof(Guid));
            // The list is freed on both paths because only the copied GUID is kept.
            WlanFreeMemory(list);
            if (found)
                return true;
        }
        // Reached when enumeration fails or the interface count is zero.
        WlanCloseHandle(handle, IntPtr.Zero);
        return false;
    }

    /// <summary>
    /// The GUID of the first wireless interface; false when there is none.
    /// </summary>
    public bool GetInterfaceGuid(ref Guid interfaceGuid)
    {
        IntPtr handle;
        // The out parameter writes straight into the caller's ref GUID, which becomes Guid.Empty
        // when no interface is found.
        if (!OpenFirstInterface(out handle, out interfaceGuid))
            return false;
        // Only the GUID is needed, so the handle is closed at once.
        WlanCloseHandle(handle, IntPtr.Zero);
        return true;
    }

    /// <summary>
    /// The networks the first wireless interface sees, as a boxed WlanAvailableNetworkList; the
    /// list is empty when there is no interface.
    /// </summary>
    public ValueType GetAvailableNetworks()
    {
        // Starts with an empty ArrayList, so callers get a non-null list even when no interface or
        // network list is available.
        WlanAvailableNetworkList result = new WlanAvailableNetworkList();
        result.networks = new ArrayList();
        IntPtr handle;
        Guid interfaceGuid;
        if (OpenFirstInterface(out handle, out interfaceGuid))
        {
            IntPtr list;
            if (WlanGetAvailableNetworkList(handle, ref interfaceGuid, 0, IntPtr.Zero, out list) == 0)
            {
                // The native list header is a four-byte count followed by a four-byte current
                // index, so entries begin at offset 8.
                int count = Marshal.ReadInt32(list, 0);
                result.dwIndex = (uint)Marshal.ReadInt32(list, 4);
                int size = Marshal.SizeOf(typeof(WLAN_AVAILABLE_NETWORK));
                for (int i = 0; i < count; i++)
                {
                    // Entry i sits at 8 + i * size; for example, the third entry is read from 8 +
                    // 2 * size.
                    WLAN_AVAILABLE_NETWORK native = (WLAN_AVAILABLE_NETWORK)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + 8 + i * size), typeof(WLAN_AVAILABLE_NETWORK));
                    WlanAvailableNetwork network = new WlanAvailableNetwork();
                    network.strProfileName = native.strProfileName;
                    // Only the first uSSIDLength bytes of the 32-byte array are decoded, as ASCII,
                    // so any byte above 127 becomes '?'.
                    network.dot11Ssid = Encoding.ASCII.GetString(native.ucSSID, 0, (int)native.uSSIDLength);
                    network.dot11BssType = native.dot11BssType;
                    network.uNumberOfBssids = native.uNumberOfBssids;
                    network.bNetworkConnectable = native.bNetworkConnectable;
                    network.wlanNotConnectableReason = native.wlanNotConnectableReason;
                    network.uNumberOfPhyTypes = native.uNumberOfPhyTypes;
                    network.bMorePhyTypes = native.bMorePhyTypes;
                    network.wlanSignalQuality = native.wlanSignalQuality;
                    network.bSecurityEnabled = native.bSecurityEnabled;
                    network.dot11DefaultAuthAlgorithm = native.dot11DefaultAuthAlgorithm;
                    network.dot11DefaultCipherAlgorithm = native.dot11DefaultCipherAlgorithm;
                    network.IsConnected = (native.dwFlags & WLAN_AVAILABLE_NETWORK_CONNECTED) != 0;
                    network.IsSaved = (native.dwFlags & WLAN_AVAILABLE_NETWORK_HAS_PROFILE) != 0;
                    network.dwReserved = native.dwReserved;
                    result.networks.Add(network);
                }
                // Freed only after every entry has been copied, since the structs were read
                // straight from this buffer.
                WlanFreeMemory(list);
            }
            WlanCloseHandle(handle, IntPtr.Zero);
        }
        // The count comes from the entries actually copied, so it is 0 when no interface or list
        // was obtained.
        result.dwNumberOfItems = (uint)result.networks.Count;
        m_listAvailableNetwork = result;
        return m_listAvailableNetwork;
    }

    /// <summary>
    /// The SSID of the current connection, "" when there is none.
    /// </summary>
    public string GetNetworkName()
    {
        string name = "";
        IntPtr handle;
        Guid interfaceGuid;
        if (OpenFirstInterface(out handle, out interfaceGuid))
        {
            uint size;
            IntPtr data;
            // Any nonzero return leaves name as the empty string.
            if (WlanQueryInterface(handle, ref interfaceGuid, wlan_intf_opcode_current_connection, IntPtr.Zero, out size, out data, IntPtr.Zero) == 0)
            {
                // WLAN_CONNECTION_ATTRIBUTES: state, mode and a 256-character profile name, then the
                // DOT11_SSID (its length, then its bytes).
                int length = Marshal.ReadInt32(data, 520);
                // The offset 520 is 4 (state) + 4 (mode) + 256 two-byte characters (512). The SSID
                // length is read there, and its bytes start four bytes later, at 524.
                byte[] ssid = new byte[length];
                Marshal.Copy(new IntPtr(data.ToInt64() + 524), ssid, 0, length);
                name = Encoding.ASCII.GetString(ssid);
                WlanFreeMemory(data);
            }
            WlanCloseHandle(handle, IntPtr.Zero);
        }
        return name;
    }
    #endregion

    /// <summary>
    /// The result is declared to marshal as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GatewayAddress()
    {
        string gateway = null;
        // Every up 802.11 adapter is visited and each gateway overwrites the previous one, so the
        // address pinged is the last gateway of the last matching adapter.
        foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
            {
                foreach (GatewayIPAddressInformation gatewayIPAddressInformation in networkInterface.GetIPProperties().GatewayAddresses)
                {
                    gateway = gatewayIPAddressInformation.Address.ToString();
                }
            }
        }
        // Returns false without pinging when no gateway was found, when it is shorter than two
        // characters, or when it contains 0.0.0.0.
        if (!string.IsNullOrEmpty(gateway) && gateway.Length >= 2 && !gateway.Contains("0.0.0.0"))
        {
            using Ping ping = new Ping();
            PingOptions pingOptions = new PingOptions();
            pingOptions.DontFragment = true;
            // A 32-byte payload is sent with a 1000 ms timeout and fragmentation disabled; only an
            // IPStatus.Success reply yields true.
            byte[] buffer = Encoding.ASCII.GetBytes("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
            return ping.Send(gateway, 1000, buffer, pingOptions).Status == IPStatus.Success;
        }
        return false;
    }
}
}
