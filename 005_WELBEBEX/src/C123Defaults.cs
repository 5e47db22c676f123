/*
 * Reads and writes typed values under one key path of HKEY_CURRENT_USER, which is set through Key
 * before any other call. Each method opens the key, works on a single value and closes it again,
 * so no open handle is kept between calls. Readers return a default (false, 0, an empty string or
 * a supplied int) when the key or value is missing, and writers create the key on demand. Booleans
 * are stored as 1/0, doubles as text, points and sizes as "X,Y" text, and the file access list as
 * names joined by "|".
 */
using System.Diagnostics;

using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using Microsoft.Win32;

namespace WELBEBEX
{
/// <summary>
/// This object could be used for local registry settings or 
/// with non fix keys... (each instance has a different key to explore)
/// </summary>
[ComVisible(false)]
public class C123Defaults
{
	/// <summary>
	/// Upper bound on the number of names AddToFileAccessList keeps, counting the new name.
	/// </summary>
	const int FILE_ACCESS_LIST_MAX = 12;

	//access----------------
	public string Key
	{
		get{return m_sKey;}
		set{m_sKey = value;}
	}

	public bool HasKey
	{
		get
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);
			if(key == null) return false;
			return true;
		}
	}

	//functions-------------------
	public bool HasEntry(string sEntry)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);
				
		if(key == null) return false;

		bool bExists = (key.GetValue(sEntry) != null);
		key.Close();

		return bExists;
	}

	public bool Boolean(string sEntry)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);
				
		if(key == null) return false;
		
		object oEntry = key.GetValue(sEntry);
		// Any nonzero stored number reads as true, which matches the 1/0 that SetBoolean writes.
		bool bResult = (oEntry != null && Convert.ToInt16(oEntry) != 0);

		key.Close();

		return bResult;
	}
	
	public int Int(string sEntry, int iDefault)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);
				
		if(key == null) return iDefault;
		
		object oEntry = key.GetValue(sEntry);
		int iResult = (oEntry == null)?iDefault:Convert.ToInt32(oEntry);

		key.Close();

		return iResult;
	}

	public int Int(string sEntry)
	{
		return Int(sEntry, 0);
	}

	public double Double(string sEntry)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);

		if(key == null) return 0;
		
		object oEntry = key.GetValue(sEntry);
		double dResult = 0;
		if(oEntry != null)
		{
			try
			{
				// The value is the text written by SetDouble, parsed with the current culture.
				// Text that will not parse leaves the result at 0.
				dResult = Convert.ToDouble(oEntry);
			}
			catch
			{
			}
		}
		
		key.Close();

		return dResult;
	}
	
	public string String(string sEntry)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);
		if(key == null) return "";

		object oEntry = key.GetValue(sEntry);
		string sResult = (oEntry == null)?"":(string)oEntry;

		key.Close();
		return sResult;
	}

	public bool Point(string sEntry, out Point ptResult)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, false);
		ptResult = new Point();

		if(key == null) return false;

		object oEntry = key.GetValue(sEntry);
		key.Close();

		if(oEntry == null)return false;
		
		// Expects the "X,Y" text written by SetPoint: "10,20" gives X=10 and Y=20. Any other count
		// of comma-separated parts returns false, and a non-numeric part makes Convert.ToInt32
		// throw out of this method.
		string[] values = ((string)oEntry).Split(new char[]{','});
		
		if(values.Length != 2) return false;

		ptResult.X = Convert.ToInt32(values[0]);
		ptResult.Y = Convert.ToInt32(values[1]);

		return true;
	}
	
	public bool Size(string sEntry, out Size szResult)
	{
		szResult = new Size();
		Point pt;

		if(Point(sEntry, out pt) == false)
			return false;

		szResult = new Size(pt);

		return true;
	}

	public string[] FileAccessList(string sEntry)
	{
		string s = String(sEntry);
		// An empty or missing entry yields a one-element array holding an empty string, which
		// AddToFileAccessList skips.
		string[] files = s.Split(new char[]{'|'});
		
		return files;
	}


	public void SetBoolean(string sEntry, bool bValue)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, true);

		// A missing key is created. If creating it also fails, the value is dropped after a debug
		// assertion, and the other setters follow the same pattern.
		if(key == null)
		{
			key = Registry.CurrentUser.CreateSubKey(m_sKey);
			if(key == null)
			{
				Debug.Assert(false);
				return;
			}
		}
		key.SetValue(sEntry, (bValue == true)?(1):(0));

		key.Close();
	}

	public void SetInteger(string sEntry, int iValue)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, true);

		if(key == null)
		{
			key = Registry.CurrentUser.CreateSubKey(m_sKey);
			if(key == null)
			{
				Debug.Assert(false);
				return;
			}
		}

		key.SetValue(sEntry, iValue);

		key.Close();
	}

	public void SetDouble(string sEntry, double dValue)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, true);
		if(key == null)
		{
			key = Registry.CurrentUser.CreateSubKey(m_sKey);
			if(key == null)
			{
				Debug.Assert(false);
				return;
			}
		}

		// Written in the current culture's number format, which Double reads back with the same
		// culture.
		key.SetValue(sEntry, dValue.ToString());

		key.Close();
	}
	
	public void SetString(string sEntry, string strValue)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, true);

		if(key == null)
		{
			key = Registry.CurrentUser.CreateSubKey(m_sKey);
			if(key == null)
			{
				Debug.Assert(false);
				return;
			}
		}

		key.SetValue(sEntry, strValue);

		key.Close();
	}

	public void SetPoint(string sEntry, Point ptValue)
	{
		RegistryKey key = Registry.CurrentUser.OpenSubKey(m_sKey, true);

		if(key == null)
		{
			key = Registry.CurrentUser.CreateSubKey(m_sKey);
			if(key == null)
			{
				Debug.Assert(false);
				return;
			}
		}

		System.Text.StringBuilder sbValue = new System.Text.StringBuilder();
		sbValue.AppendFormat("{0},{1}", ptValue.X, ptValue.Y);

		// A StringBuilder is not a registry value type, so SetValue stores its ToString text as a
		// string value.
		key.SetValue(sEntry, sbValue);

		key.Close();
	}
	
	public void SetSize(string sEntry, Size szValue)
	{
		SetPoint(sEntry, new Point(szValue));
	}

	public void AddToFileAccessList(string sEntry, string strNewFilename)
	{
		string[] files = FileAccessList(sEntry);

		ArrayList filelist = new ArrayList(FILE_ACCESS_LIST_MAX);
		// The new name goes first, so the list runs from the most recent name to the oldest.
		filelist.Add(strNewFilename);
		int iLength = 0;
		foreach(string file in files)
		{
			if(file != "")
			{
				// The comparison ignores case, so an older entry that differs only in case is
				// dropped. For example, stored "a.dwg|B.dwg" plus "b.dwg" becomes "b.dwg|a.dwg".
				if(file.ToUpper() != strNewFilename.ToUpper())
				{
					// Once 12 names are held, any further older names are discarded.
					if(filelist.Count < FILE_ACCESS_LIST_MAX)
					{
						//ok add item to list..., otherwise skip
						filelist.Add(file);
						iLength += file.Length;
					}
				}
			}
		}
		
		// iLength is used only to size the StringBuilder up front.
		iLength += filelist.Count; //one "|" more each filename to store.....
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder(iLength);
		foreach(string filename in filelist)
		{
			sb.Append(filename + "|");
		}
		//delete last "|" at the end.
		sb.Remove(sb.Length-1, 1);
	
		SetString(sEntry, sb.ToString());
	}

	//variables-------------------
	string				m_sKey;
}
}
