/*
 * Holds one wastewater installation record of the master data collection. Each scalar value is
 * kept in a private backing field. Its setter also stores a formatted string copy and turns on an
 * IsSet flag, so readers can tell assigned values from defaults and can use the formatted text
 * directly. The child parts Lage, Umweltparameter, Geometrie, Sanierung and the Dokuments list
 * hang off the record, and Auswahlelement carries the part that is specific to Kante or Knoten.
 * Static Path properties give the XML element names, and AbsolutePath and RelativePath locate the
 * record itself.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Isybau2015;
using Isybau2015.ReferenceTables.G;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs
{
   /// <summary>
   /// The debugger shows the raw Objektbezeichnung and Objektart property values, not their
   /// formatted copies.
   /// </summary>
   [DebuggerDisplay("Name {Objektbezeichnung} , typ {Objektart}")]
   public class AbwassertechnischeAnlagen
   {
      /// <summary>
      /// Objektart codes (G100).
      /// </summary>
      public static class Objektarts
      {
         /// <summary>
         /// Two code values for Objektart. Nothing in the Objektart setter compares against them,
         /// so any int can still be stored there.
         /// </summary>
         public const int Pipe = 1;
         public const int Shaft = 2;
      }
      /// <summary>
      /// Ortseigene Identifikationsnummer
      /// </summary>
      private string __Objektbezeichnung;
      /// <summary>
      /// Every IsSet flag starts false, and only the matching property setter turns it true, even
      /// when the assigned value is null or equal to the type's default. The setters are private
      /// and nothing in the class sets a flag back to false.
      /// </summary>
      public bool ObjektbezeichnungIsSet { get; private set; } = false;
      private int __Objektart;
      public bool ObjektartIsSet { get; private set; } = false;
      private string __AlteObjektbezeichnung;
      public bool AlteObjektbezeichnungIsSet { get; private set; } = false;
      private string __LISA_GUID;
      public bool LISA_GUIDIsSet { get; private set; } = false;
      private int __ReihenfolgeID;
      public bool ReihenfolgeIDIsSet { get; private set; } = false;
      private int __Status;
      public bool StatusIsSet { get; private set; } = false;
      private DateTime __Baujahr;
      public bool BaujahrIsSet { get; private set; } = false;
      private string __Entwaesserungsart;
      public bool EntwaesserungsartIsSet { get; private set; } = false;
      private string __Kommentar;
      public bool KommentarIsSet { get; private set; } = false;
		/// <summary>
		/// Constructor
		/// </summary>
		public AbwassertechnischeAnlagen(Stammdatenkollektiv parent)
		{
			// Parent is assigned before the initializer call, so it is already in place when that
			// call runs.
			Parent = parent;

			// Dokuments is still null while this call runs, because its list is only created by
			// the statement after it.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");

			// Any Collections are initialized here
         Dokuments = new List<Dokument>();
		}

		public Stammdatenkollektiv Parent { get; set; }

		/// <summary>
		/// Ortseigene Identifikationsnummer
		/// </summary>
		public virtual string Objektbezeichnung
		{
			get
			{
				return __Objektbezeichnung;
			}
			set
			{
				__Objektbezeichnung = value;
				// The formatted copy is recomputed on every assignment, so it always follows the
				// last value set through this property. The length argument passed for this field
				// is 30.
				ObjektbezeichnungFormatted = GlobalData.ToString(value,
				30);
				ObjektbezeichnungIsSet = true;
			}
		}

		public string ObjektbezeichnungFormatted { get; private set; }

		public int Objektart
		{
			get
			{
				return __Objektart;
			}
			set
			{
				__Objektart = value;
				// Int codes are formatted with a length and true; Objektart and Status use length
				// 1, ReihenfolgeID uses 6.
				ObjektartFormatted = GlobalData.ToString(value,
				1,
				true);

            // The combobox value is the formatted text with surrounding whitespace removed, so it
            // is rewritten every time Objektart is set. Assigning ObjektartComboBoxValue directly
            // does not change Objektart, its formatted copy or its IsSet flag.
            ObjektartComboBoxValue = ObjektartFormatted.Trim();
            ObjektartIsSet = true;
			}
		}

		public string ObjektartFormatted { get; private set; }

		/// <summary>
		/// Property for the WinForms combobox.
		/// </summary>
		public object ObjektartComboBoxValue { get; set; }

		public string AlteObjektbezeichnung
		{
			get
			{
				return __AlteObjektbezeichnung;
			}
			set
			{
				__AlteObjektbezeichnung = value;
				// AlteObjektbezeichnung passes the same length 30 as Objektbezeichnung.
				AlteObjektbezeichnungFormatted = GlobalData.ToString(value,
				30);
				AlteObjektbezeichnungIsSet = true;
			}
		}

		public string AlteObjektbezeichnungFormatted { get; private set; }

		public string LISA_GUID
		{
			get
			{
				return __LISA_GUID;
			}
			set
			{
				__LISA_GUID = value;
				// LISA_GUID passes 32 as its length argument.
				LISA_GUIDFormatted = GlobalData.ToString(value,
				32);
				LISA_GUIDIsSet = true;
			}
		}

		public string LISA_GUIDFormatted { get; private set; }

		public int ReihenfolgeID
		{
			get
			{
				return __ReihenfolgeID;
			}
			set
			{
				__ReihenfolgeID = value;
				// ReihenfolgeID passes 6 and true, a wider length than the single-character codes
				// Objektart and Status.
				ReihenfolgeIDFormatted = GlobalData.ToString(value,
				6,
				true);
				ReihenfolgeIDIsSet = true;
			}
		}

		public string ReihenfolgeIDFormatted { get; private set; }

		public int Status
		{
			get
			{
				return __Status;
			}
			set
			{
				__Status = value;
				StatusFormatted = GlobalData.ToString(value,
				1,
				true);
            // As with Objektart, the combobox value is refreshed from the trimmed formatted text
            // on each assignment and overwrites whatever was put there directly.
            StatusComboBoxValue = StatusFormatted.Trim();
            StatusIsSet = true;
			}
		}

		public string StatusFormatted { get; private set; }

		/// <summary>
		/// Property for the WinForms combobox.
		/// </summary>
		public object StatusComboBoxValue { get; set; }

		public DateTime Baujahr
		{
			get
			{
				return __Baujahr;
			}
			set
			{
				__Baujahr = value;
				// Baujahr is a full DateTime but is formatted with IsybauDateTimeFormat.Year,
				// unlike Auftrag.Auftragsdatum, which uses the Date format.
				BaujahrFormatted = GlobalData.ToString(value,
				IsybauDateTimeFormat.Year);
				BaujahrIsSet = true;
			}
		}

		public string BaujahrFormatted { get; private set; }

		public string Entwaesserungsart
		{
			get
			{
				return __Entwaesserungsart;
			}
			set
			{
				__Entwaesserungsart = value;
				// Entwaesserungsart is a string code formatted with length 2.
				EntwaesserungsartFormatted = GlobalData.ToString(value,
				2);
				EntwaesserungsartIsSet = true;
			}
		}

		public string EntwaesserungsartFormatted { get; private set; }

		public string Kommentar
		{
			get
			{
				return __Kommentar;
			}
			set
			{
				__Kommentar = value;
				// Kommentar calls the overload without a length argument, unlike the other strings
				// of this class and unlike Dokument.Kommentar, which passes 0.
				KommentarFormatted = GlobalData.ToString(value);
				KommentarIsSet = true;
			}
		}

		public string KommentarFormatted { get; private set; }

		/// <summary>
		/// GetSubtypeString in AbwasserExtensions casts this to Kante or Knoten and returns null
		/// when it is neither, or when it is null. It also returns null when KantenTyp is outside
		/// 0..3 or KnotenTyp is outside 0..2, and only then looks up G200 or G300.
		/// </summary>
		public virtual AbwassertechnischeAnlagens.Objektarts.IObjektChild Auswahlelement { get; set; }

		/// <summary>
		/// The child part properties have public setters and are not created by the constructor, so
		/// they stay null until assigned.
		/// </summary>
		public Lage Lage { get; set; }

		public Umweltparameter Umweltparameter { get; set; }

		public Geometrie Geometrie { get; set; }

		public Sanierung Sanierung { get; set; }

		/// <summary>
		/// The private setter makes callers add documents to this list instead of replacing it, and
		/// the constructor creates it empty.
		/// </summary>
		public IList<Dokument> Dokuments{ get; private set;}

		/// <summary>
		/// XPath to 'Objektbezeichnung' element
		/// </summary>
		public static string ObjektbezeichnungPath
		{
			get
			{
				return "Objektbezeichnung";
			}
		}

		/// <summary>
		/// XPath to 'Objektart' element
		/// </summary>
		public static string ObjektartPath
		{
			get
			{
				return "Objektart";
			}
		}

		/// <summary>
		/// XPath to 'AlteObjektbezeichnung' element
		/// </summary>
		public static string AlteObjektbezeichnungPath
		{
			get
			{
				return "AlteObjektbezeichnung";
			}
		}

		/// <summary>
		/// XPath to 'LISA_GUID' element
		/// </summary>
		public static string LISA_GUIDPath
		{
			get
			{
				// The XML element name contains a hyphen, which a C# identifier cannot, so the
				// property name uses an underscore while the path keeps the hyphen.
				return "LISA-GUID";
			}
		}

		/// <summary>
		/// XPath to 'ReihenfolgeID' element
		/// </summary>
		public static string ReihenfolgeIDPath
		{
			get
			{
				return "ReihenfolgeID";
			}
		}

		/// <summary>
		/// XPath to 'Status' element
		/// </summary>
		public static string StatusPath
		{
			get
			{
				return "Status";
			}
		}

		/// <summary>
		/// XPath to 'Baujahr' element
		/// </summary>
		public static string BaujahrPath
		{
			get
			{
				return "Baujahr";
			}
		}

		/// <summary>
		/// XPath to 'Entwaesserungsart' element
		/// </summary>
		public static string EntwaesserungsartPath
		{
			get
			{
				return "Entwaesserungsart";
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
				// The ns: prefix has to be bound to the schema namespace in the resolver that
				// evaluates this XPath, since XPath 1.0 element names without a prefix match no
				// namespace.
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage";
			}
		}

		/// <summary>
		/// XPath
		/// </summary>
		public static string RelativePath
		{
			get
			{
				// Unlike AbsolutePath, this is a single unprefixed step, the last element of
				// AbsolutePath.
				return "AbwassertechnischeAnlage";
			}
		}
   }
}
