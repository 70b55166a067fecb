using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;
using System.IO;

namespace Jalvonex.Utilities
{
    /// <summary>
    /// Waits in the background for a working connection, then opens the terms page once, guarded by
    /// a per-user registry flag.
    /// </summary>
    public class WaitNLaunchTsandCs
    {

        public static bool bThreadRunning = false;
        private static Thread CheckForInternetConnectionThread = null;
        private static bool bStopThread = false;

        private static string MeldalinTsAndCsUrl = "https://carrier-terms.example/smartwicomm/smartwicommpia/tsandcspia.aspx";
        private static string TS_AND_CS_CHECK = "https://carrier-terms.example/smartwicomm/smartwicommpia/simplecheck.txt";

        /// <summary>
        /// With bStart true, starts the watcher only when none is running and the flag is set, and
        /// returns false otherwise. With bStart false, asks a running watcher to stop and returns
        /// true.
        /// </summary>
        public static bool StartCheckForInternet(bool bStart)
        {
            if (bStart)
            {
                //1. Remember that we need to launch the TsAndCs page and register/un-register based on this flag.
                if (!bThreadRunning) //just to make sure that there is only one instance of this thread running
                {
                    if (!LaunchTsAndCs()) //just some flag that gets set after installing the application, so that we don't show this page more than once - not necssary but it is setting things right.
                        return false;
                    // A watcher told to stop ends before the new one starts, so it cannot miss the stop.
                    if (CheckForInternetConnectionThread != null)
                        CheckForInternetConnectionThread.Join();
                    CheckForInternetConnectionThread = new Thread(new ThreadStart(CheckForInternetConnection)); // creates a new thread for the function CheckForInternetConnection()
                    CheckForInternetConnectionThread.Name = "Thead to wait for an internet connection so we can show latest Ts and Cs";
                    bThreadRunning = true;
                    bStopThread = false;
                    CheckForInternetConnectionThread.Start(); // starts the thread 
                }
                else
                    return false;
            }
            else            // stop command recieved
            {
                // The watcher polls this flag every 500 ms, so it ends within about half a second.
                bStopThread = true;
                bThreadRunning = false;
            }
            return true;
        }

        private static void CheckForInternetConnection()
        {
            int Counter = 0;
            bThreadRunning = true;

            bool connected = false;

            try
            {
                do
                {
                    Console.WriteLine("Waiting 8 seconds before check for internet connection");
                    // 16 sleeps of 500 ms make the 8 second wait between checks, while a stop
                    // request is still noticed between sleeps.
                    for (Counter = 0; Counter < 16; Counter++)      // checks to see if it needs to stop the thread. Therefore we can stop the thread if it is sleeping also.
                    {
                        if (bStopThread == true)
                            return;
                        Thread.Sleep(500);
                    }
                    connected = IsConnected();
                } while (!connected);

            }
            catch
            {
                CheckForInternetConnectionThread.Abort();
                Console.WriteLine("Thread aborted");
            }

            if (connected) //this means that there is a teathering call
            {
                Console.WriteLine("Connected to the internet");
                // The flag is read again because it may have been cleared since the thread
                // started.
                if (TsAndCsServerAvailable()) //just to make sure the server is not busy, again not necessary
                    if (LaunchTsAndCs())  //just checks if the first install has happened - note that we modified the flag even at the first time this launch was made (during installation). So that this does not launch at first instance - its Meldalin's request. Not mine
                    {
                        // The flag is cleared before the page opens, so the page is shown only
                        // once.
                        SetToLaunchTsAndCs(false);  //clear the flag so the page is not shown again.
                        Process.Start(MeldalinTsAndCsUrl);  //launches the actual page.
                    }
            }
            else
                Console.WriteLine("NOT connected to the internet");

            // Both flags are reset on exit so StartCheckForInternet can start a new watcher.
            bThreadRunning = false;
            bStopThread = false;
        }

        private static void SetToLaunchTsAndCs(bool bLaunch)
        {
            // This is the value LaunchTsAndCs under the current user's Plug-in\WAN key: 1 means
            // the page is still due, 0 means it was shown.
            RegistryUtility regUtil = new RegistryUtility("\\Plug-in\\WAN\\", true);
            regUtil.BaseRegistryKey = Registry.CurrentUser;
            try
            {
                if (bLaunch)
                    regUtil.Write("LaunchTsAndCs", 1);
                else
                    regUtil.Write("LaunchTsAndCs", 0);
            }
            catch
            {
            }
        }
        private static bool LaunchTsAndCs()
        {
            RegistryUtility regUtil = new RegistryUtility("\\Plug-in\\WAN\\", true);
            regUtil.BaseRegistryKey = Registry.CurrentUser;
            try
            {
                // A missing key or value, or any read error, is treated as not due.
                if (regUtil.Read("LaunchTsAndCs").Equals("1"))
                    return true;
            }
            catch
            {
            }
            return false;
        }

        private static bool IsConnected()
        {
            //Fixes the problem in Vista 32 where there is NO NIC card There're some 3rd part tools can create a VMware NIC card
            //This is leading to this app to think the user is connect to the Internet
            try
            {
                // Success means a DNS name resolved, which needs a working network path. Any
                // exception counts as offline.
                Dns.GetHostEntry("www.google.com");         // standard check for if its connected
                return true;
            }
            catch
            {
                return false;
            }
        }

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);     // doesnt work at all for hyper connections.
        
        private static bool IsConnectedToInternet()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }

        private static bool TsAndCsServerAvailable()    // this just checks the message sent back to see if 'Succes' is sent back no need to do anything with the actual message.
        {
            try
            {
                // The check ignores case, so any response containing "success" passes. Network or
                // HTTP errors return false.
                string sText = GetWebpageText(TS_AND_CS_CHECK).ToLower();
                if (sText.Contains("success"))    // .ToLower makes everything lower case for a comparison.
                    return true;
                else
                    return false;

            }
            catch
            {
                return false;
            }
        }

        private static string GetWebpageText(string webpageURL)
        {
            StringBuilder sbPageText = new StringBuilder();
            Byte[] buff = new Byte[8192];
            int n = 0;

            // Execute the HTTP request
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(webpageURL);
            // A non-success HTTP status makes GetResponse throw WebException, which the caller
            // turns into false.
            using HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using Stream stream = httpWebResponse.GetResponseStream();

            // Read the webpage into a StringBuilder
            while (true)
            {
                n = stream.Read(buff, 0, buff.Length);
                if (n <= 0)
                    break;
                // Text is decoded as ASCII chunk by chunk, so bytes above 127 become '?'.
                string s = System.Text.Encoding.ASCII.GetString(buff, 0, n);
                sbPageText.Append(s);
            }

            return sbPageText.ToString();
        }
    }
       
}
