/*
 * Converts a master-data collection between XML and its object form. Load reads the identifier and
 * description first. It then reads every plant element, plus every order element nested under an
 * Auftraege wrapper, handing each one to its own loader with the new collection as parent. Any
 * exception is logged with the identifier read so far and rethrown. Save writes the identifier and
 * description when set, then the Auftraege wrapper only when orders exist, then the plants.
 */
using MyLog;
using System.Linq;
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives;

public class XMLStammdatenkollektiv
{
    public static Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektive parent)
    {
        Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv sk = new(parent);
        // On failure the log names sk.Kennung, which is already assigned unless the error came
        // from the first lookups. The bare throw keeps the original exception and stack trace for
        // the caller.
        try
        {
            XmlNode nod = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.KennungPath, nsmgr);
            if (nod != null)
                sk.Kennung = nod.InnerText;
            nod = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.BeschreibungPath, nsmgr);
            if (nod != null)
                sk.Beschreibung = nod.InnerText;
            XmlNodeList nods = node.SelectNodes("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.RelativePath,nsmgr);

            foreach (XmlNode ns in nods)
                sk.AbwassertechnischeAnlagen.Add(XMLAbwassertechnischeAnlage.Load(ns, nsmgr,sk));

            // Orders are matched one level down through the Auftraege wrapper, so order elements
            // placed directly under this node are not read.
            XmlNodeList nodel = node.SelectNodes("ns:Auftraege/ns:"+Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.Auftrag.RelativePath,nsmgr);
            if (nodel != null)
            {
                foreach (XmlNode ns in nodel)
                    sk.Auftrags.Add(XMLAuftrag.Load(ns, nsmgr, sk));
            }


            return sk;

        }
        #pragma warning disable CA1031 // Do not catch general exception types
        catch
#pragma warning restore CA1031 // Do not catch general exception types
        {
            MyTraceSource.Error($"Error occured while loading main data {sk.Kennung}");
            throw;
        }
    }

    public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv sk)
    {
        writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.RelativePath);
        if (sk.KennungIsSet)
            writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.KennungPath, sk.Kennung);
        if (sk.BeschreibungIsSet)
            writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.BeschreibungPath, sk.Beschreibung);
        // The wrapper is skipped for an empty list, so no empty Auftraege element is written.
        // Orders come before plants in the output.
        if (sk.Auftrags.Any())
        {
            writer.WriteStartElement("Auftraege");
            foreach (Auftrag a in sk.Auftrags)
                XMLAuftrag.Save(writer, a);
            writer.WriteEndElement();
        }
        foreach (AbwassertechnischeAnlagen aa in sk.AbwassertechnischeAnlagen)
            XMLAbwassertechnischeAnlage.Save(writer, aa);
        writer.WriteEndElement();
    }
}
