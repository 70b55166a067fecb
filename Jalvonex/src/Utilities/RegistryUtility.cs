/*
 * Reads, writes and deletes registry values under one key path, held in subKey and resolved
 * against baseRegistryKey, which defaults to the current-user hive. Every instance method reopens
 * the key per call and disposes it afterwards, so no handle stays open between calls. Failures
 * become null, empty, zero or false results; Read, Write and DeleteKey also log the key name,
 * stack trace and message. The static InitializeRegistry seeds the current-user tree from the
 * local-machine one.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Jalvonex.Utilities
{
	public class RegistryUtility
	{
		private bool isError;
		private string subKey = @"SOFTWARE\Sony Corporation\SmartWi Connection Utility";
		private RegistryKey baseRegistryKey =Registry.CurrentUser;


		public RegistryUtility() { }

		/// <summary>
		/// An empty SubKey keeps the default path; appended text is joined with no separator, so it
		/// must begin with a backslash to name a child key.
		/// </summary>
		public RegistryUtility(string SubKey, bool bAppend)
		{
			if (SubKey != "")
			{
				if (bAppend)
				{
					subKey += SubKey;
				}
				else
				{
					subKey = SubKey;
				}
			}

		}

		public void AddSubKey(string addSubKey)
		{
			subKey += addSubKey;
		}

		public RegistryKey BaseRegistryKey
		{
			get{return baseRegistryKey;}
			set{ baseRegistryKey = value;}
		}
		public bool IsError
		{
			get { return isError; }
			set { isError = value; }
		}

		private void DisplayErrorMessage(Exception e, string Title)
		{
			if (isError)
			{

				MessageBox.Show(e.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		public string Read(string KeyName)
		{
			object ret;
			RegistryKey rk = baseRegistryKey;
			using RegistryKey sk1 = rk.OpenSubKey(subKey);

			// A missing key, a missing value and a read error all give null, so callers cannot
			// tell them apart.
			if (sk1 == null)
			{
				return null;
			}
			try
			{
				ret = sk1.GetValue(KeyName);
				if ( ret == null )
				{
					return null;
				}
				else
				{
				return ret.ToString();
				}
			}
			catch (Exception e)
			{
				BravafenMiscUtils.OutputCrashLog("", "Fail to read value to registry : KeyName "+KeyName);
				BravafenMiscUtils.OutputCrashLog("", e.StackTrace);
				BravafenMiscUtils.OutputCrashLog("", e.Message);

				return null;
			}

		}

		public bool Write(string KeyName, object Value)
		{
			try
			{
				RegistryKey rk = baseRegistryKey;
				using RegistryKey sk1 = rk.CreateSubKey(subKey);

				// CreateSubKey creates the whole path when absent, so a first write works on a
				// profile that has no key yet.
				sk1.SetValue(KeyName, Value);
				return true;
			}
			catch (NullReferenceException e)
			{
				BravafenMiscUtils.OutputCrashLog("", "Fail to write value to registry : KeyName " + KeyName + "; value "+ Value);
				BravafenMiscUtils.OutputCrashLog("", e.StackTrace);
				BravafenMiscUtils.OutputCrashLog("", e.Message);

				return false;
			}
		}

		/// <summary>
		/// Removes the value named KeyName, not a key; deleting a value that does not exist throws,
		/// which is logged and returns false.
		/// </summary>
		public bool DeleteKey(string KeyName)
		{
			try
			{
				RegistryKey rk = baseRegistryKey;
				using RegistryKey sk1 = rk.CreateSubKey(subKey);
				if (sk1 == null)
				{
					return true;
				}
				else
					sk1.DeleteValue(KeyName);

				return true;
			}
			catch (Exception e)
			{
				BravafenMiscUtils.OutputCrashLog("", "Fail to delete registry key " + KeyName);
				BravafenMiscUtils.OutputCrashLog("", e.StackTrace);
				BravafenMiscUtils.OutputCrashLog("", e.Message);

				return false;
			}
		}

		public int GetKeyCount()
		{
			try
			{
				RegistryKey rk = baseRegistryKey;
				using RegistryKey sk1 = rk.OpenSubKey(subKey);

				// A missing key leaves sk1 null, and the resulting exception is caught, so callers
				// get 0.
				return sk1.SubKeyCount;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Removes the key with all its children, and returns true also when it was already absent.
		/// </summary>
		public bool DeleteSubKeyTree()
		{
			try
			{
				RegistryKey rk = baseRegistryKey;
				using RegistryKey sk1 = rk.OpenSubKey(subKey);
				if (sk1 != null)
				{
					rk.DeleteSubKeyTree(subKey);
				}
				return true;
			}
			catch
			{
				return false;
			}

		}

		public bool KeyExist()
		{
			RegistryKey rk = baseRegistryKey;
			using RegistryKey sk1 = rk.OpenSubKey(subKey);

			if (sk1 == null)
			{
				return false;
			}
			else
			{
				return true;
			}


		}

		public static void InitializeRegistry()
		{
			RegistryKey rkLMSource = Registry.LocalMachine;
			RegistryKey rkLmSourceSub = rkLMSource.OpenSubKey(@"Software\Sony Corporation");

			RegistryKey rkCUDes = Registry.CurrentUser;
			RegistryKey rkCuDesSub = rkCUDes.OpenSubKey(@"Software\Sony Corporation", true);

            RenameRegistryKey.RegistryUtilities regUtil = new RenameRegistryKey.RegistryUtilities();

			// Both parents are the same relative path in the two hives; the destination is opened
			// writable so the copy can create keys beneath it.
			regUtil.CopyKey2(rkLmSourceSub, "SmartWi Connection Utility", rkCuDesSub, "SmartWi Connection Utility");

			rkLmSourceSub.Close();
			rkLMSource.Close();
			rkCuDesSub.Close();
			rkCUDes.Close();
		}

		/// <summary>
		/// Searches only the immediate child keys, in GetSubKeyNames order, returning the first
		/// value whose name matches exactly; values stored directly on subKey are not examined, and
		/// a miss or any error gives an empty string.
		/// </summary>
		public string GetSubKeyValue(string ValueName)
		{
			RegistryKey rk = baseRegistryKey;
			using RegistryKey sk1 = rk.OpenSubKey(subKey);

			try
			{
				if (sk1 == null)
				{
					return "";
				}
				else
				{
					string nm;
					RegistryKey sk;
					string[] names = sk1.GetSubKeyNames();
					for (int i = 0; i < names.Length; i++)
					{
						nm = names[i];

						using (sk = sk1.OpenSubKey(nm))
						{
                            
							foreach (string ValueNm in sk.GetValueNames())
							{
								if (ValueNm.Equals(ValueName))
								{
									return sk.GetValue(ValueNm).ToString();
									
								}
							}


						}

					}
				}
			}
			catch
			{
			}
			return "";
		}

	}
}
