/*
 * Sets up a wireless profile from settings read off the local router. UPnPProcedure finds the
 * router with an SSDP search, fetches its device description and matches the manufacturer, model
 * or UDN against the routers.xml catalogue; GetRouterSetting does the same lookup for a model
 * picked by hand. Either one fills the static myRouterInfo, which RetrieveRouterInfo passes,
 * together with a window handle, to the model's decrypted script run under wscript. Per-user
 * registry values are cleared before the script runs and read after it ends. CreateProfile then
 * validates those values and builds, saves and applies the profile, so the calls must run in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

using System.IO;
using System.Diagnostics;

using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;
using WiFiManLib;
using Jalvonex.Utilities;
using XmlUtilities;
using AesUtils;

using ConnectionProfile;

namespace ConnectionSetupBL
{
    public class Router
    {
        /// <summary>
        /// Trimmed of its trailing separator because every path below appends its own backslash, so
        /// appending \routers gives a single separator.
        /// </summary>
        private static string appStartPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        /// <summary>
        /// Working folder for the decrypted script, the saved profile and the WLAN log;
        /// InitResource creates it if it is absent.
        /// </summary>
        private const String ProgramData = @"C:\ProgramData\Sony Corporation\PELVOVAN Easy Connect";
        private const int ERROR_OFFSET = 0x70000000;

        /// <summary>
        /// The decrypted script is written here just before it runs and is deleted after the wait
        /// in RetrieveRouterInfo.
        /// </summary>
        private String tempVBS = ProgramData + @"\test.vbs";
        /// <summary>
        /// The profile is saved here and then encrypted in place by CreateWirelessProfile.
        /// </summary>
        private String ProfileXML = ProgramData + @"\profile.xml";

        public NetworkProfile ConnectionProfile;
        /// <summary>
        /// Static, so every instance's RetrieveRouterInfo and IsPasswordCorrect use the router that
        /// was last found or chosen through any instance; UpdateRouterInfo replaces all seven of
        /// its fields together.
        /// </summary>
        public static RouterInfo myRouterInfo;

        /// <summary>
        /// Per-user registry key set up in InitResource. It holds the values cleared before and
        /// read after the script, and also the Debug and SSDPAddress settings.
        /// </summary>
        private RegistryUtility myRegistry;
        /// <summary>
        /// Snapshot of the six result values, refreshed by GetAllRegistrySettings; CreateProfile
        /// keeps using it after the RouterPassword value has been deleted.
        /// </summary>
        private RegistryInfo RegistryInfo;
        private String cmdArg;

        /// <summary>
        /// Wireless helper used to enumerate adapters and to list, delete, create and apply
        /// profiles.
        /// </summary>
        WiFiClass wf;

        /// <summary>
        /// InitResource runs here, so the registry key, the working folder and the adapter list
        /// exist before any other member is used.
        /// </summary>
        public Router()
        {
            InitResource();
        }

        ~Router()
        {
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Reports success without doing any work.
        /// </summary>
        public bool Configure()
        {
            return true;
        }

        /// <summary>
        /// Reports success without doing any work.
        /// </summary>
        public bool Login()
        {
            return true;
        }

        /// <summary>
        /// check the cable have plugged in
        /// </summary>
        public bool IsPlugged()
        {
            String DeviceIndex;

            // The cable counts as plugged in when an interface index is found for an Ethernet
            // adapter; an empty index gives false.
            DeviceIndex = BravafenMiscUtils.GetInterfaceIndexForEthernetAdapter();
            if (DeviceIndex.Equals(""))
                return false;

            return true;
        }

        /// <summary>
        /// check the username and password is correct
        /// </summary>
        public bool IsPasswordCorrect()
        {
            // Defaults to true. Only a RouterLoginForm that parses as boolean true leads to a real
            // HTTP check with the stored username and password and an empty domain. For example,
            // "True" tests the credentials, while "false", "" or "yes" return true without a test.
            bool LoginForm, PasswordCorrect = true;

            if (Boolean.TryParse(myRouterInfo.RouterLoginForm, out LoginForm) == true)
            {
                if (LoginForm == true)
                {
                    PasswordCorrect = TryRouterPassword(myRouterInfo.RouterURL, "", myRouterInfo.RouterUsername, myRouterInfo.RouterPassword);
                }
            }

            return PasswordCorrect;
        }

        public bool UPnPProcedure()
        {
            // Clears all seven router fields first, so values left from an earlier lookup cannot
            // make this call succeed. Success needs a catalogue match that has a non-empty URL and
            // a non-empty script file name.
            UpdateRouterInfo("", "", "", "", "", "", "");
            if (FindRouter())
            {
                if (myRouterInfo.RouterURL != "" && myRouterInfo.Filename != "")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Starting to login to the router.
        /// 
        /// Return
        ///  0 => success
        ///  1 => encrypted file not found or not decrypted
        ///  2 => cann't login
        /// </summary>
        public uint RetrieveRouterInfo(IntPtr IEHandle)
        {
            // Returns 1 when no encrypted script exists for the matched model or it cannot be
            // decrypted; Filename comes from the catalogue entry chosen in FindRouter or
            // GetRouterSetting.
            String filename = appStartPath + @"\routers" + @"\" + myRouterInfo.Filename + ".enc";
            String delimiter = " ";
            String quotes = "\"";

            if (!File.Exists(filename))
                return 1;

            wf.EnumerateAdapters();

            // Blanks the result values first, so a LoginFail or SSID left from an earlier run
            // cannot be read as this run's output.
            CleanRegistry();

            BravafenMiscUtils.Delay(3000);

            // A decryption failure returns 1, the same code as a missing file.
            if (!DecryptFile(filename, tempVBS))
                return 1;

            // Builds the wscript command line: the quoted script path, //B for batch mode, //T:30
            // for a 30-second script time-out, then the window handle, URL, username and password,
            // each quoted. A password such as pa"ss is passed as "pass" because QuoteArgument
            // drops embedded quotes.
            cmdArg = quotes + tempVBS + quotes + delimiter
                + "//B //T:30 "
                + quotes + IEHandle + quotes + delimiter
                + QuoteArgument(myRouterInfo.RouterURL) + delimiter
                + QuoteArgument(myRouterInfo.RouterUsername) + delimiter
                + QuoteArgument(myRouterInfo.RouterPassword);

            try
            {
                // Setting the Debug value to 1 shows the full command line and the script name
                // before launch; any error while reading the value is ignored.
                String debugflag = myRegistry.Read("Debug");
                if (debugflag != null && debugflag == "1")
                {
                    MessageBox.Show(cmdArg + "->" + myRouterInfo.Filename, "VBScript Command Line");
                }
            }
            catch { }


            // Runs on a background thread so this thread can poll. LaunchProgram waits for the
            // script to exit, and the output it captures is discarded here.
            Thread t = new Thread(() => LaunchProgram(@"c:\windows\system32\wscript", cmdArg, "", true));
            t.IsBackground = true;
            t.Priority = ThreadPriority.Highest;
            t.Start();

            // Waits 5 seconds, then checks once a second, for up to 30 checks, while any process
            // named wscript exists on the machine, not only the one started here. It then waits 5
            // more seconds, so if the script keeps running the wait totals about 5 + 30 + 5 = 40
            // seconds plus the time of each check.
            int i = 0, timeout = 30, thread;

            BravafenMiscUtils.Delay(5000);
            do
            {
                Process[] p = System.Diagnostics.Process.GetProcessesByName("wscript");
                thread = p.Length;

                BravafenMiscUtils.Delay(1000);
                i = i + 1;
            } while (thread > 0 && i < timeout);

            BravafenMiscUtils.Delay(5000);    	//rest another 5 seconds to let the process ends

            // The decrypted script is removed whether or not the login worked.
            if (File.Exists(tempVBS))
                File.Delete(tempVBS);

            // Reads back the six result values. A LoginFail of true in any letter case is cleared
            // so it does not carry over, and the call returns 2.
            GetAllRegistrySettings();

            if (RegistryInfo.LoginFail.ToLower() == "true")
            {
                myRegistry.Write("LoginFail", "");
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// Creates the wireless profile from the settings read from the router.
        /// 
        /// Return
        ///  0 => success
        ///  1 => settings incomplete
        ///  2 => profile could not be created
        /// </summary>
        public uint CreateProfile()
        {
            // The order matters. CorrectProfiles loads and validates the registry values into
            // RegistryInfo, so the RouterPassword value can be deleted next while the passphrase
            // stays in memory for the profile. The first existing profile with the same SSID is
            // deleted before the new one is created, and Finish is written only on success.
            if (!CorrectProfiles())
                return 1;

            DelPassword();

            ProfileExists(RegistryInfo.SSID);

            if (!CreateWirelessProfile(RegistryInfo.Encryption, RegistryInfo.SSID, RegistryInfo.Passphrase, RegistryInfo.Key))
                return 2;

            BravafenMiscUtils.Delay(5000);
            myRegistry.Write("Finish", "True");

            return 0;
        }

        public void GetRouterSetting()
        {
            // Looks up the hand-picked model by its name element. Each matching record overwrites
            // myRouterInfo, so with duplicate names the last one wins. The loop moves to the
            // sibling after each match and ends when the search returns null.
            string filename = appStartPath + @"\routers" + @"\routers.xml";
            string model = myRouterInfo.RouterModel;

            Xml xml = new Xml();
            xml.LoadXmlFile(filename);
            xml.FirstChild2();
            while (xml != null)
            {
                xml = xml.FindNextRecord("name", model);
                if (xml != null)
                {
                    UpdateRouterInfo(xml.GetChildContent("manufacture"), xml.GetChildContent("name"), xml.GetChildContent("defaultpassword"),
                                     xml.GetChildContent("username"), xml.GetChildContent("filename"), xml.GetChildContent("defaulturl"),
                                     xml.GetChildContent("loginform"));
                    xml = xml.NextSibling();
                }
            }
        }

        private void InitResource()
        {
            // The key is opened under HKEY_CURRENT_USER, so every value exchanged through it is
            // per user.
            myRegistry = new RegistryUtility(@"Software\Sony Corporation\VWLASU", false);
            myRegistry.BaseRegistryKey = Registry.CurrentUser;
            if (!Directory.Exists(ProgramData))
            {
                Directory.CreateDirectory(ProgramData);
            }

            // Initiate WiFiManLib
            wf = new WiFiClass();
            wf.EnumerateAdapters();
        }

        private void CleanRegistry()
        {
            // Blanks exactly the six values that GetAllRegistrySettings reads.
            myRegistry.Write("RouterEncryption", "");
            myRegistry.Write("RouterWEPkey", "");
            myRegistry.Write("RouterPassword", "");
            myRegistry.Write("LoginFail", "");
            myRegistry.Write("CorrectProfile", "");
            myRegistry.Write("RouterSSID", "");
        }

        private bool CorrectProfiles()
        {
            // If CorrectProfile is True, all checks are skipped. Otherwise encryption, SSID and
            // passphrase must be present and SSID and encryption must be non-empty. None then
            // passes without checking the passphrase's content; any other encryption needs a
            // non-empty passphrase and must not be Unknown. For example, SSID home with None and
            // an empty passphrase passes, but the same with WEP fails. A pass is recorded in
            // CorrectProfile so that later calls skip the checks.
            GetAllRegistrySettings();

            //if already corrected, bypass the checking routine
            if (RegistryInfo.CorrectProfile == "True")
                return true;

            if (RegistryInfo.Encryption == null)
                return false;

            if (RegistryInfo.SSID == null)
                return false;

            if (RegistryInfo.Passphrase == null)
                return false;

            if (RegistryInfo.SSID.ToString() == "")
                return false;

            if (RegistryInfo.Encryption.ToString() == "")
                return false;

            if (RegistryInfo.Encryption.ToString() == "None")
            {
                myRegistry.Write("CorrectProfile", "True");
                return true;
            }

            if (RegistryInfo.Passphrase.ToString() == "")
                return false;

            if (RegistryInfo.Encryption.ToString() == "Unknown")
                return false;


            myRegistry.Write("CorrectProfile", "True");

            return true;
        }

        private bool CreateWirelessProfile(String profile, String SSID, String Passphrase, String keyNumber)
        {
            wf.CheckAdapterBusyStatus(0, 7000);
            // try to create the profile
            Int32 profilelen = wf.CreateTmpProfile(0);
            wf.EnableLog(ProgramData + @"\wifi.log", 1);
            // Maps the encryption name to authentication and cipher. None is open with no cipher,
            // SHARE is shared-key WEP, WEP is open WEP, and TKIP and AES use WPAPSK. Both WPA2
            // spellings and both TKIP+AES spellings become WPA2PSK with AES. An unrecognised name
            // frees the profile and returns false.
            switch (profile)
            {
                case "None":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "open");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "none");
                    break;
                case "SHARE":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "shared");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "WEP");
                    wf.SetTmpProfileOption(profilelen, ".keyType", "networkKey");
                    wf.SetTmpProfileOption(profilelen, ".IsKeyProtected", "false");
                    wf.SetTmpProfileOption(profilelen, ".keyMaterial", Passphrase);
                    // The router's key number is 1-based and the profile's index is 0-based, so
                    // key 2 becomes index 1. A non-numeric key makes Convert.ToInt32 throw.
                    wf.SetTmpProfileOption(profilelen, ".Keyindex", Convert.ToString(Convert.ToInt32(keyNumber) - 1));
                    break;
                case "WEP":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "open");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "WEP");
                    wf.SetTmpProfileOption(profilelen, ".keyType", "networkKey");
                    wf.SetTmpProfileOption(profilelen, ".IsKeyProtected", "false");
                    wf.SetTmpProfileOption(profilelen, ".keyMaterial", Passphrase);
                    wf.SetTmpProfileOption(profilelen, ".Keyindex", Convert.ToString(Convert.ToInt32(keyNumber) - 1));
                    break;
                case "TKIP":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "WPAPSK");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "TKIP");
                    wf.SetTmpProfileOption(profilelen, ".keyType", "passPhrase");
                    wf.SetTmpProfileOption(profilelen, ".IsKeyProtected", "false");
                    wf.SetTmpProfileOption(profilelen, ".keyMaterial", Passphrase);
                    break;
                case "AES":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "WPAPSK");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "AES");
                    wf.SetTmpProfileOption(profilelen, ".keyType", "passPhrase");
                    wf.SetTmpProfileOption(profilelen, ".IsKeyProtected", "false");
                    wf.SetTmpProfileOption(profilelen, ".keyMaterial", Passphrase);
                    break;
                case "WPA2_AES":
                case "WPA2+AES":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "WPA2PSK");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "AES");
                    wf.SetTmpProfileOption(profilelen, ".keyType", "passPhrase");
                    wf.SetTmpProfileOption(profilelen, ".IsKeyProtected", "false");
                    wf.SetTmpProfileOption(profilelen, ".keyMaterial", Passphrase);
                    break;
                case "TKIP_AES":
                case "TKIP+AES":
                    wf.SetTmpProfileOption(profilelen, ".name", SSID);
                    wf.SetTmpProfileOption(profilelen, ".SSID", SSID);
                    wf.SetTmpProfileOption(profilelen, ".ConnectionType", "ESS");
                    wf.SetTmpProfileOption(profilelen, ".connectionMode", "auto");
                    wf.SetTmpProfileOption(profilelen, ".authentication", "WPA2PSK");
                    wf.SetTmpProfileOption(profilelen, ".encryption", "AES");
                    wf.SetTmpProfileOption(profilelen, ".keyType", "passPhrase");
                    wf.SetTmpProfileOption(profilelen, ".IsKeyProtected", "false");
                    wf.SetTmpProfileOption(profilelen, ".keyMaterial", Passphrase);
                    break;
                default:
                    wf.FreeTmpProfile(profilelen);
                    return false;
            }
            wf.SaveTmpProfile(profilelen, ProfileXML);
            // Input and output are the same path, so the plain profile file is replaced by its
            // encrypted form.
            EncryptFile(ProfileXML, ProfileXML);

            wf.SetTmpProfileToAdapter(profilelen, 0);
            wf.FreeTmpProfile(profilelen);
            return true;
        }

        /// <summary>
        /// This function is used to delete the password stored in 
        /// RouterPassword Registry Key
        /// 
        /// This function should be called after all process done
        /// </summary>
        private void DelPassword()
        {
            myRegistry.DeleteKey("RouterPassword");
        }

        private bool DecryptFile(string inputFName, string outputFName)
        {
            string errorMsg = string.Empty;
            bool success = false;

            // Any exception from the AES helper becomes false, so callers see only success or
            // failure.
            try
            {
                success = Aes.DecryptFile(inputFName, outputFName);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern as DecryptFile; CreateWirelessProfile passes one path as both input and
        /// output.
        /// </summary>
        private bool EncryptFile(string inputFName, string outputFName)
        {
            string errorMsg = string.Empty;
            bool success = false;

            try
            {
                success = Aes.EncryptFile(inputFName, outputFName);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            return success;
        }

        private bool FindRouter()
        {
            String resp = "";
            // The SSDP search runs on a background thread and writes its reply into resp.
            Thread t = new Thread(() => resp = UDP());

            t.IsBackground = true;
            t.Priority = ThreadPriority.Highest;
            t.Start();

            // After 1 second, polls once a second, up to 10 times, and stops early once the
            // thread's state is neither exactly Running nor exactly Background.
            int i = 0, timeout = 10;

            BravafenMiscUtils.Delay(1000);
            do
            {
                System.Threading.ThreadState threadstate;
                threadstate = t.ThreadState;
                BravafenMiscUtils.Delay(1000);
                i = i + 1;

                if ((threadstate != System.Threading.ThreadState.Running) && (threadstate != System.Threading.ThreadState.Background))
                    break;
            } while (i < timeout);

            // Takes the Location header value from the reply: the text after location:, matched in
            // any letter case, up to the next carriage return, trimmed. That URL is where the
            // device description below is fetched from.
            if (resp.ToLower().Contains("upnp:rootdevice"))
            {
                resp = resp.Substring(resp.ToLower().IndexOf("location:") + "Location:".Length);
                resp = resp.Substring(0, resp.IndexOf("\r")).Trim();
            }

            if (resp == "")
                return false;

            BravafenMiscUtils.Delay(200);
            Xml xml = new Xml();
            try
            {
                xml = xml.HttpGet(resp);
            }
            catch
            {
                return false;
            }

            if (xml == null)
                return false;

            String baseURL = "";
            String controlURL = "";

            // URLBase, when the description has one, later supplies the router address for the
            // generic UPNP catalogue entry.
            baseURL = xml.GetChildContent("URLBase");

            xml.LastChild2();

            BravafenMiscUtils.Delay(200);

            String URL = "";
            String Man = "";
            String Model = "";
            String ModelNo = "";
            String id = "";

            xml.GetChildContent("manufacturerURL");
            Man = xml.GetChildContent("manufacturer");
            ModelNo = xml.GetChildContent("modelNumber");
            Model = xml.GetChildContent("modelName");
            id = xml.GetChildContent("UDN");

            // A UDN such as uuid:abcd becomes abcd before the catalogue's udn lookup.
            if (id.IndexOf(':') > -1)
                id = id.Substring(id.IndexOf(':') + 1);

            // Replaces the raw manufacturer with its catalogue spelling, or with an empty string
            // when none matches. The model name is tried first, then the model number.
            Man = GetRouterManufacturerFromUpnpString(Man);

            BravafenMiscUtils.Delay(200);
            URL = GetRouterModelFromUpnpString(Model, Man);
            if (URL.Equals(""))
                URL = GetRouterModelFromUpnpString(ModelNo, Man);

            if (baseURL != "")
            {
                if (baseURL.IndexOf(":", 8) > -1)
                    baseURL = baseURL.Substring(0, baseURL.IndexOf(":", 8));
            }

            //GET CONTROL URL
            if (xml.SearchForContent2(xml, "serviceType", "urn:dslforum-org:service:WLANConfiguration:1"))
            {
                xml.GetParent2();
                controlURL = xml.GetChildContent("controlURL");
            }

            // Falls back when the model and UDN lookups fail. If the description gave both a base
            // URL and a control URL, the generic UPNP entry is used, with RouterURL taken from the
            // base and RouterUsername reused to carry the control URL to the script.
            if (!GetRouterSettingByModel(URL, id, Man))
            {
                //if UPNP, use baseURL as router URL
                if ((controlURL != "") && (baseURL != ""))
                {
                    if (GetRouterSettingByModel("UPNP", id, Man))
                    {
                        // Keeps the text from the first '1' character onward, which removes the
                        // scheme only when the host starts with that digit.
                        myRouterInfo.RouterURL = baseURL.Substring(baseURL.IndexOf("1"));
                        myRouterInfo.RouterUsername = controlURL;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }

            return true;
        }

        private void GetAllRegistrySettings()
        {
            // Reads all six values in one pass, so callers work from a single snapshot.
            RegistryInfo.SSID = myRegistry.Read("RouterSSID");
            RegistryInfo.Passphrase = myRegistry.Read("RouterPassword");
            RegistryInfo.Key = myRegistry.Read("RouterWEPkey");
            RegistryInfo.Encryption = myRegistry.Read("RouterEncryption");
            RegistryInfo.CorrectProfile = myRegistry.Read("CorrectProfile");
            RegistryInfo.LoginFail = myRegistry.Read("LoginFail");
        }

        /// <summary>
        /// Collects the distinct manufacturer names in catalogue order and then sorts them;
        /// duplicates are detected case-sensitively.
        /// </summary>
        public static List<String> GetRouterMan()
        {
            string filename = appStartPath + @"\routers" + @"\routers.xml";
            string manufacture;
            List<String> manlist = new List<String>();

            Xml xml = new Xml();
            xml.LoadXmlFile(filename);
            for (Xml child = xml.FirstChild(); child != null; child = child.NextSibling())
            {
                manufacture = child.GetChildContent("manufacture");
                if (!manlist.Contains(manufacture))
                    manlist.Add(manufacture);
            }

            manlist.Sort();
            return manlist;
        }

        /// <summary>
        /// Collects the names of all records for the chosen manufacturer, removes duplicates and
        /// sorts them. The search moves on after each match until it returns null.
        /// </summary>
        public static List<String> GetRouterModel(String selectedManufacturer)
        {
            string filename = appStartPath + @"\routers" + @"\routers.xml";
            string model;
            List<String> modellist = new List<String>();

            Xml xml = new Xml();
            xml.LoadXmlFile(filename);
            xml.FirstChild2();
            while (xml != null)
            {
                xml = xml.FindNextRecord("manufacture", selectedManufacturer);
                if (xml != null)
                {
                    model = xml.GetChildContent("name");
                    if (!modellist.Contains(model))
                        modellist.Add(model);
                    xml = xml.NextSibling();
                }
            }
            modellist.Sort();
            return modellist;
        }

        private static String GetRoutersMacAddress()
        {
            String[] DeviceDesc, DeviceGUID;
            String output = "", DeviceIPAddress = "";
            String[] s = null;
            String MacAddress = "";

            // Runs arp -a -N with the first entry of the GUID list and splits the output into
            // lines. Any failure leaves no lines and an empty result.
            BravafenMiscUtils.GetEthernetDeviceInfo(out DeviceDesc, out DeviceGUID);

            if ((DeviceGUID != null) && (DeviceDesc != null))
            {
                try
                {
                    //get wired router mac address
                    output = LaunchProgram("arp", "-a -N " + DeviceGUID[0], "", true);
                    s = Regex.Split(output, "\r\n");
                }
                catch { }
            }

            if (s != null)
            {
                //parse the result for the correct mac address
                foreach (string i in s)
                {
                    if (i.Contains(DeviceDesc[0] + " "))
                    {
                        try
                        {
                            // Regular Expression for extracting Mac Address
                            Regex r
                              = new Regex(@"([0-9a-fA-F][0-9a-fA-F]-){5}([0-9a-fA-F][0-9a-fA-F])",
                                           RegexOptions.IgnoreCase);

                            // Match the Expression in the source text
                            MatchCollection mc = r.Matches(i);
                            if (mc.Count > 0)
                            {
                                MacAddress = mc[0].Value;
                            }
                        }
                        catch { }
                    }
                }
            }

            return MacAddress;
        }

        /// <summary>
        /// Returns the first catalogue manufacturer, in document order, whose name appears inside
        /// the UPnP string ignoring case; for example, catalogue name abc matches AbcDef Inc.
        /// Returns an empty string when none does.
        /// </summary>
        private String GetRouterManufacturerFromUpnpString(string manufacturerString)
        {
            List<String> manlist = new List<String>();

            string filename = appStartPath + @"\routers" + @"\routers.xml";
            string manufacture = "";

            Xml xml = new Xml();
            xml.LoadXmlFile(filename);

            for (Xml child = xml.FirstChild(); child != null; child = child.NextSibling())
            {
                manufacture = child.GetChildContent("manufacture");
                try
                {
                    if (!manlist.Contains(manufacture))
                        manlist.Add(manufacture);
                }
                catch { }
            }

            foreach (String man in manlist)
            {
                if (manufacturerString.ToLower().Contains(man.ToLower()))
                    return man;
            }
            return "";
        }

        private String GetRouterModelFromUpnpString(string modelString, string manufacturer)
        {
            if (modelString.Equals("DG834ADSL Firewall Router"))
                return "DG834G";

            // Collects model names from the records whose manufacturer appears in the given
            // manufacturer, then returns the one equal to the UPnP string ignoring case. An empty
            // manufacturer contains no non-empty name, so an unresolved manufacturer yields no
            // model.
            List<String> modellist = new List<String>();

            string filename = appStartPath + @"\routers" + @"\routers.xml";
            string model = "";

            Xml xml = new Xml();
            xml.LoadXmlFile(filename);
            for (Xml child = xml.FirstChild(); child != null; child = child.NextSibling())
            {
                if (manufacturer.ToLower().Contains(child.GetChildContent("manufacture").ToLower()))
                {
                    model = child.GetChildContent("name");
                    try
                    {
                        if (!modellist.Contains(model))
                            modellist.Add(model);
                    }
                    catch { }
                }
            }

            foreach (String mod in modellist)
            {
                if (modelString.ToLower().Equals(mod.ToLower()))
                    return mod;
            }
            return "";
        }

        /// <summary>
        /// Tries three lookups in turn: a record found by searching name for the model, then one
        /// found by searching udn for the id, then the first record of the same manufacturer,
        /// compared ignoring case, whose name contains the model (so X100 matches X100 v2). Any hit
        /// fills myRouterInfo. An empty model skips the first and third steps, and an empty id
        /// skips the second.
        /// </summary>
        private bool GetRouterSettingByModel(String Model, String id, String Man)
        {
            string filename = appStartPath + @"\routers" + @"\routers.xml";
            Xml xml = new Xml();
            xml.LoadXmlFile(filename);

            if ((Model != "") && (xml.SearchForContent2(xml, "name", Model)))
            {
                xml.GetParent2();
                UpdateRouterInfo(xml.GetChildContent("manufacture"), xml.GetChildContent("name"), xml.GetChildContent("defaultpassword"),
                                     xml.GetChildContent("username"), xml.GetChildContent("filename"), xml.GetChildContent("defaulturl"),
                                     xml.GetChildContent("loginform"));
                return true;
            }
            else if ((id != "") && (xml.SearchForContent2(xml, "udn", id)))
            {
                xml.GetParent2();
                UpdateRouterInfo(xml.GetChildContent("manufacture"), xml.GetChildContent("name"), xml.GetChildContent("defaultpassword"),
                                     xml.GetChildContent("username"), xml.GetChildContent("filename"), xml.GetChildContent("defaulturl"),
                                     xml.GetChildContent("loginform"));
                return true;
            }
            else if (Model != "")
            {
                xml.FirstChild2();
                for (; xml != null; xml = xml.NextSibling())
                {
                    String manufacture = xml.GetChildContent("manufacture");
                    if (Man.ToLower() == manufacture.ToLower())
                    {
                        String name = xml.GetChildContent("name");
                        if (name.ToLower().IndexOf(Model.ToLower()) > -1)
                        {
                            UpdateRouterInfo(xml.GetChildContent("manufacture"), xml.GetChildContent("name"), xml.GetChildContent("defaultpassword"),
                                     xml.GetChildContent("username"), xml.GetChildContent("filename"), xml.GetChildContent("defaulturl"),
                                     xml.GetChildContent("loginform"));
                            return true;
                        }
                    }
                }          
            }
            return false;
        }

        private static String QuoteArgument(String value)
        {
            // the script host has no escape for a double quote inside a quoted argument
            if (value == null)
                return "\"\"";
            // For example, a"b becomes "ab", and null becomes an empty quoted pair.
            return "\"" + value.Replace("\"", "") + "\"";
        }

        /// <summary>
        /// True when the string has no character outside the ASCII letters and digits, so an empty
        /// string also gives true.
        /// </summary>
        private Boolean IsAlphaNumberic(String strToCheck)
        {
            Regex objAlphaNumericPattern = new Regex("[^a-zA-Z0-9]");
            return !objAlphaNumericPattern.IsMatch(strToCheck);
        }

        /// <summary>
        /// Runs the program without a window and captures its standard output; the working folder
        /// defaults to the application folder. Only when waiting does it return the output, read
        /// after the process exits. Otherwise, or on any exception, it returns an empty string.
        /// </summary>
        private static String LaunchProgram(String command, String strCmdLine, String startuppath, bool waitforWindow)
        {
            try
            {
                Process p = new Process();
                ProcessStartInfo pinfo = new ProcessStartInfo(command);
                if (startuppath == "")
                    pinfo.WorkingDirectory = appStartPath;
                else
                    pinfo.WorkingDirectory = startuppath;
                pinfo.Arguments = strCmdLine;

                pinfo.UseShellExecute = false;
                pinfo.RedirectStandardOutput = true;
                pinfo.CreateNoWindow = true;
                pinfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo = pinfo;

                p.Start();
                if (waitforWindow)
                {
                    p.WaitForExit();
                    BravafenMiscUtils.Delay(1000);
                    String returnString = p.StandardOutput.ReadToEnd();
                    return returnString;
                }
                return "";
            }
            catch { }

            return "";
        }

        private bool ProfileExists(String profiletocheck)
        {
            // Lists the profiles on adapter 0 and deletes the first whose name equals the given
            // one, returning true. Returns false when no name matches.
            Int32 profilenumber = wf.EnumerateProfiles(0);
            Int32 i;
            String iProfileToCheck;

            for (i = 0; i < profilenumber; i++)
            {
                // Uses a buffer of 256 spaces of which up to 255 characters may be filled; NULs
                // and padding are stripped before the comparison.
                iProfileToCheck = new String(' ', 256);
                wf.GetProfileName(0, i, ref iProfileToCheck, 255);
                string iProfileTemp = iProfileToCheck.Replace("\0", "").Trim();

                //if profile exist, delete it and create a new one again
                if (iProfileTemp == profiletocheck)
                {
                    wf.DeleteProfile(0, i);
                    return true;
                }
            }
            return false;
        }

        private bool TryRouterPassword(String url, String domain, String username, String password)
        {
            bool Success = false;
            NetworkCredential myNetworkCredential = new NetworkCredential("", "", "");

            myNetworkCredential.Domain = domain;
            myNetworkCredential.UserName = username;
            myNetworkCredential.Password = password;

            try
            {
                // Any failure counts as a wrong password, including a 401 Unauthorized response,
                // which GetResponse raises as a WebException.
                WebRequest myWebRequest = WebRequest.Create("http://" + url);
                myWebRequest.Credentials = myNetworkCredential;
                WebResponse myWebResponse = myWebRequest.GetResponse();
                myWebResponse.Close();
                Success = true;
            }
            catch
            {
                Success = false;
            }

            return Success;
        }

        private String UDP()
        {
            Socket sockfd = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            sockfd.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

            // A standard SSDP M-SEARCH for root devices; MX asks devices to reply within 3
            // seconds.
            String send_string = "M-SEARCH * HTTP/1.1\r\nHOST: 239.255.255.250:1900\r\nST: upnp:rootdevice\r\nMAN:\"ssdp:discover\"\r\nMX:3\r\n\r\n";
            Byte[] send_buffer = { };

            send_buffer = Encoding.ASCII.GetBytes(send_string);

            Byte[] receive_buffer = new Byte[4096];

            int retval;
            String outputstring = "";

            // The search goes to the broadcast address unless the "SSDPAddress" setting names another.
            String ssdpAddress = myRegistry.Read("SSDPAddress");
            IPAddress target = String.IsNullOrEmpty(ssdpAddress) ? IPAddress.Broadcast : IPAddress.Parse(ssdpAddress);

            // Makes up to three attempts. Each attempt sends the search and waits up to 2 seconds
            // for one datagram of at most 4096 bytes; a failure or timeout waits 3 seconds before
            // the next try. Only the first reply is kept, and the result is empty when all
            // attempts fail.
            for (int retry_count = 0; retry_count < 3; retry_count++)
            {
                try
                {
                    sockfd.SendTo(send_buffer, new IPEndPoint(target, 1900));
                    sockfd.ReceiveTimeout = 2000;

                    retval = sockfd.Receive(receive_buffer);
                    outputstring = Encoding.ASCII.GetString(receive_buffer, 0, retval);
                }
                catch
                {
                    BravafenMiscUtils.Delay(3000);
                    continue;
                }

                break;
            }

            sockfd.Close();
            return outputstring;
        }

        public static String GetDefaultRouterManufacturer()
        {
            // The lookup receives the MAC found in the ARP table, or an empty string when none was
            // found.
            RouterMACAddressDictionary rm = new RouterMACAddressDictionary();
            return rm.GetRouterManufacturer(GetRoutersMacAddress());
        }

        private void UpdateRouterInfo(String manName, String name, String password, String username, String filename, String url, String loginForm)
        {
            // The catalogue callers pass the record's default password and default URL here, and
            // RetrieveRouterInfo later sends those values to the script.
            myRouterInfo.RouterManName = manName;
            myRouterInfo.RouterName = name;
            myRouterInfo.RouterPassword = password;
            myRouterInfo.RouterUsername = username;
            myRouterInfo.Filename = filename;
            myRouterInfo.RouterURL = url;
            myRouterInfo.RouterLoginForm = loginForm;
        }

    }
}
