/*
 * Holds the rehabilitation section of a wastewater installation: the ArtMassnahme code with its
 * formatted copy and IsSet flag, and a list of Massnahme entries. Parent fixes the owning
 * installation, and the Path properties place the section at ns:Sanierung.
 */
using Isybau2015.Isybau2015;
using Isybau2015.ReferenceTables.G;
using System.Collections.Generic;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
   /// <summary>
   /// Class corresponding to 'Sanierung' XML schema definition
   /// </summary>
   public class Sanierung
   {
      private int __ArtMassnahme;
      public bool ArtMassnahmeIsSet { get; private set; } = false;
      /// <summary>
      /// The property initializer runs before the constructor body, so the list already exists when
      /// PropertiesInitializer is called. The private setter keeps callers adding entries instead
      /// of replacing the list.
      /// </summary>
      public List<Sanierungs.Massnahme> Massnahmes { get; private set; } = new List<Sanierungs.Massnahme>();
      /// <summary>
      /// Constructor
      /// </summary>
      public Sanierung(
      	AbwassertechnischeAnlagen parent)
      {
         Parent = parent;
   
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      public AbwassertechnischeAnlagen Parent { get; private set;}
   
      /// <summary>
      /// ArtMassnahme
      /// </summary>
      public int ArtMassnahme
      {
         get
         {
            return __ArtMassnahme;
         }
         set
         {
            __ArtMassnahme = value;
            // ArtMassnahme is formatted with length 1 and true, like the single-character codes
            // Objektart and Status.
            ArtMassnahmeFormatted = GlobalData.ToString(value,
               1,
               true);
            ArtMassnahmeIsSet = true;
         }
      }
   
      public string ArtMassnahmeFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'ArtMassnahme' element
      /// </summary>
      public static string ArtMassnahmePath
      {
         get
         {
            return "ArtMassnahme";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // Sanierung sits directly under ns:AbwassertechnischeAnlage, matching the Parent type.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Sanierung";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            return "Sanierung";
         }
      }
   }
}
