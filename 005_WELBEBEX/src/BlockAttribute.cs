/*
 * Holds one configurable block attribute and saves its settings as named values through a
 * C123Defaults instance. Each value name is the constructor's registry string plus a fixed suffix.
 * The integer type selects the kind of attribute: 0 is numbering, which also stores a start value;
 * 1 is static; 2 or more is numeric.
 */
using System;

using System.Windows.Forms;

using Interop.C123YardXRXLib;

namespace WELBEBEX
{
	public class BlockAttribute
	{
		public BlockAttribute(string strRegString, string strText, int iType)
		{
			// No Key is set on this C123Defaults here, so the reads and writes below use whatever
			// Key it holds when they run.
			_Defaults = new C123Defaults();
			_strRegString = strRegString;
			_strText = strText;
			_iType = iType;
			// Value starts empty, and only a numbering attribute loads it from the registry.
			_strValue = "";
		}

		// functions
		
		public virtual void ReadFromRegistry()
		{
			// With registry string "Km" this reads "Km_Attr". An empty or missing value becomes
			// null, and WriteToRegistry turns null back into an empty string.
			_strAttr = _Defaults.String(_strRegString + "_Attr");
			if(_strAttr == "")
				_strAttr = null;
			_strPrefix = _Defaults.String(_strRegString + "_Prefix");
			_strSuffix = _Defaults.String(_strRegString + "_Suffix");
			// Precision falls back to 2 when the key or the value is missing.
			_iPrecision = _Defaults.Int(_strRegString + "_Precision", 2);
			if(Numbering)
			{
				_strValue = _Defaults.String(_strRegString + "_StartValue");
			}
		}

		public virtual void WriteToRegistry()
		{
			_Defaults.SetString(_strRegString + "_Attr", (_strAttr != null)?_strAttr:"");
			_Defaults.SetString(_strRegString + "_Prefix", _strPrefix);
			_Defaults.SetString(_strRegString + "_Suffix", _strSuffix);
			_Defaults.SetInteger(_strRegString + "_Precision", _iPrecision);
			if(Numbering)
			{
				_Defaults.SetString(_strRegString + "_StartValue", _strValue);
			}
		}

		public override string ToString()
		{
			return _strText;
		}

		//access
		
		public string RegString {get{return _strRegString;}}
		public string Text {get{return _strText;}}
		public string Attr {get{return _strAttr;} set{_strAttr = value;}}
		public string Value {get{return _strValue;} set{_strValue = value;}}
		public string Prefix {get{return _strPrefix;} set{_strPrefix = value;}}
		public string Suffix {get{return _strSuffix;} set{_strSuffix = value;}}
		public int Precision {get{return _iPrecision;} set{_iPrecision = value;}}
		/// <summary>
		/// This is virtual so subclasses can redefine it; here every type of 2 or more counts as
		/// numeric.
		/// </summary>
		public virtual bool Numeric {get{return _iType >= 2;}}
		public bool Static {get{return _iType == 1;}}
		public bool Numbering {get{return _iType == 0;}}

		public int Type {get{return _iType;}}

		//variables
		protected int			_iType;
		string _strRegString;
		string _strText;	
		string _strAttr;	
		string _strValue;	
		string _strPrefix;	
		string _strSuffix;
		int _iPrecision;	

		protected C123Defaults _Defaults;
	}
}
