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
/// <summary>
/// Single shared instance holding wireless helpers; obtain it through GetInstance rather than the
/// constructor.
/// </summary>
public class WiFiUtils
{
    #region Variables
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
        // The check and assignment are not locked, so two threads calling at once can each create
        // an instance.
        if (instanceCreated == 0)
        {
            _pInstance = new WiFiUtils();
            instanceCreated = 1;
        }
        return _pInstance;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GatewayAddress()
    {
        bool flag = true;
        string text = null;
        // Every interface is visited, so the gateway kept is the last one found on the last
        // wireless adapter that is up.
        IEnumerator enumerator = NetworkInterface.GetAllNetworkInterfaces().GetEnumerator();
        if (enumerator.MoveNext())
        {
            NetworkInterface networkInterface;
            do
            {
                networkInterface = (NetworkInterface)enumerator.Current;
                if (networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    GatewayIPAddressInformationCollection gatewayAddresses = networkInterface.GetIPProperties().GatewayAddresses;
                    if (gatewayAddresses.Count > 0)
                    {
                        IEnumerator enumerator2 = gatewayAddresses.GetEnumerator();
                        if (enumerator2.MoveNext())
                        {
                            do
                            {
                                GatewayIPAddressInformation gatewayIPAddressInformation = (GatewayIPAddressInformation)enumerator2.Current;
                                // Overwritten on each pass; only the final gateway address of the
                                // final matching adapter survives.
                                text = gatewayIPAddressInformation.Address.ToString();
                            }
                            while (enumerator2.MoveNext());
                        }
                    }
                }
            }
            while (enumerator.MoveNext());
        }
        bool flag2 = string.IsNullOrEmpty(text);
        if (flag2 == !flag && text.Length >= 2 && !text.Contains("0.0.0.0"))
        {
            Ping ping = new Ping();
            PingOptions pingOptions = new PingOptions();
            pingOptions.DontFragment = true;
            // 32-byte payload, ASCII gives one byte per character.
            string text2 = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] buffer;
            buffer = Encoding.ASCII.GetBytes(text2);
            // Waits at most 1000 ms. Any status other than Success, including a timeout, yields
            // false; a ping failure that throws is not caught here.
            return ping.Send(text, 1000, buffer, pingOptions).Status == IPStatus.Success;
        }
        // Also returned when no wireless adapter is up or none has a gateway.
        return false;
    }
}
}
