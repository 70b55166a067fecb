/*
 * Checks whether a USB device is attached. It queries WMI for every Win32_USBControllerDevice
 * association and looks for a caller-supplied ID fragment inside each entry's Dependent reference
 * path. Both overloads share the static bDeviceExistEX flag. Each call clears it first and sets it
 * only when the query or its enumeration throws. After a false result, callers can read it to tell
 * "not present" apart from "could not check".
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace Jalvonex.Utilities
{
    public class DeviceExist
    {
        /// <summary>
        /// Shared by both overloads and every caller, so each call overwrites the outcome left by
        /// the previous one.
        /// </summary>
        public static bool bDeviceExistEX=false;

        /// <summary>
        /// Returns true on the first association whose Dependent path contains any of the given
        /// IDs; an empty array yields false without setting the error flag.
        /// </summary>
        static public bool IsDeviceExist(string[] rDeviceID)
        {
            
            using ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_USBControllerDevice");
            ManagementObjectCollection collection;
            bDeviceExistEX = false;

            try
            {
                using (collection = query.Get())
                foreach (ManagementObject mo in collection)
                {
                    string sMoDependent = mo["Dependent"].ToString();
                    foreach (string sDeviceID in rDeviceID)
                    {
                        // Ordinal, case-sensitive substring test, so an empty string in the array
                        // matches the first association found.
                        if (sMoDependent.Contains(sDeviceID))
                        {

                            return true;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, "SmartWi Connection Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bDeviceExistEX = true;
            }
            catch (Exception evt)
            {
                MessageBox.Show(evt.Message, "SmartWi Connection Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bDeviceExistEX = true;
            }
            return false;
        }

        static public bool IsDeviceExist(string rDeviceID)
        {

            using ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_USBControllerDevice");
            ManagementObjectCollection collection;
            bDeviceExistEX = false;

            try
            {
                using (collection = query.Get())
                foreach (ManagementObject mo in collection)
                {
                    string sMoDependent = mo["Dependent"].ToString();
                    // Same test as the array overload, for a single ID; no associations at all
                    // yields false with the flag still cleared.
                    if (sMoDependent.Contains(rDeviceID))
                    {
                        return true;
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, "SmartWi Connection Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bDeviceExistEX = true;
            }
            catch (Exception evt)
            {
                MessageBox.Show(evt.Message, "SmartWi Connection Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bDeviceExistEX = true;
            }
            return false;
        }


    }
}
