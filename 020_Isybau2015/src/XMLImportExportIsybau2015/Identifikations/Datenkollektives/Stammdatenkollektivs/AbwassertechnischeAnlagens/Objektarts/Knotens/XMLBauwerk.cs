/*
 * Maps the structure data of a node between XML and a Bauwerk object. Load fills optional fields
 * from named child elements, parsing integers with int.Parse and the flag with
 * GlobalData.ParseBool. Save writes each set field as a simple element with WriteElementString
 * inside one Bauwerk.RelativePath wrapper.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;


namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
    public class XMLBauwerk
    {
        public static Bauwerk? Load(XmlNode? node, XmlNamespaceManager nsmgr, Knoten? parent)
        {
            var b = new Bauwerk(parent);

            XmlNode? n = node!.SelectSingleNode($"ns:{Bauwerk.BauwerkstypPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) b.Bauwerkstyp = int.Parse(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Bauwerk.Hersteller_TypPath}", nsmgr);
            // The two text fields are stored untrimmed, so surrounding white space and line breaks
            // inside the element survive into the object and are written back by Save.
            if (n != null) b.Hersteller_Typ = n.InnerText;

            n = node!.SelectSingleNode($"ns:{Bauwerk.AdresseHerstellerPath}", nsmgr);
            if (n != null) b.AdresseHersteller = n.InnerText;

            n = node!.SelectSingleNode($"ns:{Bauwerk.UFIS_BaunummerPath}", nsmgr);
            // Number text too large for Int32 makes int.Parse throw OverflowException, ending the
            // load.
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) b.UFIS_Baunummer = int.Parse(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Bauwerk.UebergabebauwerkPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                b.Uebergabebauwerk = GlobalData.ParseBool(n.InnerText);
                
            return b;
                
        }
        public static void Save(XmlTextWriter writer, Bauwerk b)
        {
            writer.WriteStartElement(Bauwerk.RelativePath);
            if (b.BauwerkstypIsSet) writer.WriteElementString(Bauwerk.BauwerkstypPath, b.Bauwerkstyp.ToString());
            if (b.Hersteller_TypIsSet) writer.WriteElementString(Bauwerk.Hersteller_TypPath, b.Hersteller_Typ);
            if (b.AdresseHerstellerIsSet) writer.WriteElementString(Bauwerk.AdresseHerstellerPath, b.AdresseHersteller);
            if (b.UFIS_BaunummerIsSet) writer.WriteElementString(Bauwerk.UFIS_BaunummerPath, b.UFIS_Baunummer.ToString());
            // The flag is written from UebergabebauwerkFormatted, which must be non-null whenever
            // UebergabebauwerkIsSet is true.
            if (b.UebergabebauwerkIsSet) writer.WriteElementString(Bauwerk.UebergabebauwerkPath, b.UebergabebauwerkFormatted!);
            writer.WriteEndElement();
        }
    }
}
