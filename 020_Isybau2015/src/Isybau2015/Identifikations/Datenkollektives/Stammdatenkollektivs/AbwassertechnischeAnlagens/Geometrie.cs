/*
 * Holds the geometry section of a wastewater installation: descriptive strings, the GeoObjektart
 * code, two accuracy classes, the data source, a comment and a coordinate reference system name.
 * It also carries a GeometrieDaten object with the geometry data itself. Each scalar setter stores
 * the raw value, refreshes a Formatted copy and turns on its IsSet flag, while GeometrieDaten is a
 * plain property with neither. Parent ties the section to its owning installation, and the static
 * Path properties map each value to its XML element under ns:Geometrie.
 */
using Isybau2015.Isybau2015;
using Isybau2015.ReferenceTables.G;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
   /// <summary>
   /// Class corresponding to 'Geometrie' XML schema definition
   /// </summary>
   public class Geometrie
   {
      private string __VorlaeufigeBezeichnung;
      /// <summary>
      /// All IsSet flags start false and turn true only through the matching setter. Their setters
      /// are private, so only this class can change them.
      /// </summary>
      public bool VorlaeufigeBezeichnungIsSet { get; private set; } = false;
      private int __GeoObjektart;
      public bool GeoObjektartIsSet { get; private set; } = false;
      private string __GeoObjekttyp;
      public bool GeoObjekttypIsSet { get; private set; } = false;
      private string __Lagegenauigkeitsklasse;
      public bool LagegenauigkeitsklasseIsSet { get; private set; } = false;
      private string __Hoehengenauigkeitsklasse;
      public bool HoehengenauigkeitsklasseIsSet { get; private set; } = false;
      private string __Datenherkunft;
      public bool DatenherkunftIsSet { get; private set; } = false;
      private string __Kommentar;
      public bool KommentarIsSet { get; private set; } = false;
      private string __CRSLage;
      public bool CRSLageIsSet { get; private set; } = false;
      /// <summary>
      /// Constructor
      /// </summary>
      public Geometrie(
      	AbwassertechnischeAnlagen parent)
      {
         Parent = parent;
   
         // This runs after Parent is assigned and after the property initializers have put every
         // IsSet flag at false.
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      /// <summary>
      /// Parent is fixed at construction. The constructor does not link this object into
      /// Parent.Geometrie, which is assigned separately through its public setter.
      /// </summary>
      public AbwassertechnischeAnlagen Parent { get; private set;}
   
      /// <summary>
      /// VorlaeufigeBezeichnung
      /// </summary>
      public string VorlaeufigeBezeichnung
      {
         get
         {
            return __VorlaeufigeBezeichnung;
         }
         set
         {
            __VorlaeufigeBezeichnung = value;
            // VorlaeufigeBezeichnung passes 30 as its length, the same as CRSLage and as
            // Objektbezeichnung on the owner.
            VorlaeufigeBezeichnungFormatted = GlobalData.ToString(value,
               30);
            VorlaeufigeBezeichnungIsSet = true;
         }
      }
   
      public string VorlaeufigeBezeichnungFormatted { get; private set;}
   
      /// <summary>
      /// GeoObjektart
      /// </summary>
      public int GeoObjektart
      {
         get
         {
            return __GeoObjektart;
         }
         set
         {
            __GeoObjektart = value;
            // GeoObjektart is the only int here. Like the other int codes in this program, it is
            // formatted with a length, here 2, followed by true.
            GeoObjektartFormatted = GlobalData.ToString(value,
               2,
               true);
            GeoObjektartIsSet = true;
         }
      }
   
      public string GeoObjektartFormatted { get; private set;}
   
      /// <summary>
      /// GeoObjekttyp
      /// </summary>
      public string GeoObjekttyp
      {
         get
         {
            return __GeoObjekttyp;
         }
         set
         {
            __GeoObjekttyp = value;
            // GeoObjekttyp is held as a string but formatted with length 1.
            GeoObjekttypFormatted = GlobalData.ToString(value,
               1);
            GeoObjekttypIsSet = true;
         }
      }
   
      public string GeoObjekttypFormatted { get; private set;}
   
      /// <summary>
      /// Lagegenauigkeitsklasse
      /// </summary>
      public string Lagegenauigkeitsklasse
      {
         get
         {
            return __Lagegenauigkeitsklasse;
         }
         set
         {
            __Lagegenauigkeitsklasse = value;
            // Lagegenauigkeitsklasse and Hoehengenauigkeitsklasse both pass 4 as the length
            // argument.
            LagegenauigkeitsklasseFormatted = GlobalData.ToString(value,
               4);
            LagegenauigkeitsklasseIsSet = true;
         }
      }
   
      public string LagegenauigkeitsklasseFormatted { get; private set;}
   
      /// <summary>
      /// Hoehengenauigkeitsklasse
      /// </summary>
      public string Hoehengenauigkeitsklasse
      {
         get
         {
            return __Hoehengenauigkeitsklasse;
         }
         set
         {
            __Hoehengenauigkeitsklasse = value;
            HoehengenauigkeitsklasseFormatted = GlobalData.ToString(value,
               4);
            HoehengenauigkeitsklasseIsSet = true;
         }
      }
   
      public string HoehengenauigkeitsklasseFormatted { get; private set;}
   
      /// <summary>
      /// Datenherkunft
      /// </summary>
      public string Datenherkunft
      {
         get
         {
            return __Datenherkunft;
         }
         set
         {
            __Datenherkunft = value;
            // Datenherkunft passes 40, the same length as the document name and source in
            // Dokument.
            DatenherkunftFormatted = GlobalData.ToString(value,
               40);
            DatenherkunftIsSet = true;
         }
      }
   
      public string DatenherkunftFormatted { get; private set;}
   
      /// <summary>
      /// Kommentar
      /// </summary>
      public string Kommentar
      {
         get
         {
            return __Kommentar;
         }
         set
         {
            __Kommentar = value;
            // Kommentar passes 0 as its length, the same as Dokument.Kommentar.
            KommentarFormatted = GlobalData.ToString(value,
               0);
            KommentarIsSet = true;
         }
      }
   
      public string KommentarFormatted { get; private set;}

		/// <summary>
		/// GeometrieDaten has no IsSet flag and no formatted copy, so callers cannot tell an
		/// explicit assignment from its default the way the flags allow for the other values.
		/// </summary>
		public Geometries.Geometriedaten GeometrieDaten { get; set; }
   
      public string CRSLage
      {
         get
         {
            return __CRSLage;
         }
         set
         {
            __CRSLage = value;
            // CRSLage follows the same pattern as the other strings: raw value, formatted copy
            // with length 30, then the flag.
            CRSLageFormatted = GlobalData.ToString(value,
               30);
            CRSLageIsSet = true;
         }
      }
   
      public string CRSLageFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'VorlaeufigeBezeichnung' element
      /// </summary>
      public static string VorlaeufigeBezeichnungPath
      {
         get
         {
            return "VorlaeufigeBezeichnung";
         }
      }
   
      /// <summary>
      /// XPath to 'GeoObjektart' element
      /// </summary>
      public static string GeoObjektartPath
      {
         get
         {
            return "GeoObjektart";
         }
      }
   
      /// <summary>
      /// XPath to 'GeoObjekttyp' element
      /// </summary>
      public static string GeoObjekttypPath
      {
         get
         {
            return "GeoObjekttyp";
         }
      }
   
      /// <summary>
      /// XPath to 'Lagegenauigkeitsklasse' element
      /// </summary>
      public static string LagegenauigkeitsklassePath
      {
         get
         {
            return "Lagegenauigkeitsklasse";
         }
      }
   
      /// <summary>
      /// XPath to 'Hoehengenauigkeitsklasse' element
      /// </summary>
      public static string HoehengenauigkeitsklassePath
      {
         get
         {
            return "Hoehengenauigkeitsklasse";
         }
      }
   
      /// <summary>
      /// XPath to 'Datenherkunft' element
      /// </summary>
      public static string DatenherkunftPath
      {
         get
         {
            return "Datenherkunft";
         }
      }
   
      /// <summary>
      /// XPath to 'Kommentar' element
      /// </summary>
      public static string KommentarPath
      {
         get
         {
            return "Kommentar";
         }
      }
   
      /// <summary>
      /// XPath to 'CRSLage' element
      /// </summary>
      public static string CRSLagePath
      {
         get
         {
            return "CRSLage";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // Every Path here is one unprefixed step. They are meant to be evaluated relative to
            // the ns:Geometrie element located by this absolute path.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            return "Geometrie";
         }
      }
   }
}
