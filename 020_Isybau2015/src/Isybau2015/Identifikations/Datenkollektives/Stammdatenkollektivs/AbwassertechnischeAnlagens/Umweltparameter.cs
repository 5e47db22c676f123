/*
 * Holds five integer codes of an Umweltparameter record and reads and writes them as an XML
 * element. Umweltparameter stores each value together with a formatted copy and an IsSet flag.
 * XMLUmweltparameter.Load fills a new instance only from child elements that exist and carry text,
 * so absent elements leave their flags false. Save writes a child element only when its flag is
 * true, so an element missing on load is also missing on save. Both methods build element names
 * from the same static Path properties.
 */
using System;
using System.Xml;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
    /// <summary>
    /// The flags have private setters, so only assigning a value can mark it as set; no member
    /// resets a flag.
    /// </summary>
    public class Umweltparameter
    {
        public bool AbwasserartIsSet { get; private set; } = false;
        public bool AbwassertartWGSIsSet { get; private set; } = false;
        public bool GWabstandIsSet { get; private set; } = false;
        public bool WasserschutzzoneIsSet { get; private set; } = false;
        public bool BodenartIsSet { get; private set; } = false;

        /// <summary>
        /// Parent is stored before InitializeAll, matching the other record classes.
        /// </summary>
        public Umweltparameter(AbwassertechnischeAnlagen parent)
        {
            Parent = parent;

            global::Isybau2015.Isybau2015.PropertiesInitializer.@InitializeAll(this, "", "Formatted");
        }

        public AbwassertechnischeAnlagen Parent { get; private set; }


        private Int32 __Abwasserart;

        public Int32 Abwasserart
        {
            get
            {
                return __Abwasserart;
            }
            set
            {
                // The value, its Formatted string and its flag are updated together in that order,
                // so Formatted always reflects the latest assignment.
                __Abwasserart = value;
                @AbwasserartFormatted = GlobalData.ToString(value, 2, true);
                @AbwasserartIsSet = true;
            }
        }
        public string @AbwasserartFormatted { get; private set; }

        public static string @AbwasserartPath { get { return @"Abwasserart"; } }

        private Int32 __AbwassertartWGS;

        public Int32 AbwassertartWGS
        {
            get
            {
                return __AbwassertartWGS;
            }
            set
            {
                __AbwassertartWGS = value;
                @AbwassertartWGSFormatted = GlobalData.ToString(value, 1, true);
                @AbwassertartWGSIsSet = true;
            }
        }
        public string @AbwassertartWGSFormatted { get; private set; }

        /// <summary>
        /// The property AbswassertartWGS is read and written under this element name, and Load and
        /// Save both use it, so they stay in agreement.
        /// </summary>
        public static string @AbwasserartWGSPath { get { return @"AbwasserartWGS"; } }

        private Int32 __GWabstand;

        public Int32 GWabstand
        {
            get
            {
                return __GWabstand;
            }
            set
            {
                __GWabstand = value;
                @GWabstandFormatted = GlobalData.ToString(value, 1, true);
                @GWabstandIsSet = true;
            }
        }
        public string @GWabstandFormatted { get; private set; }

        public static string @GWabstandPath { get { return @"GWabstand"; } }

        private Int32 __Wasserschutzzone;

        public Int32 Wasserschutzzone
        {
            get
            {
                return __Wasserschutzzone;
            }
            set
            {
                __Wasserschutzzone = value;
                @WasserschutzzoneFormatted = GlobalData.ToString(value, 1, true);
                @WasserschutzzoneIsSet = true;
            }
        }
        public string @WasserschutzzoneFormatted { get; private set; }

        public static string @WasserschutzzonePath { get { return @"Wasserschutzzone"; } }

        private Int32 __Bodenart;

        public Int32 Bodenart
        {
            get
            {
                return __Bodenart;
            }
            set
            {
                __Bodenart = value;
                @BodenartFormatted = GlobalData.ToString(value, 1, true);
                @BodenartIsSet = true;
            }
        }
        public string @BodenartFormatted { get; private set; }

        public static string @BodenartPath { get { return @"Bodenart"; } }

        /// <summary>
        /// XPath from the document root, evaluated with the "ns" prefix; Load itself only uses the
        /// relative Path names.
        /// </summary>
        public static string @AbsolutePath { get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Umweltparameter"; } }
        public static string @RelativePath { get { return @"Umweltparameter"; } }
    }

    /// <summary>
    /// Static reader and writer that convert between an XmlNode and an Umweltparameter.
    /// </summary>
    public class XMLUmweltparameter
    {
        /// <summary>
        /// Each lookup is "ns:" plus a Path, relative to node, so nsmgr must define the "ns"
        /// prefix. SelectSingleNode returns the first match, so when an element is duplicated only
        /// the first one is read.
        /// </summary>
        public static Umweltparameter Load(XmlNode node, XmlNamespaceManager nsmgr, AbwassertechnischeAnlagen parent)
        {
            var item = new Umweltparameter(parent);

            XmlNode tnode;

            // Abwasserart

            tnode = node.SelectSingleNode("ns:" + @Umweltparameter.@AbwasserartPath, nsmgr);
            // A missing or empty element leaves the property unassigned and its flag false.
            // Whitespace-only text is not empty and is passed to Int32.Parse.
            if (tnode != null && !string.IsNullOrEmpty(tnode.InnerText))
            {
                // Int32.Parse accepts surrounding whitespace, so " 3 " yields 3. Non-numeric text
                // such as "  " or "x" throws FormatException, and values outside Int32 throw
                // OverflowException, which aborts the whole load.
                item.@Abwasserart = Int32.Parse(tnode.InnerText);
            }

            // AbwassertartWGS

            tnode = node.SelectSingleNode("ns:" + @Umweltparameter.@AbwasserartWGSPath, nsmgr);
            if (tnode != null && !string.IsNullOrEmpty(tnode.InnerText))
            {
                item.@AbwassertartWGS = Int32.Parse(tnode.InnerText);
            }

            // GWabstand

            tnode = node.SelectSingleNode("ns:" + @Umweltparameter.@GWabstandPath, nsmgr);
            if (tnode != null && !string.IsNullOrEmpty(tnode.InnerText))
            {
                item.@GWabstand = Int32.Parse(tnode.InnerText);
            }

            // Wasserschutzzone

            tnode = node.SelectSingleNode("ns:" + @Umweltparameter.@WasserschutzzonePath, nsmgr);
            if (tnode != null && !string.IsNullOrEmpty(tnode.InnerText))
            {
                item.@Wasserschutzzone = Int32.Parse(tnode.InnerText);
            }

            // Bodenart

            tnode = node.SelectSingleNode("ns:" + @Umweltparameter.@BodenartPath, nsmgr);
            if (tnode != null && !string.IsNullOrEmpty(tnode.InnerText))
            {
                item.@Bodenart = Int32.Parse(tnode.InnerText);
            }

            // The returned item has flags raised only for the elements that were found.
            return item;
        }

        /// <summary>
        /// Writes one Umweltparameter element at the writer's current position and leaves the
        /// writer open. Opening and closing the element in this method keeps the output balanced.
        /// </summary>
        public static void Save(XmlTextWriter writer, Umweltparameter u)
        {
            writer.WriteStartElement(@Umweltparameter.@RelativePath);

            // Only values that were assigned are written. For example, if only Bodenart = 2 was
            // set, the output is an Umweltparameter element holding just a Bodenart element with
            // text 2.
            if (u.AbwasserartIsSet)
            {
                writer.WriteStartElement(@Umweltparameter.@AbwasserartPath);
                // The element text comes from Int32.ToString on the raw value, not from the
                // AbwasserartFormatted string.
                writer.WriteString(u.@Abwasserart.ToString());
                writer.WriteEndElement();
            }
            if (u.AbwassertartWGSIsSet)
            {
                writer.WriteStartElement(@Umweltparameter.@AbwasserartWGSPath);
                writer.WriteString(u.@AbwassertartWGS.ToString());
                writer.WriteEndElement();
            }
            if (u.GWabstandIsSet)
            {
                writer.WriteStartElement(@Umweltparameter.@GWabstandPath);
                writer.WriteString(u.@GWabstand.ToString());
                writer.WriteEndElement();
            }
            if (u.WasserschutzzoneIsSet)
            {
                writer.WriteStartElement(@Umweltparameter.@WasserschutzzonePath);
                writer.WriteString(u.@Wasserschutzzone.ToString());
                writer.WriteEndElement();
            }
            if (u.BodenartIsSet)
            {
                writer.WriteStartElement(@Umweltparameter.@BodenartPath);
                writer.WriteString(u.@Bodenart.ToString());
                writer.WriteEndElement();
            }

            // Closes the Umweltparameter element opened at the start, including when no child was
            // written.
            writer.WriteEndElement();
        }
    }
}
