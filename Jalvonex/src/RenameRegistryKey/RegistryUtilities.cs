using Microsoft.Win32;

namespace RenameRegistryKey
{
	/// <summary>
	/// Copies registry keys between parents, values and subkeys included.
	/// </summary>
	public class RegistryUtilities
	{
		/// <summary>
		/// Copies the subkey sourceName of sourceParent, with all its values and subkeys, to
		/// destName under destParent, which must be open for writing.
		/// </summary>
		public void CopyKey2(RegistryKey sourceParent, string sourceName, RegistryKey destParent, string destName)
		{
			using (RegistryKey source = sourceParent.OpenSubKey(sourceName))
			using (RegistryKey dest = destParent.CreateSubKey(destName))
			{
				foreach (string valueName in source.GetValueNames())
				{
					dest.SetValue(valueName, source.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames), source.GetValueKind(valueName));
				}
				foreach (string subKeyName in source.GetSubKeyNames())
				{
					CopyKey2(source, subKeyName, dest, subKeyName);
				}
			}
		}
	}
}
