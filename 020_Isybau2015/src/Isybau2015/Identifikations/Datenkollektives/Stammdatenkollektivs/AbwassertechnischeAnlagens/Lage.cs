/*
 * Holds the location section of a wastewater installation: street and district keys and names, a
 * surface-location code, a comment and a flood-area flag. Every setter keeps the raw value, writes
 * a Formatted string and turns on an IsSet flag. LageOberflaeche also feeds a combobox value, and
 * the bool flag is formatted through ToIsybauString instead of GlobalData. Parent fixes the owning
 * installation, and the Path properties give the element names under ns:Lage.
 */
using Isybau2015.Isybau2015;
using Isybau2015.ReferenceTables.G;
using System;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
   /// <summary>
   /// Class corresponding to 'Lage' XML schema definition
   /// </summary>
   public class Lage
   {
      private int __Strassenschluessel;
      /// <summary>
      /// Each flag starts false and becomes true only through its setter, so it records whether a
      /// value was ever assigned, independent of the value itself.
      /// </summary>
      public bool StrassenschluesselIsSet { get; private set; } = false;
      private string __Strassenname;
      public bool StrassennameIsSet { get; private set; } = false;
      private int __Ortsteilschluessel;
      public bool OrtsteilschluesselIsSet { get; private set; } = false;
      private string __Ortsteilname;
      public bool OrtsteilnameIsSet { get; private set; } = false;
      private int __LageOberflaeche;
      public bool LageOberflaecheIsSet { get; private set; } = false;
      private string __KommentarLage;
      public bool KommentarLageIsSet { get; private set; } = false;
      /// <summary>
      /// A bool defaults to false, so UeberschwemmungsgebietIsSet is the only way to tell an
      /// explicit false from a value that was never assigned.
      /// </summary>
      private bool __Ueberschwemmungsgebiet;
      public bool UeberschwemmungsgebietIsSet { get; private set; } = false;
      /// <summary>
      /// Constructor
      /// </summary>
      public Lage(
      	AbwassertechnischeAnlagen parent)
      {
         Parent = parent;
   
         // This runs after Parent is assigned and after every IsSet flag has been initialised to
         // false.
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      /// <summary>
      /// Parent is fixed at construction. The constructor does not store this object into
      /// Parent.Lage, which is assigned separately.
      /// </summary>
      public AbwassertechnischeAnlagen Parent { get; private set;}
   
      /// <summary>
      /// Strassenschluessel
      /// </summary>
      public int Strassenschluessel
      {
         get
         {
            return __Strassenschluessel;
         }
         set
         {
            __Strassenschluessel = value;
            // The key is held as an int, so any leading zeros of a textual key are not kept in
            // __Strassenschluessel itself. It is formatted with length 5, and Ortsteilschluessel
            // uses 4.
            StrassenschluesselFormatted = GlobalData.ToString(value,
               5,
               true);
            StrassenschluesselIsSet = true;
         }
      }
   
      public string StrassenschluesselFormatted { get; private set;}
   
      /// <summary>
      /// Strassenname
      /// </summary>
      public string Strassenname
      {
         get
         {
            return __Strassenname;
         }
         set
         {
            __Strassenname = value;
            // Strassenname and Ortsteilname both pass 40 as the length argument.
            StrassennameFormatted = GlobalData.ToString(value,
               40);
            StrassennameIsSet = true;
         }
      }
   
      public string StrassennameFormatted { get; private set;}
   
      /// <summary>
      /// Ortsteilschluessel
      /// </summary>
      public int Ortsteilschluessel
      {
         get
         {
            return __Ortsteilschluessel;
         }
         set
         {
            __Ortsteilschluessel = value;
            OrtsteilschluesselFormatted = GlobalData.ToString(value,
               4,
               true);
            OrtsteilschluesselIsSet = true;
         }
      }
   
      public string OrtsteilschluesselFormatted { get; private set;}
   
      /// <summary>
      /// Ortsteilname
      /// </summary>
      public string Ortsteilname
      {
         get
         {
            return __Ortsteilname;
         }
         set
         {
            __Ortsteilname = value;
            OrtsteilnameFormatted = GlobalData.ToString(value,
               40);
            OrtsteilnameIsSet = true;
         }
      }
   
      public string OrtsteilnameFormatted { get; private set;}
   
      /// <summary>
      /// LageOberflaeche
      /// </summary>
      public int LageOberflaeche
      {
         get
         {
            return __LageOberflaeche;
         }
         set
         {
            __LageOberflaeche = value;
            // LageOberflaeche is formatted with length 2 and true before the combobox value is
            // derived from it.
            LageOberflaecheFormatted = GlobalData.ToString(value,
               2,
               true);
            
            // The combobox value is the trimmed formatted text, rewritten on every assignment. A
            // value put into LageOberflaecheComboBoxValue directly is therefore replaced the next
            // time LageOberflaeche is set, and it never flows back into LageOberflaeche.
            LageOberflaecheComboBoxValue = LageOberflaecheFormatted.Trim();
            LageOberflaecheIsSet = true;
         }
      }
   
      public string LageOberflaecheFormatted { get; private set;}

      /// <summary>
      /// Property for the WinForms combobox.
      /// </summary>
      public object LageOberflaecheComboBoxValue { get; set; }

      /// <summary>
      /// KommentarLage
      /// </summary>
      public string KommentarLage
      {
         get
         {
            return __KommentarLage;
         }
         set
         {
            __KommentarLage = value;
            // KommentarLage calls the overload without a length argument, like
            // AbwassertechnischeAnlagen.Kommentar.
            KommentarLageFormatted = GlobalData.ToString(value);
            KommentarLageIsSet = true;
         }
      }
   
      public string KommentarLageFormatted { get; private set;}
   
      /// <summary>
      /// Ueberschwemmungsgebiet
      /// </summary>
      public bool Ueberschwemmungsgebiet
      {
         get
         {
            return __Ueberschwemmungsgebiet;
         }
         set
         {
            __Ueberschwemmungsgebiet = value;
            // The bool is turned into text by the ToIsybauString extension rather than
            // GlobalData.ToString, and it is refreshed on each assignment like the other formatted
            // copies.
            UeberschwemmungsgebietFormatted = value.ToIsybauString();
            UeberschwemmungsgebietIsSet = true;
         }
      }
   
      public string UeberschwemmungsgebietFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'Strassenschluessel' element
      /// </summary>
      public static string StrassenschluesselPath
      {
         get
         {
            return "Strassenschluessel";
         }
      }
   
      /// <summary>
      /// XPath to 'Strassenname' element
      /// </summary>
      public static string StrassennamePath
      {
         get
         {
            return "Strassenname";
         }
      }
   
      /// <summary>
      /// XPath to 'Ortsteilschluessel' element
      /// </summary>
      public static string OrtsteilschluesselPath
      {
         get
         {
            return "Ortsteilschluessel";
         }
      }
   
      /// <summary>
      /// XPath to 'Ortsteilname' element
      /// </summary>
      public static string OrtsteilnamePath
      {
         get
         {
            return "Ortsteilname";
         }
      }
   
      /// <summary>
      /// XPath to 'LageOberflaeche' element
      /// </summary>
      public static string LageOberflaechePath
      {
         get
         {
            return "LageOberflaeche";
         }
      }
   
      /// <summary>
      /// XPath to 'KommentarLage' element
      /// </summary>
      public static string KommentarLagePath
      {
         get
         {
            return "KommentarLage";
         }
      }
   
      /// <summary>
      /// XPath to 'Ueberschwemmungsgebiet' element
      /// </summary>
      public static string UeberschwemmungsgebietPath
      {
         get
         {
            return "Ueberschwemmungsgebiet";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // The element names from the Path properties are single unprefixed steps below the
            // ns:Lage element located here.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Lage";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            return "Lage";
         }
      }
   }
}
