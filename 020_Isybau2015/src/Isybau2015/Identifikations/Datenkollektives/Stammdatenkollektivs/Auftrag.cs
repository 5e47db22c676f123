/*
 * Holds one order record of the master data collection: designations, number, identifier, date,
 * kind and the parties involved. Each setter stores the raw value, refreshes a Formatted copy and
 * turns on an IsSet flag. The static Path properties name the XML elements, and AbsolutePath
 * places Auftrag inside an ns:Auftraege container. Unlike the installation parts, its IsSet flags
 * and Parent have public setters, so outside code can clear a flag or move the order to another
 * Stammdatenkollektiv.
 */
using Isybau2015.Isybau2015;
using Isybau2015.ReferenceTables.G;
using System;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs
{
   /// <summary>
   /// Class corresponding to 'Auftrag' XML schema definition
   /// </summary>
   public class Auftrag
   {
      private string __Auftragsbezeichnung;
      /// <summary>
      /// These IsSet flags have public setters. Clearing one marks the value as unset without
      /// touching the stored value or its Formatted copy, and the next assignment through the
      /// property turns it back on.
      /// </summary>
      public bool AuftragsbezeichnungIsSet { get; set; } = false;
      private string __Auftragsnummer;
      public bool AuftragsnummerIsSet { get; set; } = false;
      private int __Auftragskennung;
      public bool AuftragskennungIsSet { get; set; } = false;
      private DateTime __Auftragsdatum;
      public bool AuftragsdatumIsSet { get; set; } = false;
      private int __Auftragsart;
      public bool AuftragsartIsSet { get; set; } = false;
      private string __Auftragnehmer;
      public bool AuftragnehmerIsSet { get; set; } = false;
      private string __Bauueberwachung;
      public bool BauueberwachungIsSet { get; set; } = false;
      private string __Qualitaetsueberwachung;
      public bool QualitaetsueberwachungIsSet { get; set; } = false;
      private string __Objektbetreuung;
      public bool ObjektbetreuungIsSet { get; set; } = false;
      /// <summary>
      /// Constructor
      /// </summary>
      public Auftrag(
      	Stammdatenkollektiv parent)
      {
         Parent = parent;
   
         // Parent is assigned before this call, so it is already available while the initializer
         // runs.
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      /// <summary>
      /// Parent has a public setter, unlike the Parent of the installation parts, so an order can
      /// be reassigned after construction.
      /// </summary>
      public Stammdatenkollektiv Parent { get; set; }
   
      public string Auftragsbezeichnung
      {
         get
         {
            return __Auftragsbezeichnung;
         }
         set
         {
            __Auftragsbezeichnung = value;
            // Auftragsbezeichnung and the four party names, Auftragnehmer, Bauueberwachung,
            // Qualitaetsueberwachung and Objektbetreuung, pass 60 as the length. Auftragsnummer
            // passes 40.
            AuftragsbezeichnungFormatted = GlobalData.ToString(value,
               60);
            AuftragsbezeichnungIsSet = true;
         }
      }
   
      public string AuftragsbezeichnungFormatted { get; private set;}
   
      public string Auftragsnummer
      {
         get
         {
            return __Auftragsnummer;
         }
         set
         {
            __Auftragsnummer = value;
            AuftragsnummerFormatted = GlobalData.ToString(value,
               40);
            AuftragsnummerIsSet = true;
         }
      }
   
      public string AuftragsnummerFormatted { get; private set;}
   
      public int Auftragskennung
      {
         get
         {
            return __Auftragskennung;
         }
         set
         {
            __Auftragskennung = value;
            // Auftragskennung passes 0 as the length argument, whereas the other int codes in this
            // program pass a positive length.
            AuftragskennungFormatted = GlobalData.ToString(value,
               0,
               true);
            AuftragskennungIsSet = true;
         }
      }
   
      public string AuftragskennungFormatted { get; private set;}
   
      public DateTime Auftragsdatum
      {
         get
         {
            return __Auftragsdatum;
         }
         set
         {
            __Auftragsdatum = value;
            // The date is formatted with IsybauDateTimeFormat.Date, whereas Baujahr on the
            // installation uses the Year format.
            AuftragsdatumFormatted = GlobalData.ToString(value,
               IsybauDateTimeFormat.Date);
            AuftragsdatumIsSet = true;
         }
      }
   
      public string AuftragsdatumFormatted { get; private set;}
   
      public int Auftragsart
      {
         get
         {
            return __Auftragsart;
         }
         set
         {
            __Auftragsart = value;
            // Auftragsart is formatted with length 1 and true, the same pattern as the other
            // single-character codes.
            AuftragsartFormatted = GlobalData.ToString(value,
               1,
               true);
            AuftragsartIsSet = true;
         }
      }
   
      public string AuftragsartFormatted { get; private set;}
   
      public string Auftragnehmer
      {
         get
         {
            return __Auftragnehmer;
         }
         set
         {
            __Auftragnehmer = value;
            AuftragnehmerFormatted = GlobalData.ToString(value,
               60);
            AuftragnehmerIsSet = true;
         }
      }
   
      public string AuftragnehmerFormatted { get; private set;}
   
      public string Bauueberwachung
      {
         get
         {
            return __Bauueberwachung;
         }
         set
         {
            __Bauueberwachung = value;
            BauueberwachungFormatted = GlobalData.ToString(value,
               60);
            BauueberwachungIsSet = true;
         }
      }
   
      public string BauueberwachungFormatted { get; private set;}
   
      public string Qualitaetsueberwachung
      {
         get
         {
            return __Qualitaetsueberwachung;
         }
         set
         {
            __Qualitaetsueberwachung = value;
            QualitaetsueberwachungFormatted = GlobalData.ToString(value,
               60);
            QualitaetsueberwachungIsSet = true;
         }
      }
   
      public string QualitaetsueberwachungFormatted { get; private set;}
   
      public string Objektbetreuung
      {
         get
         {
            return __Objektbetreuung;
         }
         set
         {
            __Objektbetreuung = value;
            ObjektbetreuungFormatted = GlobalData.ToString(value,
               60);
            ObjektbetreuungIsSet = true;
         }
      }
   
      public string ObjektbetreuungFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'Auftragsbezeichnung' element
      /// </summary>
      public static string AuftragsbezeichnungPath
      {
         get
         {
            return "Auftragsbezeichnung";
         }
      }
   
      /// <summary>
      /// XPath to 'Auftragsnummer' element
      /// </summary>
      public static string AuftragsnummerPath
      {
         get
         {
            return "Auftragsnummer";
         }
      }
   
      /// <summary>
      /// XPath to 'Auftragskennung' element
      /// </summary>
      public static string AuftragskennungPath
      {
         get
         {
            return "Auftragskennung";
         }
      }
   
      /// <summary>
      /// XPath to 'Auftragsdatum' element
      /// </summary>
      public static string AuftragsdatumPath
      {
         get
         {
            return "Auftragsdatum";
         }
      }
   
      /// <summary>
      /// XPath to 'Auftragsart' element
      /// </summary>
      public static string AuftragsartPath
      {
         get
         {
            return "Auftragsart";
         }
      }
   
      /// <summary>
      /// XPath to 'Auftragnehmer' element
      /// </summary>
      public static string AuftragnehmerPath
      {
         get
         {
            return "Auftragnehmer";
         }
      }
   
      /// <summary>
      /// XPath to 'Bauueberwachung' element
      /// </summary>
      public static string BauueberwachungPath
      {
         get
         {
            return "Bauueberwachung";
         }
      }
   
      /// <summary>
      /// XPath to 'Qualitaetsueberwachung' element
      /// </summary>
      public static string QualitaetsueberwachungPath
      {
         get
         {
            return "Qualitaetsueberwachung";
         }
      }
   
      /// <summary>
      /// XPath to 'Objektbetreuung' element
      /// </summary>
      public static string ObjektbetreuungPath
      {
         get
         {
            return "Objektbetreuung";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // RelativePath is just "Auftrag", while this path passes through ns:Auftraege. A
            // relative selection therefore has to start from the Auftraege element, not from
            // Stammdatenkollektiv.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:Auftraege/ns:Auftrag";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            return "Auftrag";
         }
      }
   }
}
