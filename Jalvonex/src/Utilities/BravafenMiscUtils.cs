using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ManagedNativeWiFi;
using Microsoft.Win32;

namespace Jalvonex.Utilities
{
	/// <summary>
	/// Helpers shared by the wizard: crash logging, pauses, and the wireless state checks.
	/// </summary>
	public static class BravafenMiscUtils
	{
		/// <summary>
		/// The log used when OutputCrashLog is given no file name.
		/// </summary>
		public static readonly string DefaultCrashLog = Path.Combine(Path.GetTempPath(), "PELVOVANCrashLog.txt");

		/// <summary>
		/// Appends one time-stamped line to logFile, or to the default log when logFile is empty.
		/// </summary>
		public static void OutputCrashLog(string logFile, string message)
		{
			try
			{
				File.AppendAllText(string.IsNullOrEmpty(logFile) ? DefaultCrashLog : logFile,
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Pauses the calling thread.
		/// </summary>
		public static void Delay(int milliseconds)
		{
			Thread.Sleep(milliseconds);
		}
	
		/// <summary>
		/// The wizard's per-user key; its value PingHost names the host IsPingOk pings.
		/// </summary>
		private const string WizardKey = @"Software\Sony Corporation\VWLASU";
		private const string DefaultPingHost = "www.google.com";

		/// <summary>
		/// The wireless interface is connected to an access point.
		/// </summary>
		public static bool IsAPConnected()
		{
			return WiFiUtils.GetInstance().GetNetworkName() != "";
		}

		/// <summary>
		/// Kept apart from IsAPConnected for the connected sub-flow; both ask the interface.
		/// </summary>
		public static bool Connection()
		{
			return IsAPConnected();
		}

		/// <summary>
		/// The network the interface is connected to has security enabled.
		/// </summary>
		public static bool IsCurrentSecuredNetwork()
		{
			WlanAvailableNetworkList list = (WlanAvailableNetworkList)WiFiUtils.GetInstance().GetAvailableNetworks();
			foreach (WlanAvailableNetwork network in list.networks)
			{
				if (network.IsConnected)
					return network.bSecurityEnabled;
			}
			return false;
		}

		/// <summary>
		/// A ping to the internet check host succeeds within a second.
		/// </summary>
		public static bool IsPingOk()
		{
			string host = new RegistryUtility(WizardKey, false).Read("PingHost");
			try
			{
				return new Ping().Send(string.IsNullOrEmpty(host) ? DefaultPingHost : host, 1000).Status == IPStatus.Success;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The hardware wireless switch: bState is true when it is on.
		/// </summary>
		public static bool GetHWState(ref bool bState)
		{
			bState = BravafenUtilsCPlusPlusDLL.IsHardwareSwitchOn();
			return true;
		}

		private static IEnumerable<NetworkInterface> EthernetAdaptersUp()
		{
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
					yield return adapter;
			}
		}

		/// <summary>
		/// The interface index of the first Ethernet adapter that is up, "" when there is none.
		/// </summary>
		public static string GetInterfaceIndexForEthernetAdapter()
		{
			foreach (NetworkInterface adapter in EthernetAdaptersUp())
				return adapter.GetIPProperties().GetIPv4Properties().Index.ToString();
			return "";
		}

		/// <summary>
		/// For each Ethernet adapter that is up and has an IPv4 gateway: in gateways its gateway
		/// (the router), in addresses its own address (the interface arp -N lists). Both are null
		/// when there is none.
		/// </summary>
		public static void GetEthernetDeviceInfo(out string[] gateways, out string[] addresses)
		{
			List<string> gatewayList = new List<string>(), addressList = new List<string>();
			foreach (NetworkInterface adapter in EthernetAdaptersUp())
			{
				IPInterfaceProperties properties = adapter.GetIPProperties();
				string gateway = null, address = null;
				foreach (GatewayIPAddressInformation information in properties.GatewayAddresses)
					if (information.Address.AddressFamily == AddressFamily.InterNetwork)
						gateway = gateway ?? information.Address.ToString();
				foreach (UnicastIPAddressInformation information in properties.UnicastAddresses)
					if (information.Address.AddressFamily == AddressFamily.InterNetwork)
						address = address ?? information.Address.ToString();
				if (gateway != null && address != null)
				{
					gatewayList.Add(gateway);
					addressList.Add(address);
				}
			}
			gateways = gatewayList.Count > 0 ? gatewayList.ToArray() : null;
			addresses = addressList.Count > 0 ? addressList.ToArray() : null;
		}

		/// <summary>
		/// The region the machine's image was made for, "" when the registry does not say.
		/// </summary>
		public static string GetPELVOVANImageRegion()
		{
			RegistryUtility image = new RegistryUtility(@"Software\Sony Corporation\PELVOVAN", false);
			image.BaseRegistryKey = Registry.LocalMachine;
			return image.Read("ImageRegion") ?? "";
		}

		[DllImport("wlanui.dll", CharSet = CharSet.Unicode)]
		private static extern uint WlanUIEditProfile(uint dwClientVersion, string wstrProfileName, ref Guid pInterfaceGuid,
			IntPtr hWnd, int wlStartPage, IntPtr pReserved, out uint pWlanReasonCode);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, string lParam);

		private const uint WM_SETTEXT = 0x000C;

		/// <summary>
		/// Opens Windows' profile editor for the profile named in profileName, on the first wireless
		/// interface, and returns when the editor closes.
		/// </summary>
		public static bool ShowWlanEditProfileUI(StringBuilder profileName)
		{
			Guid interfaceGuid = Guid.Empty;
			if (!WiFiUtils.GetInstance().GetInterfaceGuid(ref interfaceGuid))
				return false;
			uint reason;
			return WlanUIEditProfile(1, profileName.ToString(), ref interfaceGuid, IntPtr.Zero, 0, IntPtr.Zero, out reason) == 0;
		}

		/// <summary>
		/// Finds the profile editor opened for ssid by its title (the SSID, then wirelessNetworkProperties)
		/// and sends it connection as its text.
		/// </summary>
		public static void SendMessageToWlanEditProfileUI(string ssid, string wirelessNetworkProperties, string connection)
		{
			IntPtr hWnd = FindWindow(null, ssid + " " + wirelessNetworkProperties);
			if (hWnd != IntPtr.Zero)
				SendMessage(hWnd, WM_SETTEXT, IntPtr.Zero, connection);
		}
	}
}
