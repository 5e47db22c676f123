/*
 * Copies default values described in an XML file into the current user's registry under
 * Software\talnorio. The constructor opens or creates that key and takes a stored LocationDir
 * value as the file's directory prefix. SetTargetPath can replace that prefix before LoadFile,
 * which falls back to the full path stored in the Reggae.xml value. Init and Force then walk the
 * sections recursively, create one subkey per section and pass each input and noinput element to
 * StoreDefault. m_kCurrKey carries the subkey being filled from one of these calls to the next.
 */
using System;
using Microsoft.Win32;
using System.Xml;


namespace C123Defs
{
	/// <summary>
	/// Writes defaults from Reggae.xml into HKCU\Software\talnorio, either only the missing values
	/// (Init) or all of them (Force).
	/// </summary>
	public class C123Execute
	{
		public static string C123_HKCU_SOFTWARE = "Software";
		public static string C123_HKCU_SOFTWARE_TALNORIO = "talnorio";
		public static string C123_HKCU_SOFTWARE_REGGAE_XML = "Reggae.xml";
		private static string C123_REGGAE_FILENAME = "Reggae.xml";
		private static string C123_REGGAE_ROOT_NODE = "reggae";
		public static string C123_REGGAE_SECTION = "section";
		public static string C123_REGGAE_SECTION_ATTR_KEY = "key";
		public static string C123_REGGAE_INPUT = "input";
		public static string C123_REGGAE_NO_INPUT = "noinput";
		public static string C123_REGGAE_INPUT_ATTR_NAME = "name";
		public static string C123_REGGAE_INPUT_ATTR_TYPE = "type";
		public static string C123_REGGAE_INPUT_ATTR_DEFAULT = "default";

		public XmlDocument m_pXML;
		private COutputBase m_pOutput;

		private Microsoft.Win32.RegistryKey m_k123cad;
		/// <summary>
		/// Set for each section by IterateThroughReggae and read by StoreDefault; after a nested
		/// section returns it still points at that nested key.
		/// </summary>
		private Microsoft.Win32.RegistryKey m_kCurrKey;

		private string m_sTargetPath;
		private string m_sLastKey;
				
		public C123Execute(COutputBase pOutput)
		{
			m_pOutput = pOutput;

			m_pXML = new XmlDocument();

			// Software is opened read-only and talnorio writable. If talnorio is missing, it is
			// created through a writable Software key.
			this.m_k123cad = Registry.CurrentUser.OpenSubKey(C123_HKCU_SOFTWARE).OpenSubKey(C123_HKCU_SOFTWARE_TALNORIO, true);

			if (this.m_k123cad == null)
				this.m_k123cad = Registry.CurrentUser.OpenSubKey(C123_HKCU_SOFTWARE, true).CreateSubKey(C123_HKCU_SOFTWARE_TALNORIO);

			this.m_sTargetPath = "";
			this.m_sLastKey = "";
			// A separate read-only handle, used only to pick up LocationDir as the default
			// directory prefix.
			RegistryKey hkToRead = Registry.CurrentUser.OpenSubKey(C123_HKCU_SOFTWARE).OpenSubKey(C123_HKCU_SOFTWARE_TALNORIO, false);
			if( hkToRead.GetValue("LocationDir") != null )
			{
				string sLoc = ( string ) hkToRead.GetValue("LocationDir");
				this.SetTargetPath( sLoc );
			}			
		}

		public bool LoadFile()
		{
			try
			{
				// The prefix is joined to the file name with no separator, so a directory prefix
				// must end with one.
				this.m_pXML.Load(m_sTargetPath + C123_REGGAE_FILENAME);
			}
			catch
			{
				try
				{
					// Second attempt, using the full path stored under talnorio; any failure here
					// leads to the error branch and false.
					string sPath = (string)this.m_k123cad.GetValue(C123_HKCU_SOFTWARE_REGGAE_XML);
					m_pXML.Load(sPath);
				}
				catch
				{
					if (this.m_pOutput != null)
					{
						this.m_pOutput.Write("Fehler beim Laden von " + C123_REGGAE_FILENAME);
						this.m_pOutput.Write("Die Datei muss sich im aktuellen Verzeichnis befinden!");
					}
					return false;
				}
			}

			return true;
		}

		public void SetTargetPath(string sTargetPath)
		{
			this.m_sTargetPath = sTargetPath;
		}
		
		public XmlNode GetRootNode()
		{
			// Returns the first top-level reggae element, or null when the document has none.
			return this.m_pXML.SelectNodes(C123_REGGAE_ROOT_NODE).Item(0);
		}

		public bool Init()
		{
			if (this.m_pOutput != null)
				this.m_pOutput.Write("Parameter werden initialisiert!");
			// Only sections directly under the root are started here; deeper sections are reached
			// through recursion.
			foreach (XmlNode xmlNode in this.GetRootNode().SelectNodes(C123_REGGAE_SECTION))
			{
				this.IterateThroughReggae(xmlNode, false);
			}

			if (this.m_pOutput != null)
			{
				this.m_pOutput.Write("Initialisierung erfolgreich abgeschlossen!");
				this.m_pOutput.Write("Bitte mit X den Dialog beenden.");
			}

			return true;
		}

		public bool Force()
		{
			if (this.m_pOutput != null)
				this.m_pOutput.Write("Parameter werden überschrieben!");

			foreach (XmlNode xmlNode in this.GetRootNode().SelectNodes(C123_REGGAE_SECTION))
			{
				this.IterateThroughReggae(xmlNode, true);
			}

			if (this.m_pOutput != null)
			{
				this.m_pOutput.Write("Überschreiben der Parameter erfolgreich abgeschlossen!");
			}

			return true;			
		}

		private bool IterateThroughReggae(XmlNode xmlNode, bool bForce)
		{
			if (this.m_pXML == null)
				return false;

			XmlNode xmlKey;

			xmlKey = xmlNode.Attributes.GetNamedItem(C123_REGGAE_SECTION_ATTR_KEY);

			// A section without a key attribute is skipped along with its inputs and nested
			// sections.
			if (xmlKey == null)
				return false;

			if (this.m_pOutput != null)
			{
				if (this.m_kCurrKey != null)
				{
					if (	this.m_kCurrKey.Name != xmlKey.Value
						&& 	this.m_sLastKey != xmlKey.Value )
					{
						this.m_pOutput.Write("HKEY_CURRENT_USER\\Software\\talnorio\\" + xmlKey.Value);
						this.m_sLastKey = xmlKey.Value;
					}
				}
			}

			// Section keys resolve against talnorio, not against the parent section. CreateSubKey
			// also opens a key that already exists.
			this.m_kCurrKey = this.m_k123cad.CreateSubKey(xmlKey.Value);

			foreach (XmlNode node in xmlNode.SelectNodes(C123_REGGAE_INPUT))
			{
				this.StoreDefault(node, bForce);
			}

			// noinput elements are stored exactly like input elements.
			foreach (XmlNode node in xmlNode.SelectNodes(C123_REGGAE_NO_INPUT))
			{
				this.StoreDefault(node, bForce);
			}

			// Nested sections come last because each one replaces m_kCurrKey, so the parent's
			// values must already be written.
			foreach (XmlNode node in xmlNode.SelectNodes(C123_REGGAE_SECTION))
			{
				this.IterateThroughReggae(node, bForce);
			}

			return true;
		}

		private bool StoreDefault(XmlNode xmlNode, bool bForce)
		{
			XmlNode xmlAttrib;

			xmlAttrib = xmlNode.Attributes.GetNamedItem(C123_REGGAE_INPUT_ATTR_NAME);
			// A missing attribute becomes the literal ERROR. For example, a missing name still
			// writes a value called ERROR.
			string strKey = xmlAttrib != null ? xmlAttrib.Value : "ERROR";

			xmlAttrib = xmlNode.Attributes.GetNamedItem(C123_REGGAE_INPUT_ATTR_DEFAULT);
			string strDef = xmlAttrib != null ? xmlAttrib.Value : "ERROR";
			
			xmlAttrib = xmlNode.Attributes.GetNamedItem(C123_REGGAE_INPUT_ATTR_TYPE);
			string strType = xmlAttrib != null ? xmlAttrib.Value : "ERROR";

			// Init keeps an existing value and Force overwrites it.
			if (this.m_kCurrKey.GetValue(strKey) != null && !bForce)
			{
				return true;
			}
						
			Object regValue = null;
			
			try
			{
				// bool and int are stored as integers, so default "1" becomes 1. A double is
				// stored as text with seven decimals, so "2.5" becomes "2.5000000". Any other type
				// keeps the raw string.
				if (strType == "bool" || strType == "int")
					regValue = Convert.ToInt32(strDef);
				else if (strType == "double")
					regValue = Convert.ToDouble(strDef).ToString("#0.0000000");
				else
					regValue = strDef;
			}
			catch
			{
				// A failed conversion leaves regValue null, so nothing is written and false is
				// returned.
				System.Windows.Forms.MessageBox.Show("Fehler beim Schreiben von " + strKey);
			}

			if (regValue != null)
			{				
				this.m_kCurrKey.SetValue(strKey, regValue);
				if (this.m_pOutput != null)
					this.m_pOutput.Write(strKey + " wurde geschrieben! (" + strDef + ")");

				return true;
			}
			
			return false;
		}
	}
}
