/*
 * Holds one document reference attached to a wastewater installation: a name, a file name, a
 * source and a comment. Each is stored with a formatted copy and an IsSet flag that its setter
 * turns on. Parent points back to the owning AbwassertechnischeAnlagen and can only be set by the
 * constructor. The static Path properties name the XML elements, and AbsolutePath places Dokument
 * directly under AbwassertechnischeAnlage.
 */
using Isybau2015.Isybau2015;
using Isybau2015.ReferenceTables.G;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
   /// <summary>
   /// Class corresponding to 'Dokument' XML schema definition
   /// </summary>
   public class Dokument
   {
      private string __Dokumentname;
      /// <summary>
      /// These flags start false and only the matching setter turns them true, whatever value is
      /// assigned, including null.
      /// </summary>
      public bool DokumentnameIsSet { get; private set; } = false;
      private string __Dateiname;
      public bool DateinameIsSet { get; private set; } = false;
      private string __Dokumentquelle;
      public bool DokumentquelleIsSet { get; private set; } = false;
      private string __Kommentar;
      public bool KommentarIsSet { get; private set; } = false;
      /// <summary>
      /// Constructor
      /// </summary>
      public Dokument(
      	AbwassertechnischeAnlagen parent)
      {
         Parent = parent;
   
         // This runs after Parent is set and after the property initializers have put every IsSet
         // flag at false.
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      /// <summary>
      /// The owning installation is fixed at construction. The constructor does not add this
      /// document to Parent.Dokuments, so that list has to be filled separately.
      /// </summary>
      public AbwassertechnischeAnlagen Parent { get; private set;}
   
      /// <summary>
      /// Dokumentname
      /// </summary>
      public string Dokumentname
      {
         get
         {
            return __Dokumentname;
         }
         set
         {
            __Dokumentname = value;
            // Dokumentname and Dokumentquelle both pass 40 as the length argument, while Dateiname
            // passes 255.
            DokumentnameFormatted = GlobalData.ToString(value,
               40);
            DokumentnameIsSet = true;
         }
      }
   
      public string DokumentnameFormatted { get; private set;}
   
      public string Dateiname
      {
         get
         {
            return __Dateiname;
         }
         set
         {
            __Dateiname = value;
            DateinameFormatted = GlobalData.ToString(value,
               255);
            DateinameIsSet = true;
         }
      }
   
      public string DateinameFormatted { get; private set;}
   
      public string Dokumentquelle
      {
         get
         {
            return __Dokumentquelle;
         }
         set
         {
            __Dokumentquelle = value;
            DokumentquelleFormatted = GlobalData.ToString(value,
               40);
            DokumentquelleIsSet = true;
         }
      }
   
      public string DokumentquelleFormatted { get; private set;}
   
      public string Kommentar
      {
         get
         {
            return __Kommentar;
         }
         set
         {
            __Kommentar = value;
            // Kommentar passes 0 as the length, whereas AbwassertechnischeAnlagen.Kommentar calls
            // the overload without any length.
            KommentarFormatted = GlobalData.ToString(value,
               0);
            KommentarIsSet = true;
         }
      }
   
      public string KommentarFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'Dokumentname' element
      /// </summary>
      public static string DokumentnamePath
      {
         get
         {
            return "Dokumentname";
         }
      }
   
      /// <summary>
      /// XPath to 'Dateiname' element
      /// </summary>
      public static string DateinamePath
      {
         get
         {
            return "Dateiname";
         }
      }
   
      /// <summary>
      /// XPath to 'Dokumentquelle' element
      /// </summary>
      public static string DokumentquellePath
      {
         get
         {
            return "Dokumentquelle";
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
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // The path ends in ns:Dokument directly under ns:AbwassertechnischeAnlage, matching
            // the Parent type.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Dokument";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            // An unprefixed single step, for selecting Dokument children of an
            // AbwassertechnischeAnlage element.
            return "Dokument";
         }
      }
   }
}
