/*
 * Converts a condition-data collection between XML and its object form. Load fills the identifier
 * and description first. It then reads orders under an Auftraege wrapper, inspected plants as
 * direct children, and films under a Filme wrapper, each through its own loader with the new
 * collection as parent. Errors are logged with the identifier and rethrown. Save writes these
 * parts in a different order: plants first, then the Filme wrapper, then the Auftraege wrapper,
 * and each wrapper appears only when its list has items.
 */
using MyLog;
using System.Linq;
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives;

public class XMLZustandsdatenkollektiv
{
    public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektive parent)
    {
        Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv zd = new(parent);
        try
        {
            XmlNode nod = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv.KennungPath, nsmgr);
            if (nod != null)
                zd.Kennung = nod.InnerText;
            // The description uses the path constant BeschreibunPath in both Load and Save, so the
            // element name read and the name written stay the same.
            nod = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv.BeschreibunPath, nsmgr);
            if (nod != null)
                zd.Beschreibung = nod.InnerText;

            // Wrapped lists use a two-step path, ns:Auftraege/ns: followed by the item name.
            // Matching items placed outside the wrapper are ignored.
            XmlNodeList nodel = node.SelectNodes("ns:Auftraege/ns:"+Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Auftrag.RelativePath, nsmgr);
            foreach(XmlNode nl in nodel)
                zd.Auftraege.Add(XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.XMLAuftrag.Load(nl, nsmgr,zd));

            XmlNodeList nodes = node.SelectNodes("ns:"+Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen.RelativePath,nsmgr);
            foreach (XmlNode ns in nodes)
                zd.InspizierteAbwassertechnischeAnlagens.Add(XMLInspizierteAbwassertechnischeAnlagen.Load(ns, nsmgr,zd) );

            XmlNodeList nodef = node.SelectNodes("ns:Filme/ns:"+Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film.RelativePath,nsmgr);
            foreach(XmlNode nf in nodef)
                zd.Films.Add(XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.XMLFilm.Load(nf, nsmgr,zd));

            return zd;

        }
        #pragma warning disable CA1031 // Do not catch general exception types
        catch
#pragma warning restore CA1031 // Do not catch general exception types
        {
            // The log only adds the identifier, which is still unset if the failure happened while
            // reading it. The bare throw passes the original exception on unchanged.
            MyTraceSource.Error($"Error while loading status data {zd.Kennung}");
            throw;
        }
    }

    /// <summary>
    /// Each wrapper element is opened only when its collection is non-empty, so an empty list
    /// leaves no trace in the output. Plants are written directly, without a wrapper.
    /// </summary>
    public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv z)
    {
        writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv.RelativePath);
        if (z.KennungIsSet)
            writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv.KennungPath, z.Kennung);
        if (z.BeschreibungIsSet)
            writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv.BeschreibunPath, z.Beschreibung);
        foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen iaa in z.InspizierteAbwassertechnischeAnlagens)
            XMLInspizierteAbwassertechnischeAnlagen.Save(writer, iaa);

        if (z.Films.Any())
        {
            writer.WriteStartElement("Filme");
            foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film film in z.Films)
                XMLFilm.Save(writer, film);

            writer.WriteEndElement();
        }

        if(z.Auftraege.Any())
        {
            writer.WriteStartElement("Auftraege");
            foreach(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Auftrag a in z.Auftraege)
                XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.XMLAuftrag.Save(writer, a);
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }
}
