using System;
using System.IO;
using System.Xml;

namespace _TALNORIO_Setup
{
    /// <summary>
    /// Hängt die TALNORIO-Teil-CUI (talnorio.cui im Support-Ordner) an die Haupt-CUI eines
    /// AutoCAD-Profils an.
    /// </summary>
    public class CAcadCuiUpdater
    {
        private String m_sSupportPath;

        public CAcadCuiUpdater(String sSupportPath)
        {
            m_sSupportPath = sSupportPath;
        }

        /// <summary>
        /// Adds the partial CUI entry to the main CUI file unless it is already there. False when
        /// the main CUI is missing or cannot be read or written.
        /// </summary>
        public Boolean Run(String sMainCui)
        {
            if (!File.Exists(sMainCui)) { return false; }
            String sPartial = m_sSupportPath + "\\talnorio.cui";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sMainCui);
                XmlElement partials = (XmlElement)doc.DocumentElement.SelectSingleNode("//PartialCuiFiles");
                if (partials == null)
                {
                    partials = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("PartialCuiFiles"));
                }
                foreach (XmlNode n in partials.SelectNodes("PartialCuiFile"))
                {
                    if (String.Equals(n.InnerText, sPartial, StringComparison.OrdinalIgnoreCase)) { return true; }
                }
                partials.AppendChild(doc.CreateElement("PartialCuiFile")).InnerText = sPartial;
                doc.Save(sMainCui);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
