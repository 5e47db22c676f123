/*
 * Maps an InspizierteAbwassertechnischeAnlagen element and its Lage child between XML and the
 * model. The top-level Load reads Objektbezeichnung and Anlagentyp itself and hands the Lage,
 * OptischeInspektion and Dichtheitspruefungen elements to XMLLage, XMLOptischeInspektion and
 * XMLDichtheitspruefungen, each with the new object as parent. Save writes the same parts in the
 * same order and skips any nested object that is null. The alias
 * InspizierteAbwassertechnischeAnlagens names the model namespace, so
 * InspizierteAbwassertechnischeAnlagens.Lage is the model type.
 * InspizierteAbwassertechnischeAnlages.XMLLage is the serializer declared in the second namespace
 * block.
 */
using Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp;
using Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp;
using MyLog;
using System;
using System.Xml;
using InspizierteAbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs
{
    public class XMLInspizierteAbwassertechnischeAnlagen
    {
        #region Static Methods
        /// <summary>
        /// The object is created outside the try so the catch can still read the fields filled
        /// before a failure.
        /// </summary>
        public static InspizierteAbwassertechnischeAnlagen Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv parent)
        {
            var anl = new InspizierteAbwassertechnischeAnlagen(parent);

            try
            {
                // Objektbezeichnung and Anlagentyp are read before any nested element. An
                // exception in Lage, OptischeInspektion or Dichtheitspruefungen is therefore
                // logged with both values. If Anlagentyp itself fails to parse, the log shows the
                // value the new object started with.
                XmlNode tmpNode = null;
                { tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagen.ObjektbezeichnungPath, nsmgr); if (tmpNode != null) anl.Objektbezeichnung = tmpNode.InnerText; }
                { tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagen.AnlagentypPath, nsmgr); if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText)) anl.Anlagentyp = Int32.Parse(tmpNode.InnerText); }
                { tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagens.Lage.RelativePath, nsmgr); if (tmpNode != null) anl.Lage = InspizierteAbwassertechnischeAnlages.XMLLage.Load(tmpNode, nsmgr, anl); }
                { tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagens.OptischeInspektion.RelativePath, nsmgr); if (tmpNode != null) anl.OptischeInspektion = InspizierteAbwassertechnischeAnlages.XMLOptischeInspektion.Load(tmpNode, nsmgr, anl); }
                { tmpNode = node.SelectSingleNode("ns:" + Dichtheitspruefungen.RelativePath, nsmgr); if (tmpNode != null) anl.Dichtheitspruefungen = XMLDichtheitspruefungen.Load(tmpNode, nsmgr, anl); }




                return anl;
            }
            catch
            {
                // Any exception from the lookups or nested loaders lands here. The Anlagentyp
                // number is looked up in the U103 reference table and logged together with the
                // Objektbezeichnung. Then "throw;" rethrows the original exception with its stack
                // trace, so the caller still sees the failure.
                var s =  Isybau2015.ReferenceTables.U.U103.Instance.GetValue(anl.Anlagentyp.ToString());
                MyTraceSource.Error("Exception occured with status " + s + " , id: " + anl.Objektbezeichnung);
                throw;
            }
        }
        public static void Save(XmlTextWriter writer, InspizierteAbwassertechnischeAnlagen i)
        {
            writer.WriteStartElement(InspizierteAbwassertechnischeAnlagen.RelativePath);
            if (i.ObjektbezeichnungIsSet)
            {
                writer.WriteStartElement(InspizierteAbwassertechnischeAnlagen.ObjektbezeichnungPath);
                writer.WriteString(i.Objektbezeichnung);
                writer.WriteEndElement();
            }
            if (i.AnlagentypIsSet)
            {
                writer.WriteStartElement(InspizierteAbwassertechnischeAnlagen.AnlagentypPath);
                // Plain ToString writes the decimal number that Load parses back with Int32.Parse.
                writer.WriteString(i.Anlagentyp.ToString());
                writer.WriteEndElement();
            }
            if (i.Lage != null)
                InspizierteAbwassertechnischeAnlages.XMLLage.Save(writer, i.Lage);
            if(i.OptischeInspektion != null)
                InspizierteAbwassertechnischeAnlages.XMLOptischeInspektion.Save(writer, i.OptischeInspektion);
            if (i.Dichtheitspruefungen != null)
                XMLDichtheitspruefungen.Save(writer,i.Dichtheitspruefungen);

            writer.WriteEndElement();
        }
        #endregion Static Methods
    }
}
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages
{
    public class XMLLage
    {
        #region Static Methods
        /// <summary>
        /// Builds a Lage bound to the given facility. The two key fields are parsed as integers and
        /// skipped when empty. The two name fields are copied verbatim, so an empty name element
        /// yields an empty string.
        /// </summary>
        public static InspizierteAbwassertechnischeAnlagens.Lage Load(XmlNode node, XmlNamespaceManager nsmgr, InspizierteAbwassertechnischeAnlagen parent)
        {
            InspizierteAbwassertechnischeAnlagens.Lage l = new InspizierteAbwassertechnischeAnlagens.Lage(parent);
            {
                var tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagens.Lage.StrassenschluesselPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    l.Strassenschluessel = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagens.Lage.StrassennamePath, nsmgr);
                if (tmpNode != null)
                    l.Strassenname = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" +  InspizierteAbwassertechnischeAnlagens.Lage.OrtsteilschluesselPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    l.Ortsteilschluessel = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + InspizierteAbwassertechnischeAnlagens.Lage.OrtsteilnamePath, nsmgr);
                if (tmpNode != null)
                    l.Ortsteilname = tmpNode.InnerText;
            }
            return l;
        }
        /// <summary>
        /// Writes up to four children in a fixed order, each only when its IsSet flag is true. The
        /// integer keys are written with ToString, which Load reads back through Int32.Parse.
        /// </summary>
        public static void Save(XmlTextWriter writer, InspizierteAbwassertechnischeAnlagens.Lage l)
        {
            writer.WriteStartElement(InspizierteAbwassertechnischeAnlagens.Lage.RelativePath);
            if (l.StrassenschluesselIsSet)
            {
                writer.WriteStartElement(InspizierteAbwassertechnischeAnlagens.Lage.StrassenschluesselPath);
                writer.WriteString(l.Strassenschluessel.ToString());
                writer.WriteEndElement();
            }
            if (l.StrassennameIsSet)
            {
                writer.WriteStartElement(InspizierteAbwassertechnischeAnlagens.Lage.StrassennamePath);
                writer.WriteString(l.Strassenname);
                writer.WriteEndElement();
            }
            if (l.OrtsteilschluesselIsSet)
            {
                writer.WriteStartElement(InspizierteAbwassertechnischeAnlagens.Lage.OrtsteilschluesselPath);
                writer.WriteString(l.Ortsteilschluessel.ToString());
                writer.WriteEndElement();
            }
            if (l.OrtsteilnameIsSet)
            {
                writer.WriteStartElement(InspizierteAbwassertechnischeAnlagens.Lage.OrtsteilnamePath);
                writer.WriteString(l.Ortsteilname);
                writer.WriteEndElement();
            }
            // Closes Lage. The caller then writes OptischeInspektion, if present, as a sibling
            // within the same parent element.
            writer.WriteEndElement();
        }
        #endregion Static Methods



    }
}
