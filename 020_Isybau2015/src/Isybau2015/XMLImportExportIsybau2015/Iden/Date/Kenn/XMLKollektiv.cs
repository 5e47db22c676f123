/*
 * Maps one Kollektiv to and from XML, including its nested property group. Load reads the scalar
 * fields and picks one property element under a Kollektiveigenschaft child. That element is passed
 * to XMLStammdaten or XMLZustandsdaten, with the new Kollektiv as its parent. Save writes the
 * fields in a fixed order and re-creates the Kollektiveigenschaft wrapper around whichever
 * property object Auswahlelement holds.
 */
using Isybau2015.Isybau2015.Id.Date;
using Isybau2015.Isybau2015.Id.Date.Kenn;
using Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Kenn
{
    public class XMLKollektiv
    {
        public static Kollektiv Load(XmlNode node, XmlNamespaceManager nsmgr, Kennungen parent)
        {
            Kollektiv k = new(parent);

            // Kennung and Kommentar are copied even when their element is empty, so an empty
            // element yields an empty string. The numeric and date fields are skipped in that
            // case.
            XmlNode? kennungNode = node.SelectSingleNode($"ns:{Kollektiv.KennungPath}", nsmgr);
            if (kennungNode != null)
                k.Kennung = kennungNode.InnerText;
            XmlNode? kollektivartNode = node.SelectSingleNode($"ns:{Kollektiv.KollektivartPath}", nsmgr);
            if (kollektivartNode != null && !string.IsNullOrEmpty(kollektivartNode.InnerText))
                k.Kollektivart = int.Parse(kollektivartNode.InnerText);

            // The path names both steps with the ns prefix, Kollektiveigenschaft and then the
            // property element. When a Stammdaten child exists, it wins and any Zustandsdaten
            // child is ignored. Zustandsdaten is looked up only when no Stammdaten is found. When
            // neither is found, Auswahlelement is left unassigned.
            XmlNode? kollektiveigenschaftStammdatenNode = node.SelectSingleNode($"ns:Kollektiveigenschaft/ns:{(global::Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Stammdaten.RelativePath)}", nsmgr);
            if (kollektiveigenschaftStammdatenNode != null)
                k.Auswahlelement = Koll.Koll.XMLStammdaten.Load(kollektiveigenschaftStammdatenNode, nsmgr, k);
            else
            {
                XmlNode? kollektiveigenschaftZustandsdatenNode = node.SelectSingleNode($"ns:Kollektiveigenschaft/ns:{(global::Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Zustandsdaten.RelativePath)}", nsmgr);
                if (kollektiveigenschaftZustandsdatenNode != null)
                    k.Auswahlelement = global::Isybau2015.XMLImportExportIsybau2015.Iden.Date.Kenn.Koll.Koll.XMLZustandsdaten.Load(kollektiveigenschaftZustandsdatenNode, nsmgr, k);
            }
            XmlNode? regelwerkNode = node.SelectSingleNode($"ns:{Kollektiv.RegelwerkPath}", nsmgr);
            if (regelwerkNode != null && !string.IsNullOrEmpty(regelwerkNode.InnerText))
                k.Regelwerk = int.Parse(regelwerkNode.InnerText);

            XmlNode? bearbeitungsstandNode = node.SelectSingleNode($"ns:{Kollektiv.BearbeitungsstandPath}", nsmgr);
            // The text is parsed with the date-only Isybau format.
            if (bearbeitungsstandNode != null && !string.IsNullOrEmpty(bearbeitungsstandNode.InnerText))
                k.Bearbeitungsstand = GlobalData.ParseDateTime(bearbeitungsstandNode.InnerText, IsybauDateTimeFormat.Date);

            XmlNode? kommentarNode = node.SelectSingleNode($"ns:{Kollektiv.KommentarPath}", nsmgr);
            if (kommentarNode != null)
                k.Kommentar = kommentarNode.InnerText;
            return k;
        }

        public static void Save(XmlTextWriter writer, Kollektiv k)
        {
            writer.WriteStartElement(Kollektiv.RelativePath);

            if (k.KennungIsSet)
                writer.WriteElementString(Kollektiv.KennungPath, k.Kennung);
            if (k.KollektivartIsSet)
                writer.WriteElementString(Kollektiv.KollektivartPath, k.Kollektivart.ToString());

            // Each branch opens Kollektiveigenschaft itself, mirroring the two-step path that Load
            // expects. When Auswahlelement holds neither type, no Kollektiveigenschaft element is
            // written.
            if (k.Auswahlelement is global::Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Stammdaten s)
            {
                writer.WriteStartElement("Kollektiveigenschaft");
                Koll.Koll.XMLStammdaten.Save(writer, s);
                writer.WriteEndElement();
            }

            if (k.Auswahlelement is global::Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Zustandsdaten z)
            {
                writer.WriteStartElement("Kollektiveigenschaft");
                Koll.Koll.XMLZustandsdaten.Save(writer, z);
                writer.WriteEndElement();
            }

            if (k.RegelwerkIsSet)
                writer.WriteElementString(Kollektiv.RegelwerkPath, k.Regelwerk.ToString());

            // Bearbeitungsstand is written from its formatted text. Kommentar is written from its
            // raw value, but only when its formatted text is non-empty.
            if(k.BearbeitungsstandFormatted != "")
                writer.WriteElementString(Kollektiv.BearbeitungsstandPath, k.BearbeitungsstandFormatted);
            if (k.KommentarFormatted != "")
                writer.WriteElementString(Kollektiv.KommentarPath, k.Kommentar);

            writer.WriteEndElement();
        }
    }
}
