/*
 * Converts the data-collections block below the identification root between XML and objects. Load
 * reads the status, creation date and comment, then the identifiers block. It then reads every
 * master-data and every condition-data collection through their own loaders, with the new object
 * as parent. Save writes the same scalars when set, along with the identifiers. Master and
 * condition collections are written only when the static IsybauSave.ExportMainData and
 * ExportStatusData flags are on, so those flags must be set before saving.
 */
using MyLog;
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Admindatens;
using XMLImportExportIsybau2015.Iden.Date;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives;

namespace XMLImportExportIsybau2015.Identifikations;

public class XMLDatenkollektive
{
    public static Datenkollektive Load(XmlNode node, XmlNamespaceManager nsmgr, Identifikation identifikation)
    {
        Datenkollektive dk = new(identifikation);
        // Empty text is excluded before int.Parse, but any non-integer status text throws and
        // stops the load.
        XmlNode nod = node.SelectSingleNode("ns:" + Datenkollektive.DatenstatusPath, nsmgr);
        if (nod != null)
            if (!string.IsNullOrEmpty(nod.InnerText))
                dk.Datenstatus = int.Parse(nod.InnerText);

        // The creation date is parsed with the Date format, unlike the root version, which uses
        // YearMonth.
        nod = node.SelectSingleNode("ns:" + Datenkollektive.ErstellungsdatumPath, nsmgr);
        if (nod != null)
            if (!string.IsNullOrEmpty(nod.InnerText))
                dk.Erstellungsdatum = GlobalData.ParseDateTime(nod.InnerText,IsybauDateTimeFormat.Date);

        nod = node.SelectSingleNode("ns:" + Datenkollektive.KommentarPath, nsmgr);
        if (nod != null)
            dk.Kommentar = nod.InnerText;

        nod = node.SelectSingleNode("ns:" + Isybau2015.Isybau2015.Id.Date.Kennungen.RelativePath, nsmgr);
        if (nod != null)
            dk.Kennungen = Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives.XMLKennungen.Load( nod, nsmgr,dk);

        XmlNodeList nodel = node.SelectNodes("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.RelativePath, nsmgr);
        if (nodel != null)
        {
            foreach (XmlNode stns in nodel)
                dk.Stammdatenkollektiv.Add(XMLStammdatenkollektiv.Load(stns, nsmgr, dk));
        }


        nodel = node.SelectNodes("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv.RelativePath, nsmgr);
        if (nodel != null)
        {

            foreach (XmlNode isns in nodel)
                dk.Zustandsdatenkollektiv.Add(XMLImportExportIsybau2015.Identifikations.Datenkollektives.XMLZustandsdatenkollektiv.Load(isns, nsmgr, dk));
        }
        return dk;
    }

    public static void Save(XmlTextWriter writer, Datenkollektive dk)
    {
        writer.WriteStartElement(Datenkollektive.RelativePath);
        if (dk.DatenstatusIsSet)
            writer.WriteElementString(Datenkollektive.DatenstatusPath, dk.Datenstatus.ToString());
        if (dk.ErstellungsdatumIsSet)
            writer.WriteElementString(Datenkollektive.ErstellungsdatumPath, dk.ErstellungsdatumFormatted);
        if (dk.KommentarIsSet)
            writer.WriteElementString(Datenkollektive.KommentarPath, dk.Kommentar);

        if (dk.Kennungen != null)
            Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives.XMLKennungen.Save(writer, dk.Kennungen);

        // Both flags are global state shared by every save. With one of them off, that kind of
        // collection is dropped from the file, even though Load always reads it.
        if (IsybauSave.ExportMainData)
        {
            foreach (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv sk in dk.Stammdatenkollektiv)
                XMLStammdatenkollektiv.Save(writer, sk);
        }
        if (IsybauSave.ExportStatusData)
        {
            foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv z in dk.Zustandsdatenkollektiv)
                XMLImportExportIsybau2015.Identifikations.Datenkollektives.XMLZustandsdatenkollektiv.Save(writer, z);
        }
            writer.WriteEndElement();
    }
}
