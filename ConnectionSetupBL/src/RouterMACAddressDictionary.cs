/*
 * Maps the first three dash-separated groups of a MAC address to a vendor name string, using a
 * lookup table filled in the constructor. The constructor builds the table once per instance, and
 * GetRouterManufacturer only reads it afterwards. A lookup cuts the address down to its prefix,
 * tries that prefix in lower case and then in upper case, and returns the stored vendor name. It
 * returns an empty string when the input is empty, malformed or unknown. No member changes the
 * table after construction, so lookups on one instance always see the same entries.
 */
using System;
using System.Collections.Generic;

namespace ConnectionSetupBL
{
    /// <summary>
    /// Has no access modifier, so it is internal and visible only within its own assembly. Each
    /// instance builds its own copy of the table, so code that creates many instances repeats the
    /// whole fill every time.
    /// </summary>
    class RouterMACAddressDictionary
    {
        /// <summary>
        /// Keys are three upper-case hex pairs joined by dashes, such as "00-1B-2F", and values are
        /// vendor names. The dictionary uses the default string comparer, which is ordinal and
        /// case-sensitive, which is why GetRouterManufacturer tries two casings of the same prefix.
        /// </summary>
        private Dictionary<string, string> routerMACAddressDictionary;

        /// <summary>
        /// Returns the vendor name for the address prefix, or an empty string when no name can be
        /// found. For any non-null input it raises no exception, because each step that can fail is
        /// caught and turned into an empty result, so callers must test the result against an empty
        /// string rather than catch errors.
        /// </summary>
        public string GetRouterManufacturer(string macAddress)
        {
            // A null argument throws NullReferenceException here, since Equals is called on it. An
            // empty string returns at once without touching the table.
            if (macAddress.Equals(""))
            {
                return "";
            }
            // Both start empty so that a lookup that matches nothing falls through every branch
            // and returns an empty string.
            string manufacturer = "";
            string shortMacAddress = "";
            try
            {
                // Only dash-separated addresses are understood. A colon-separated
                // "00:1B:2F:AA:BB:CC" splits into a single element, so reading element 1 throws
                // IndexOutOfRangeException and the catch returns an empty string. Any input with
                // at least two dashes gets past this point, even if its groups are not two hex
                // digits each.
                string[] shortMacAddressArray = macAddress.Split('-');
                // Keeps only the first three groups and joins them again with dashes. For
                // "00-1b-2f-aa-bb-cc" this gives "00-1b-2f", and the last three groups are
                // dropped.
                shortMacAddress = shortMacAddressArray[0] + "-" + shortMacAddressArray[1] + "-" + shortMacAddressArray[2];
            }
            catch
            {
                // Reached when the split yields fewer than three groups, for example for "00-1B",
                // which has only two.
                return "";
            }
            // The lower-case attempt can only hit keys whose groups contain digits alone, such as
            // "00-40-01", because every stored key is written in upper case.
            shortMacAddress = shortMacAddress.ToLower();
            try
            {
                // The indexer throws KeyNotFoundException on a miss. The empty catch swallows it
                // and leaves manufacturer empty, and the next check treats that empty value as the
                // sign of a miss.
                manufacturer = routerMACAddressDictionary[shortMacAddress];
            }
            catch
            {

            }
            // Second attempt for prefixes that contain letters. For "00-1b-2F", the lower-case key
            // "00-1b-2f" misses, and the upper-case "00-1B-2F" then matches the stored key.
            if (manufacturer.Equals(""))
            {
                // The whole prefix is upper-cased, so mixed-case input is normalized before this
                // second try.
                shortMacAddress = shortMacAddress.ToUpper();
                try
                {
                    // A miss here is swallowed as well, which leaves the result empty.
                    manufacturer = routerMACAddressDictionary[shortMacAddress];
                }
                catch
                {

                }
            }
            // Values come back exactly as stored, so callers see whatever spelling and casing the
            // constructor used, including the group whose names were entered in lower case.
            return manufacturer;
        }

        /// <summary>
        /// Fills the table with fixed entries grouped by vendor. Dictionary.Add throws
        /// ArgumentException on a duplicate key, so adding a prefix that is already present makes
        /// construction fail. Search the whole list before adding a new prefix.
        /// </summary>
        public RouterMACAddressDictionary()
        {
            // Created without a custom comparer, so key lookups are case-sensitive. New keys
            // should follow the upper-case dash format so that the second lookup in
            // GetRouterManufacturer can find them.
            routerMACAddressDictionary = new Dictionary<string, string>();
            // Each entry maps one three-group prefix to one vendor. Several prefixes may share a
            // vendor, but each prefix can appear only once. The order of the Add calls has no
            // effect on lookups.
            routerMACAddressDictionary.Add("00-05-5D", "D-Link");
            routerMACAddressDictionary.Add("00-0D-88", "D-Link");
            routerMACAddressDictionary.Add("00-0F-3D", "D-Link");
            routerMACAddressDictionary.Add("00-11-95", "D-Link");
            routerMACAddressDictionary.Add("00-13-46", "D-Link");
            routerMACAddressDictionary.Add("00-15-E9", "D-Link");
            routerMACAddressDictionary.Add("00-17-7C", "D-Link");
            routerMACAddressDictionary.Add("00-17-9A", "D-Link");
            routerMACAddressDictionary.Add("00-19-5B", "D-Link");
            routerMACAddressDictionary.Add("00-1B-11", "D-Link");
            routerMACAddressDictionary.Add("00-1C-F0", "D-Link");
            routerMACAddressDictionary.Add("00-1E-58", "D-Link");
            routerMACAddressDictionary.Add("00-21-91", "D-Link");
            routerMACAddressDictionary.Add("00-22-B0", "D-Link");
            routerMACAddressDictionary.Add("00-24-01", "D-Link");
            routerMACAddressDictionary.Add("00-26-5A", "D-Link");
            routerMACAddressDictionary.Add("00-50-BA", "D-Link");
            routerMACAddressDictionary.Add("00-80-C8", "D-Link");

            routerMACAddressDictionary.Add("00-06-25", "Linksys");
            routerMACAddressDictionary.Add("00-04-5A", "Linksys");
            routerMACAddressDictionary.Add("00-0C-41", "Linksys");
            routerMACAddressDictionary.Add("00-0E-08", "Linksys");
            routerMACAddressDictionary.Add("00-0F-66", "Linksys");
            routerMACAddressDictionary.Add("00-12-17", "Linksys");
            routerMACAddressDictionary.Add("00-13-10", "Linksys");
            routerMACAddressDictionary.Add("00-14-BF", "Linksys");
            routerMACAddressDictionary.Add("00-16-B6", "Linksys");
            routerMACAddressDictionary.Add("00-18-39", "Linksys");
            routerMACAddressDictionary.Add("00-18-F8", "Linksys");
            routerMACAddressDictionary.Add("00-1A-70", "Linksys");
            routerMACAddressDictionary.Add("00-1C-10", "Linksys");
            routerMACAddressDictionary.Add("00-1D-7E", "Linksys");
            routerMACAddressDictionary.Add("00-1E-E5", "Linksys");
            routerMACAddressDictionary.Add("00-21-29", "Linksys");
            routerMACAddressDictionary.Add("00-22-6B", "Linksys");
            routerMACAddressDictionary.Add("00-23-69", "Linksys");
            routerMACAddressDictionary.Add("00-25-9C", "Linksys");

            routerMACAddressDictionary.Add("00-09-5B", "Netgear");
            routerMACAddressDictionary.Add("00-0F-B5", "Netgear");
            routerMACAddressDictionary.Add("00-14-6C", "Netgear");
            routerMACAddressDictionary.Add("00-18-4D", "Netgear");
            routerMACAddressDictionary.Add("00-1B-2F", "Netgear");
            routerMACAddressDictionary.Add("00-1E-2A", "Netgear");
            routerMACAddressDictionary.Add("00-1F-33", "Netgear");
            routerMACAddressDictionary.Add("00-22-3F", "Netgear");
            routerMACAddressDictionary.Add("00-24-B2", "Netgear");
            routerMACAddressDictionary.Add("00-26-F2", "Netgear");

            routerMACAddressDictionary.Add("00-11-50", "Belkin");
            routerMACAddressDictionary.Add("00-17-3F", "Belkin");
            routerMACAddressDictionary.Add("00-1C-DF", "Belkin");
            routerMACAddressDictionary.Add("00-22-75", "Belkin");
            routerMACAddressDictionary.Add("00-30-BD", "Belkin");

            routerMACAddressDictionary.Add("00-14-3E", "Airlink");
            routerMACAddressDictionary.Add("00-23-D3", "Airlink");
            routerMACAddressDictionary.Add("00-1D-6A", "Airlink");

            routerMACAddressDictionary.Add("00-19-CB", "Zyxel");
            routerMACAddressDictionary.Add("00-23-F8", "Zyxel");
            routerMACAddressDictionary.Add("00-40-01", "Zyxel");
            routerMACAddressDictionary.Add("00-A0-C5", "Zyxel");
            routerMACAddressDictionary.Add("00-13-49", "Zyxel");

            routerMACAddressDictionary.Add("00-15-5D", "Microsoft");
            routerMACAddressDictionary.Add("00-17-FA", "Microsoft");
            routerMACAddressDictionary.Add("00-1D-D8", "Microsoft");
            routerMACAddressDictionary.Add("00-22-48", "Microsoft");
            routerMACAddressDictionary.Add("00-25-AE", "Microsoft");
            routerMACAddressDictionary.Add("00-50-F2", "Microsoft");
            routerMACAddressDictionary.Add("00-03-FF", "Microsoft");
            routerMACAddressDictionary.Add("00-0D-3A", "Microsoft");
            routerMACAddressDictionary.Add("00-12-5A", "Microsoft");

            routerMACAddressDictionary.Add("00-18-A4", "Motorola");
            routerMACAddressDictionary.Add("00-18-C0", "Motorola");
            routerMACAddressDictionary.Add("00-19-2C", "Motorola");
            routerMACAddressDictionary.Add("00-19-5E", "Motorola");
            routerMACAddressDictionary.Add("00-19-A6", "Motorola");
            routerMACAddressDictionary.Add("00-19-C0", "Motorola");
            routerMACAddressDictionary.Add("00-1A-1B", "Motorola");
            routerMACAddressDictionary.Add("00-1A-66", "Motorola");
            routerMACAddressDictionary.Add("00-1A-77", "Motorola");
            routerMACAddressDictionary.Add("00-1A-AD", "Motorola");
            routerMACAddressDictionary.Add("00-1A-DB", "Motorola");
            routerMACAddressDictionary.Add("00-1A-DE", "Motorola");
            routerMACAddressDictionary.Add("00-1B-52", "Motorola");
            routerMACAddressDictionary.Add("00-1B-DD", "Motorola");
            routerMACAddressDictionary.Add("00-1C-11", "Motorola");
            routerMACAddressDictionary.Add("00-1C-12", "Motorola");
            routerMACAddressDictionary.Add("00-1C-C1", "Motorola");
            routerMACAddressDictionary.Add("00-1C-FB", "Motorola");
            routerMACAddressDictionary.Add("00-1D-6B", "Motorola");
            routerMACAddressDictionary.Add("00-1D-BE", "Motorola");
            routerMACAddressDictionary.Add("00-1E-46", "Motorola");
            routerMACAddressDictionary.Add("00-1E-5A", "Motorola");
            routerMACAddressDictionary.Add("00-1E-8D", "Motorola");
            routerMACAddressDictionary.Add("00-1F-7E", "Motorola");
            routerMACAddressDictionary.Add("00-1F-C4", "Motorola");
            routerMACAddressDictionary.Add("00-20-40", "Motorola");
            routerMACAddressDictionary.Add("00-20-75", "Motorola");
            routerMACAddressDictionary.Add("00-21-1E", "Motorola");
            routerMACAddressDictionary.Add("00-21-36", "Motorola");
            routerMACAddressDictionary.Add("00-21-43", "Motorola");
            routerMACAddressDictionary.Add("00-21-80", "Motorola");
            routerMACAddressDictionary.Add("00-22-10", "Motorola");
            routerMACAddressDictionary.Add("00-22-B4", "Motorola");
            routerMACAddressDictionary.Add("00-23-0B", "Motorola");
            routerMACAddressDictionary.Add("00-23-68", "Motorola");
            routerMACAddressDictionary.Add("00-23-74", "Motorola");
            routerMACAddressDictionary.Add("00-23-75", "Motorola");
            routerMACAddressDictionary.Add("00-23-95", "Motorola");
            routerMACAddressDictionary.Add("00-23-A2", "Motorola");
            routerMACAddressDictionary.Add("00-23-A3", "Motorola");
            routerMACAddressDictionary.Add("00-23-AF", "Motorola");
            routerMACAddressDictionary.Add("00-23-ED", "Motorola");
            routerMACAddressDictionary.Add("00-23-EE", "Motorola");
            routerMACAddressDictionary.Add("00-24-37", "Motorola");
            routerMACAddressDictionary.Add("00-24-92", "Motorola");
            routerMACAddressDictionary.Add("00-24-93", "Motorola");
            routerMACAddressDictionary.Add("00-24-95", "Motorola");
            routerMACAddressDictionary.Add("00-24-A0", "Motorola");
            routerMACAddressDictionary.Add("00-24-A1", "Motorola");
            routerMACAddressDictionary.Add("00-24-C1", "Motorola");
            routerMACAddressDictionary.Add("00-25-F1", "Motorola");
            routerMACAddressDictionary.Add("00-25-F2", "Motorola");
            routerMACAddressDictionary.Add("00-26-36", "Motorola");
            routerMACAddressDictionary.Add("00-26-41", "Motorola");
            routerMACAddressDictionary.Add("00-26-42", "Motorola");
            routerMACAddressDictionary.Add("00-26-BA", "Motorola");
            routerMACAddressDictionary.Add("00-50-E3", "Motorola");
            routerMACAddressDictionary.Add("00-04-56", "Motorola");
            routerMACAddressDictionary.Add("00-04-BD", "Motorola");
            routerMACAddressDictionary.Add("00-08-0E", "Motorola");
            routerMACAddressDictionary.Add("00-0A-28", "Motorola");
            routerMACAddressDictionary.Add("00-0B-06", "Motorola");
            routerMACAddressDictionary.Add("00-0C-E5", "Motorola");
            routerMACAddressDictionary.Add("00-0E-5C", "Motorola");
            routerMACAddressDictionary.Add("00-0E-C7", "Motorola");
            routerMACAddressDictionary.Add("00-0F-9F", "Motorola");
            routerMACAddressDictionary.Add("00-11-1A", "Motorola");
            routerMACAddressDictionary.Add("00-11-80", "Motorola");
            routerMACAddressDictionary.Add("00-11-AE", "Motorola");
            routerMACAddressDictionary.Add("00-12-25", "Motorola");
            routerMACAddressDictionary.Add("00-12-8A", "Motorola");
            routerMACAddressDictionary.Add("00-12-C9", "Motorola");
            routerMACAddressDictionary.Add("00-13-71", "Motorola");
            routerMACAddressDictionary.Add("00-14-04", "Motorola");
            routerMACAddressDictionary.Add("00-14-9A", "Motorola");
            routerMACAddressDictionary.Add("00-14-E8", "Motorola");
            routerMACAddressDictionary.Add("00-15-2F", "Motorola");
            routerMACAddressDictionary.Add("00-15-70", "Motorola");
            routerMACAddressDictionary.Add("00-15-9A", "Motorola");
            routerMACAddressDictionary.Add("00-15-A8", "Motorola");
            routerMACAddressDictionary.Add("00-16-26", "Motorola");
            routerMACAddressDictionary.Add("00-16-75", "Motorola");
            routerMACAddressDictionary.Add("00-16-B5", "Motorola");
            routerMACAddressDictionary.Add("00-17-00", "Motorola");

            routerMACAddressDictionary.Add("00-0E-3B", "Hawking");

            routerMACAddressDictionary.Add("00-16-01", "Buffalo");
            routerMACAddressDictionary.Add("00-1D-73", "Buffalo");
            routerMACAddressDictionary.Add("00-24-A5", "Buffalo");
            routerMACAddressDictionary.Add("00-0D-0B", "Buffalo");


            // Values in this group are stored in lower case, unlike the other groups, and
            // GetRouterManufacturer returns them unchanged.
            routerMACAddressDictionary.Add("00-16-F0", "dell");
            routerMACAddressDictionary.Add("00-18-8B", "dell");
            routerMACAddressDictionary.Add("00-19-B9", "dell");
            routerMACAddressDictionary.Add("00-1A-A0", "dell");
            routerMACAddressDictionary.Add("00-1C-23", "dell");
            routerMACAddressDictionary.Add("00-1D-09", "dell");
            routerMACAddressDictionary.Add("00-1E-4F", "dell");
            routerMACAddressDictionary.Add("00-1E-C9", "dell");
            routerMACAddressDictionary.Add("00-21-70", "dell");
            routerMACAddressDictionary.Add("00-21-9B", "dell");
            routerMACAddressDictionary.Add("00-23-AE", "dell");
            routerMACAddressDictionary.Add("00-22-19", "dell");
            routerMACAddressDictionary.Add("00-24-E8", "dell");
            routerMACAddressDictionary.Add("00-25-64", "dell");
            routerMACAddressDictionary.Add("00-26-B9", "dell");
            routerMACAddressDictionary.Add("00-B0-D0", "dell");
            routerMACAddressDictionary.Add("00-C0-4F", "dell");
            routerMACAddressDictionary.Add("00-06-5B", "dell");
            routerMACAddressDictionary.Add("00-08-74", "dell");
            routerMACAddressDictionary.Add("00-11-43", "dell");
            routerMACAddressDictionary.Add("00-12-3F", "dell");
            routerMACAddressDictionary.Add("00-13-72", "dell");
            routerMACAddressDictionary.Add("00-14-22", "dell");
            routerMACAddressDictionary.Add("00-15-C5", "dell");

            routerMACAddressDictionary.Add("00-0D-72", "2Wire");
            routerMACAddressDictionary.Add("00-12-88", "2Wire");
            routerMACAddressDictionary.Add("00-14-95", "2Wire");
            routerMACAddressDictionary.Add("00-18-3F", "2Wire");
            routerMACAddressDictionary.Add("00-19-E4", "2Wire");
            routerMACAddressDictionary.Add("00-1A-C4", "2Wire");
            routerMACAddressDictionary.Add("00-1B-5B", "2Wire");
            routerMACAddressDictionary.Add("00-1E-C7", "2Wire");
            routerMACAddressDictionary.Add("00-1D-5A", "2Wire");
            routerMACAddressDictionary.Add("00-1F-B3", "2Wire");
            routerMACAddressDictionary.Add("00-21-7C", "2Wire");
            routerMACAddressDictionary.Add("00-22-A4", "2Wire");
            routerMACAddressDictionary.Add("00-23-51", "2Wire");
            routerMACAddressDictionary.Add("00-24-56", "2Wire");
            routerMACAddressDictionary.Add("00-25-3C", "2Wire");
            routerMACAddressDictionary.Add("00-26-50", "2Wire");
            routerMACAddressDictionary.Add("00-D0-9E", "2Wire");

            routerMACAddressDictionary.Add("00-0E-8C", "Siemens");
            routerMACAddressDictionary.Add("00-11-06", "Siemens");
            routerMACAddressDictionary.Add("00-11-33", "Siemens");
            routerMACAddressDictionary.Add("00-13-A3", "Siemens");
            routerMACAddressDictionary.Add("00-18-65", "Siemens");
            routerMACAddressDictionary.Add("00-18-D1", "Siemens");
            routerMACAddressDictionary.Add("00-19-28", "Siemens");
            routerMACAddressDictionary.Add("00-1A-E8", "Siemens");
            routerMACAddressDictionary.Add("00-1B-1B", "Siemens");
            routerMACAddressDictionary.Add("00-1C-06", "Siemens");
            routerMACAddressDictionary.Add("00-1F-F8", "Siemens");
            routerMACAddressDictionary.Add("00-50-07", "Siemens");
            routerMACAddressDictionary.Add("00-90-40", "Siemens");
            routerMACAddressDictionary.Add("00-A0-04", "Siemens");
            // Keys need not start with "00". Any three dash-separated upper-case groups are
            // matched the same way.
            routerMACAddressDictionary.Add("08-00-06", "Siemens");
            routerMACAddressDictionary.Add("00-01-E3", "Siemens");
            routerMACAddressDictionary.Add("00-0B-A3", "Siemens");
            // Last entry. The table is complete when the constructor returns and is only read
            // after that.
            routerMACAddressDictionary.Add("00-0D-41", "Siemens");
        }  
    }
    
}
