/*
 * Converts a cross-section profile between XML and a Profil object: a flag for a special profile
 * plus the integer fields Profilart, ProfilID, Profilbreite and Profilhoehe. Load reads each
 * element by its Path constant and skips missing or empty ones. Save emits only the fields whose
 * IsSet flag is true, in a fixed order.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes
{
    public class XMLProfil
    {
        public static Profil Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr, global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante parent)
        {
            Profil res = new Profil(parent);

            System.Xml.XmlNode tempNode;
            tempNode = node.SelectSingleNode("ns:" + Profil.SonderprofilVorhandenPath, nsmgr);
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.SonderprofilVorhanden = GlobalData.ParseBool(tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + Profil.ProfilartPath, nsmgr);
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.Profilart = int.Parse(tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + Profil.ProfilIDPath, nsmgr);
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.ProfilID = int.Parse(tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + Profil.ProfilbreitePath, nsmgr);
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.Profilbreite = int.Parse(tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + Profil.ProfilhoehePath, nsmgr);
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.Profilhoehe = int.Parse(tempNode.InnerText);

            return res;

        }

        public static void Save(System.Xml.XmlTextWriter writer, Profil p)
        {
            // Load finds elements by name, so the order written here matters only to readers that
            // check it, not to Load itself.
            writer.WriteStartElement(Profil.RelativePath);
            if (p.SonderprofilVorhandenIsSet)
            {
                // Starting, writing and ending the element is the long form of WriteElementString;
                // either way one element is produced with the value as its text.
                writer.WriteStartElement(Profil.SonderprofilVorhandenPath);
                writer.WriteString(p.SonderprofilVorhanden.ToIsybauString());
                writer.WriteEndElement();
            }
            if (p.ProfilartIsSet)
            {
                writer.WriteStartElement(Profil.ProfilartPath);
                writer.WriteString(p.Profilart.ToString());
                writer.WriteEndElement();
            }
            if (p.ProfilIDIsSet)
            {
                writer.WriteStartElement(Profil.ProfilIDPath);
                writer.WriteString(p.ProfilID.ToString());
                writer.WriteEndElement();
            }
            if (p.ProfilbreiteIsSet)
            {
                writer.WriteStartElement(Profil.ProfilbreitePath);
                writer.WriteString(p.Profilbreite.ToString());
                writer.WriteEndElement();
            }
            if (p.ProfilhoeheIsSet)
            {
                writer.WriteStartElement(Profil.ProfilhoehePath);
                writer.WriteString(p.Profilhoehe.ToString());
                writer.WriteEndElement();
            }
            // Closes the Profil element, even when no field was written.
            writer.WriteEndElement();
        }

    }
}
