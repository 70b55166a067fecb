using Microsoft.Win32;

namespace SonyCommonLib
{
    /// <summary>
    /// Values under the current user's registry keys.
    /// </summary>
    public static class RegistryUtils
    {
        /// <summary>
        /// The wizard's per-user key.
        /// </summary>
        public const string AppKeyFolder = @"Software\Sony Corporation\VWLASU";

        public static void SetNumberValue(string keyFolder, string name, int value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyFolder))
            {
                key.SetValue(name, value, RegistryValueKind.DWord);
            }
        }
    }
}
