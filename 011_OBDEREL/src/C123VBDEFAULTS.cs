/*
 * Reads and writes named values under the one HKEY_CURRENT_USER subkey held in Key. Each method
 * opens the key, does a single read or write and closes it again, so no handle stays open between
 * calls.
 */
using Microsoft.Win32;
using Microsoft.VisualBasic.CompilerServices;
using static Microsoft.VisualBasic.CompilerServices.Operators;
using System.Diagnostics;

namespace OBDEREL
{
	public class C123VBDefaults
	{
		private string _strKey; //registry key
	
		public string Key
		{
			get
			{
				return _strKey;
			}
			set
			{
				_strKey = value;
			}
		}
		
		public int Int(ref string strEntry)
		{
			int functionReturnValue = 0;
			RegistryKey RegKey;

			// Opened read-only; a missing key yields 0, and a missing value reads as null, which
			// Conversions.ToInteger turns into 0.
			RegKey = Registry.CurrentUser.OpenSubKey(_strKey, false);

			if (RegKey != null)
			{
				functionReturnValue = Conversions.ToInteger(RegKey.GetValue(strEntry));
				RegKey.Close();
			}
			else
			{
				functionReturnValue = 0;
			}
			return functionReturnValue;
		}
		
		public string RegString(ref string strEntry)
		{
			string functionReturnValue = null;
			RegistryKey RegKey;

			RegKey = Registry.CurrentUser.OpenSubKey(_strKey, false);
			if (RegKey != null)
			{
				functionReturnValue = Conversions.ToString(RegKey.GetValue(strEntry));
				RegKey.Close();
			}
			else
			{
				// An absent key yields an empty string rather than null.
				functionReturnValue = "";
			}

			return functionReturnValue;
		}

		public void SetRegInteger(ref string strEntry, int iValue)
		{
			RegistryKey RegKey;

			RegKey = Registry.CurrentUser.OpenSubKey(_strKey, true);
			if (RegKey == null)
			{
				// The subkey is created on first write; if that also fails, the value is dropped
				// after a debug assertion.
				RegKey = Registry.CurrentUser.CreateSubKey(_strKey);

				if (RegKey == null)
				{
					Debug.Assert(false);
					return;
				}
			}

			// Stored as text rather than as a DWORD; Int parses it back through
			// Conversions.ToInteger.
			RegKey.SetValue(strEntry, iValue.ToString());
			RegKey.Close();
		}

		public void SetRegString(ref string strEntry, string strValue)
		{
			RegistryKey RegKey;

			RegKey = Registry.CurrentUser.OpenSubKey(_strKey, true);
			if (RegKey == null)
			{
				RegKey = Registry.CurrentUser.CreateSubKey(_strKey);

				if (RegKey == null)
				{
					Debug.Assert(false);
					return;
				}
			}

			RegKey.SetValue(strEntry, strValue);
			RegKey.Close();
		}
	}
}
