/*
 * Reads and writes a KZustand record as an XML element and its children. Load queries each child
 * of the given node by a path from KZustand prefixed with "ns:". It sets a property only when that
 * element exists, and for numeric fields only when the element's text is non-empty. For each
 * choice group it probes the alternatives in a fixed order and keeps the first one found. Save
 * opens an element named by KZustand.RelativePath and writes the children in the same order Load
 * reads them, each gated by an IsSet flag or a non-null Formatted value. Klassifizierung is handed
 * to XMLKlassifizierung in both directions.
 */
using MyLog;
using MyUtilities;
using System;
using System.Xml;
using System.Xml.XPath;
using Isybau2015;
using XMLImportExportIsybau2015;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens.KZustands;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens
{
 /// <summary>
 /// Holds only static methods and keeps no state, so Load and Save can be called independently and
 /// in any order.
 /// </summary>
 public class XMLKZustand
 {
  /// <summary>
  /// The nsmgr must map the prefix "ns", because every query below prepends it. The parent Knoten
  /// goes to the KZustand constructor, and missing child elements leave that constructor's defaults
  /// in place.
  /// </summary>
  public static KZustand Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr,
        Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten parent)
  {
      KZustand r = new KZustand(parent);
      System.Xml.XmlNode dataNode;

      // Empty text is skipped rather than parsed, so an element like <VertikaleLage/> leaves the
      // default untouched instead of reaching GlobalData.ParseDouble.
      dataNode = node.SelectSingleNode("ns:" + KZustand.VertikaleLagePath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.VertikaleLage = GlobalData.ParseDouble(dataNode.InnerText);

      // Timecode choice group: TimeCode, Frame, Videozaehler and Parameter are probed in that
      // order through nested else branches. Only the first one present is read, and any later
      // sibling alternatives are ignored.
      dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementTimecodePathTimeCode, nsmgr);
      if (dataNode != null)
      {
       // The variant is selected before the text is checked, so an empty element still records
       // which alternative was present, while the value stays unset.
       r.SetAuswahlelement(AuswahlElementTimeCode.Timecode);
          if (!string.IsNullOrEmpty(dataNode.InnerText))
              r.AuswahlelementTimecode = int.Parse(dataNode.InnerText);
      }
      else
      {
          // Frame is only looked for when no TimeCode element exists.
          dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementTimecodePathFrame, nsmgr);
          if (dataNode != null)
          {
              r.SetAuswahlelement(AuswahlElementTimeCode.Frame);
              if (!string.IsNullOrEmpty(dataNode.InnerText))
                  r.AuswahlelementTimecode = int.Parse(dataNode.InnerText);
          }
          else
          {
              // Videozaehler is reached only when neither TimeCode nor Frame is present.
              dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementTimecodePathVideozaehler, nsmgr);
              if (dataNode != null)
              {
                  r.SetAuswahlelement(AuswahlElementTimeCode.Videozaehler);
                  if (!string.IsNullOrEmpty(dataNode.InnerText))
                      r.AuswahlelementTimecode = int.Parse(dataNode.InnerText);
              }
              else
              {
                  dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementTimecodePathParameter, nsmgr);
                  if (dataNode != null)
                  {
                      r.SetAuswahlelement(AuswahlElementTimeCode.Parameter);
                      // Unlike the other three variants, Parameter stores the raw text without
                      // parsing, so AuswahlelementTimecode holds a string here but an int
                      // elsewhere. Save casts according to the selected variant to match this.
                      r.AuswahlelementTimecode = dataNode.InnerText;
                  }
              }
          }
      }

      // Text fields are assigned whenever the element exists, so an empty element yields an empty
      // string rather than leaving the property unset.
      dataNode = node.SelectSingleNode("ns:" + KZustand.InspektionsKodePath, nsmgr);
      if (dataNode != null)
          r.InspektionsKode = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.Charakterisierung1Path, nsmgr);
      if (dataNode != null)
          r.Charakterisierung1 = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.Charakterisierung2Path, nsmgr);
      if (dataNode != null)
          r.Charakterisierung2 = dataNode.InnerText;

      // Empty Verbindung text is skipped; non-empty text goes through GlobalData.ParseBool.
      dataNode = node.SelectSingleNode("ns:" + KZustand.VerbindungPath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.Verbindung = GlobalData.ParseBool(dataNode.InnerText);

      // First quantification: the numeric element is tried before the text element. Both variants
      // share the Auswahlelement1Numerisch property, which holds a double for one and a string for
      // the other.
      dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementQuantifizierungPath1Numerisch, nsmgr);
      if (dataNode != null)
      {
       r.SetAuswahlelement1(AuswahlElementQuantifizierung.QuantifizierungNumerisch);
          if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
              r.Auswahlelement1Numerisch = GlobalData.ParseDouble(dataNode.InnerText);
      }
      else
      {
          dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementQuantifizierungPath1Text, nsmgr);
          if (dataNode != null)
          {
              r.SetAuswahlelement1(AuswahlElementQuantifizierung.QuantifizierungText);
              // The text variant stores the unparsed string in the property named Numerisch. Save
              // reads it back with a string cast under the QuantifizierungText case.
              if (!string.IsNullOrEmpty(dataNode.InnerText))
                  r.Auswahlelement1Numerisch = dataNode.InnerText;
          }
      }

      // Second quantification, same numeric-then-text probing and shared property as the first.
      dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementQuantifizierungPath2Numerisch, nsmgr);
      if (dataNode != null)
      {
       r.SetAuswahlelement2(AuswahlElementQuantifizierung.QuantifizierungNumerisch);
          if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
              r.Auswahlelement2Numerisch = GlobalData.ParseDouble(dataNode.InnerText);
      }
      else
      {
          dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementQuantifizierungPath2Text, nsmgr);
          if (dataNode != null)
          {
              r.SetAuswahlelement2(AuswahlElementQuantifizierung.QuantifizierungText);
              if (!string.IsNullOrEmpty(dataNode.InnerText))
                  r.Auswahlelement2Numerisch = dataNode.InnerText;
          }
      }

      dataNode = node.SelectSingleNode("ns:" + KZustand.StreckenschadenPath, nsmgr);
      if (dataNode != null)
          r.Streckenschaden = dataNode.InnerText;

      // int.Parse throws FormatException on text such as "3.0". Nothing here catches it, so the
      // exception leaves Load and no record is returned.
      dataNode = node.SelectSingleNode("ns:" + KZustand.StreckenschadenLfdNrPath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.StreckenschadenLfdNr = int.Parse(dataNode.InnerText);

      dataNode = node.SelectSingleNode("ns:" + KZustand.SchachtbereichPath, nsmgr);
      if (dataNode != null)
          r.Schachtbereich = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.PositionVonPath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.PositionVon = int.Parse(dataNode.InnerText);

      dataNode = node.SelectSingleNode("ns:" + KZustand.PositionBisPath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.PositionBis = int.Parse(dataNode.InnerText);

      dataNode = node.SelectSingleNode("ns:" + KZustand.BezeichnungSanierungPath, nsmgr);
      if (dataNode != null)
          r.BezeichnungSanierung = dataNode.InnerText;

      // Sanierung choice: DAK is probed before DAL. The SetAuswahlelement overload is picked by
      // the AuswahlElementSanierung argument type, separate from the timecode selection.
      dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementSanierungPathDAK, nsmgr);
      if (dataNode != null)
      {
          r.SetAuswahlelement(AuswahlElementSanierung.DAKZustandSanierung);
          // Unlike the timecode Parameter branch, the text is stored even when empty.
          r.AuswahlelementSanierung = dataNode.InnerText;
      }
      else
      {
          dataNode = node.SelectSingleNode("ns:" + KZustand.AuswahlelementSanierungPathDAL, nsmgr);
          if (dataNode != null)
          {
              r.SetAuswahlelement(AuswahlElementSanierung.DALZustandSanierung);
              r.AuswahlelementSanierung = dataNode.InnerText;
          }
      }

      dataNode = node.SelectSingleNode("ns:" + KZustand.QZustandSanierungPath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.QZustandSanierung = int.Parse(dataNode.InnerText);

      dataNode = node.SelectSingleNode("ns:" + KZustand.KVerfahrenSanierungPath, nsmgr);
      if (dataNode != null)
          r.KVerfahrenSanierung = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.FotodateiPath, nsmgr);
      if (dataNode != null)
          r.Fotodatei = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.FotoSpeichermediumPath, nsmgr);
      if (dataNode != null)
          r.FotoSpeichermedium = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.FotonummerPath, nsmgr);
      if (dataNode != null)
          r.Fotonummer = dataNode.InnerText;

      dataNode = node.SelectSingleNode("ns:" + KZustand.KommentarPath, nsmgr);
      if (dataNode != null)
          r.Kommentar = dataNode.InnerText;

      // This path constant comes from the Klassifizierung type rather than KZustand. The nested
      // loader receives r as its parent, so r must already exist before this call.
      dataNode = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.RelativePath, nsmgr);
      if (dataNode != null)
          r.Klassifizierung = XMLKlassifizierung.Load(dataNode, nsmgr, r);

      dataNode = node.SelectSingleNode("ns:" + KZustand.GruppePath, nsmgr);
      if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
          r.Gruppe = int.Parse(dataNode.InnerText);

      // A record is returned even when none of the children were found, holding only constructor
      // defaults and the parent.
      return r;
  }

  /// <summary>
  /// The caller must have the writer positioned where a KZustand element may start. Child names are
  /// written without the "ns" prefix that Load uses in its queries.
  /// </summary>
  public static void Save(System.Xml.XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand r)
  {
   // Opens the wrapping element that is closed at the end, so every child below is nested inside
   // it.
   writer.WriteStartElement(KZustand.RelativePath);

   if (r.VertikaleLageIsSet)
    writer.WriteElementString(KZustand.VertikaleLagePath, r.VertikaleLageFormatted);

      if (r.AuswahlelementTimecodeIsSet)
      {
          // Writes only the element for the selected variant. A selection outside these four cases
          // writes nothing.
          switch (r.AuswahlelementTimecodeSelected)
          {
              case AuswahlElementTimeCode.Timecode:
                  writer.WriteStartElement(KZustand.AuswahlelementTimecodePathTimeCode);
                  // The (int) cast unboxes AuswahlelementTimecode, so for TimeCode, Frame and
                  // Videozaehler it relies on Load having stored an int.
                  writer.WriteString(((int)r.AuswahlelementTimecode).ToString());
                  writer.WriteEndElement();
                  break;
              case AuswahlElementTimeCode.Frame:
                  writer.WriteStartElement(KZustand.AuswahlelementTimecodePathFrame);
                  writer.WriteString(((int)r.AuswahlelementTimecode).ToString());
                  writer.WriteEndElement();
                  break;
              case AuswahlElementTimeCode.Videozaehler:
                  writer.WriteStartElement(KZustand.AuswahlelementTimecodePathVideozaehler);
                  writer.WriteString(((int)r.AuswahlelementTimecode).ToString());
                  writer.WriteEndElement();
                  break;
              case AuswahlElementTimeCode.Parameter:
                  writer.WriteStartElement(KZustand.AuswahlelementTimecodePathParameter);
                  // Parameter is written as the stored string, matching how Load assigned it
                  // without parsing.
                  writer.WriteString((string)r.AuswahlelementTimecode);
                  writer.WriteEndElement();
                  break;
          }
      }

      if (r.InspektionsKodeIsSet)
    writer.WriteElementString(KZustand.InspektionsKodePath, r.InspektionsKode);

   // Gated on the Formatted value being non-null, but the raw Charakterisierung1 value is what
   // gets written.
   if(r.Charakterisierung1Formatted != null)
    writer.WriteElementString(KZustand.Charakterisierung1Path, r.Charakterisierung1);

             if (r.Charakterisierung2Formatted != null)
              writer.WriteElementString(KZustand.Charakterisierung2Path, r.Charakterisierung2);

             // Verbindung writes its formatted text, so the serialized form depends on
             // VerbindungFormatted rather than bool.ToString.
             if (r.VerbindungFormatted != null)
              writer.WriteElementString(KZustand.VerbindungPath, r.VerbindungFormatted);

      if (r.Auswahlelement1NumerischIsSet)
      {
          switch (r.Auswahlelement1NumerischSelected)
          {
              case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
                  // Trim removes any surrounding whitespace from the formatted number before it is
                  // written.
                  writer.WriteElementString(KZustand.AuswahlelementQuantifizierungPath1Numerisch, r.Auswahlelement1NumerischFormatted.Trim());
                  break;
              case AuswahlElementQuantifizierung.QuantifizierungText:
                  writer.WriteElementString(KZustand.AuswahlelementQuantifizierungPath1Text, (string)r.Auswahlelement1Numerisch);
                  break;
          }
      }

      if (r.Auswahlelement2NumerischIsSet)
      {
          switch (r.Auswahlelement2NumerischSelected)
          {
              case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
                  // Same as the first quantification: the numeric case writes the trimmed
                  // formatted value, and the text case casts the shared property to string.
                  writer.WriteElementString(KZustand.AuswahlelementQuantifizierungPath2Numerisch, r.Auswahlelement2NumerischFormatted.Trim());
                  break;
              case AuswahlElementQuantifizierung.QuantifizierungText:
                  writer.WriteElementString(KZustand.AuswahlelementQuantifizierungPath2Text, (string)r.Auswahlelement2Numerisch);
                  break;
          }
      }

             if (r.StreckenschadenFormatted != null)
              writer.WriteElementString(KZustand.StreckenschadenPath, r.Streckenschaden);

             // Gated on the formatted value, but the value is written with
             // StreckenschadenLfdNr.ToString.
             if (r.StreckenschadenLfdNrFormatted != null)
              writer.WriteElementString(KZustand.StreckenschadenLfdNrPath, r.StreckenschadenLfdNr.ToString());

    // The flag is SchachtvereichIsSet, while the value written is Schachtbereich.
    if (r.SchachtvereichIsSet)
    writer.WriteElementString(KZustand.SchachtbereichPath, r.Schachtbereich);

   if (r.PositionVonIsSet)
    writer.WriteElementString(KZustand.PositionVonPath, r.PositionVon.ToString());

   if (r.PositionBisIsSet)
    writer.WriteElementString(KZustand.PositionBisPath, r.PositionBis.ToString());

   if (r.BezeichnungSanierungIsSet)
    writer.WriteElementString(KZustand.BezeichnungSanierungPath, r.BezeichnungSanierung);

   // Writes the DAK or DAL element according to the stored selection, with the same text under
   // either name.
   if (r.AuswahlelementSanierungIsSet)
   {
    switch (r.AuswahlelementSanierungSelected)
    {
     case AuswahlElementSanierung.DAKZustandSanierung:
      writer.WriteElementString(KZustand.AuswahlelementSanierungPathDAK, r.AuswahlelementSanierung);
      break;
     case AuswahlElementSanierung.DALZustandSanierung:
      writer.WriteElementString(KZustand.AuswahlelementSanierungPathDAL, r.AuswahlelementSanierung);
      break;
    }
   }

   if (r.QZustandSanierungIsSet)
    writer.WriteElementString(KZustand.QZustandSanierungPath, r.QZustandSanierung.ToString());

   if (r.KVerfahrenSanierungIsSet)
    writer.WriteElementString(KZustand.KVerfahrenSanierungPath, r.KVerfahrenSanierung);

   if (r.FotodateiIsSet)
    writer.WriteElementString(KZustand.FotodateiPath, r.Fotodatei);

   if (r.FotoSpeichermediumIsSet)
    writer.WriteElementString(KZustand.FotoSpeichermediumPath, r.FotoSpeichermedium);

   // Fotonummer is written from its Formatted form, although Load assigns the raw text.
   if (r.FotonummerIsSet)
    writer.WriteElementString(KZustand.FotonummerPath, r.FotonummerFormatted);

   if (r.KommentarIsSet)
    writer.WriteElementString(KZustand.KommentarPath, r.Kommentar);

   // Klassifizierung is written as a nested element inside this one by its own saver, before
   // Gruppe.
   if (r.Klassifizierung != null)
    XMLKlassifizierung.Save(writer, r.Klassifizierung);

   if (r.GruppeIsSet)
    writer.WriteElementString(KZustand.GruppePath, r.Gruppe.ToString());

   // Closes the element opened at the start; an exception thrown earlier leaves it open on the
   // writer.
   writer.WriteEndElement();
  }
 }
}
