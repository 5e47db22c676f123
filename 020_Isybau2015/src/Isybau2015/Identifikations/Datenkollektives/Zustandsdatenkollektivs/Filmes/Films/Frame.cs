/*
 * Holds the frame range of a film: a frame rate and the start and end frame numbers. Each is
 * stored with a Formatted copy and an IsSet flag that its setter turns on. Parent ties the range
 * to its Film, and the Path properties locate the element at ns:Frame directly under ns:Film.
 */
using Isybau2015.Isybau2015;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films
{
   /// <summary>
   /// Class corresponding to 'Frame' XML schema definition
   /// </summary>
   public class Frame
   {
      private int __fps;
      /// <summary>
      /// The lower-case name fps is used the same way for the field, the flag, the formatted copy
      /// and the path property, so any renaming must keep all four in step.
      /// </summary>
      public bool fpsIsSet { get; private set; } = false;
      private int __Start;
      public bool StartIsSet { get; private set; } = false;
      private int __Ende;
      public bool EndeIsSet { get; private set; } = false;
      /// <summary>
      /// Constructor
      /// </summary>
      public Frame(
      	Film parent)
      {
         Parent = parent;
   
         // This runs after Parent is assigned and after all three IsSet flags have been
         // initialised to false.
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      public Film Parent { get; private set;}
   
      /// <summary>
      /// fps
      /// </summary>
      public int fps
      {
         get
         {
            return __fps;
         }
         set
         {
            __fps = value;
            // fps passes 3 as its length, matching values of up to three digits, such as 25 or
            // 120.
            fpsFormatted = GlobalData.ToString(value, 3,
               true);
            fpsIsSet = true;
         }
      }
   
      public string fpsFormatted { get; private set;}
   
      /// <summary>
      /// Start
      /// </summary>
      public int Start
      {
         get
         {
            return __Start;
         }
         set
         {
            __Start = value;
            // Start and Ende pass 10, which is the digit count of int.MaxValue (2147483647), so
            // every non-negative frame number has at most that many digits.
            StartFormatted = GlobalData.ToString(value, 10,
               true);
            StartIsSet = true;
         }
      }
   
      public string StartFormatted { get; private set;}
   
      /// <summary>
      /// Ende
      /// </summary>
      public int Ende
      {
         get
         {
            return __Ende;
         }
         set
         {
            __Ende = value;
            // Ende is stored independently of Start; neither setter compares the two values.
            EndeFormatted = GlobalData.ToString(value, 10,
               true);
            EndeIsSet = true;
         }
      }
   
      public string EndeFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'fps' element
      /// </summary>
      public static string fpsPath
      {
         get
         {
            return "fps";
         }
      }
   
      /// <summary>
      /// XPath to 'Start' element
      /// </summary>
      public static string StartPath
      {
         get
         {
            return "Start";
         }
      }
   
      /// <summary>
      /// XPath to 'Ende' element
      /// </summary>
      public static string EndePath
      {
         get
         {
            return "Ende";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // Frame is a single child of ns:Film with no container element in between, unlike
            // Offset.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:Filme/ns:Film/ns:Frame";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            return "Frame";
         }
      }
   }
}
