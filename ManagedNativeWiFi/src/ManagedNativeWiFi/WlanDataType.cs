/*
 * Declares the managed types that WiFiUtils fills from native Wi-Fi data: a per-network record, a
 * list wrapper holding those records in an ArrayList, and enums for BSS type, authentication and
 * cipher. Native entries are marshalled straight into these enum fields, so each numeric value
 * must match its native counterpart.
 */
using System.Collections;
using System.Net.NetworkInformation;

namespace ManagedNativeWiFi
{
public enum _DOT11_BSS_TYPE
{
    dot11_BSS_type_infrastructure = 1,
    /// <summary>
    /// Takes the value 2 from the member before it.
    /// </summary>
    dot11_BSS_type_independent,
    dot11_BSS_type_any = 3
}
public struct WlanAvailableNetwork
{
    public string strProfileName; //profile name
    public string dot11Ssid; //ssid

    public _DOT11_BSS_TYPE dot11BssType; //network type

    public uint uNumberOfBssids; //number of wifi point
    public bool bNetworkConnectable; //network connectable
    public uint wlanNotConnectableReason; //not connectable reason
    public uint uNumberOfPhyTypes; //number of phy type supportted
    public bool bMorePhyTypes;
    public uint wlanSignalQuality; //signal quality - level 0 -> 100
    public bool bSecurityEnabled; //is security enable
    public _DOT11_AUTH_ALGORITHM dot11DefaultAuthAlgorithm; //wifi authetication
    public _DOT11_CIPHER_ALGORITHM dot11DefaultCipherAlgorithm; //wifi algorithm
    public bool IsConnected;
    public bool IsSaved;
    public uint dwReserved;
}
/// <summary>
/// When built by GetAvailableNetworks, dwNumberOfItems equals networks.Count. The networks list
/// holds boxed WlanAvailableNetwork values, so each one must be cast back to that struct when read.
/// </summary>
public struct WlanAvailableNetworkList
{
    public uint dwNumberOfItems;
    public uint dwIndex;
    public ArrayList networks;
}
public enum _DOT11_AUTH_ALGORITHM
{
    DOT11_AUTH_ALGO_IHV_END = -1,
    DOT11_AUTH_ALGO_IHV_START = -2147483648,
    DOT11_AUTH_ALGO_RSNA_PSK = 7,
    DOT11_AUTH_ALGO_RSNA = 6,
    DOT11_AUTH_ALGO_WPA_NONE = 5,
    DOT11_AUTH_ALGO_WPA_PSK = 4,
    DOT11_AUTH_ALGO_WPA = 3,
    DOT11_AUTH_ALGO_80211_SHARED_KEY = 2,
    DOT11_AUTH_ALGO_80211_OPEN = 1
}
public enum _DOT11_CIPHER_ALGORITHM
{
    DOT11_CIPHER_ALGO_IHV_END = -1,
    DOT11_CIPHER_ALGO_IHV_START = -2147483648,
    DOT11_CIPHER_ALGO_WEP = 257,
    /// <summary>
    /// These two names share 256, so converting 256 to a string yields only one of them.
    /// </summary>
    DOT11_CIPHER_ALGO_RSN_USE_GROUP = 256,
    DOT11_CIPHER_ALGO_WPA_USE_GROUP = 256,
    DOT11_CIPHER_ALGO_WEP104 = 5,
    DOT11_CIPHER_ALGO_CCMP = 4,
    DOT11_CIPHER_ALGO_TKIP = 2,
    DOT11_CIPHER_ALGO_WEP40 = 1,
    DOT11_CIPHER_ALGO_NONE = 0
}
}
