/*
 * Holds one offset entry of a film: two frame numbers, TcFrameNr and MPEGFrameNr. Each is stored
 * with a Formatted copy and an IsSet flag that its setter turns on. The Path properties locate the
 * entry at ns:Offset inside an ns:Offsets container under ns:Film.
 */
using Isybau2015.Isybau2015;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films
{
   /// <summary>
   /// Class corresponding to 'Offset' XML schema definition
   /// </summary>
   public class Offset
   {
      private int __TcFrameNr;
      /// <summary>
      /// Both flags start false and only their own setter turns them true, so one number can be set
      /// while the other is not.
      /// </summary>
      public bool TcFrameNrIsSet { get; private set; } = false;
      private int __MPEGFrameNr;
      public bool MPEGFrameNrIsSet { get; private set; } = false;
      /// <summary>
      /// Constructor
      /// </summary>
      public Offset(
      	Film parent)
      {
         Parent = parent;
   
         PropertiesInitializer.InitializeAll(this, "", "Formatted");
      }
   
      /// <summary>
      /// Parent is the Film itself, although in the XML the Offset element sits inside an Offsets
      /// container between them.
      /// </summary>
      public Film Parent { get; private set;}
   
      /// <summary>
      /// TcFrameNr
      /// </summary>
      public int TcFrameNr
      {
         get
         {
            return __TcFrameNr;
         }
         set
         {
            __TcFrameNr = value;
            // Both frame numbers pass 10 and true, the same as Frame.Start and Frame.Ende, so any
            // non-negative int has at most that many digits.
            TcFrameNrFormatted = GlobalData.ToString(value, 10,
               true);
            TcFrameNrIsSet = true;
         }
      }
   
      public string TcFrameNrFormatted { get; private set;}
   
      /// <summary>
      /// MPEGFrameNr
      /// </summary>
      public int MPEGFrameNr
      {
         get
         {
            return __MPEGFrameNr;
         }
         set
         {
            __MPEGFrameNr = value;
            MPEGFrameNrFormatted = GlobalData.ToString(value, 10,
               true);
            MPEGFrameNrIsSet = true;
         }
      }
   
      public string MPEGFrameNrFormatted { get; private set;}
   
      /// <summary>
      /// XPath to 'TcFrameNr' element
      /// </summary>
      public static string TcFrameNrPath
      {
         get
         {
            return "TcFrameNr";
         }
      }
   
      /// <summary>
      /// XPath to 'MPEGFrameNr' element
      /// </summary>
      public static string MPEGFrameNrPath
      {
         get
         {
            return "MPEGFrameNr";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string AbsolutePath
      {
         get
         {
            // Because of the Offsets step, RelativePath "Offset" selects entries only when it is
            // evaluated from the Offsets element, not from Film.
            return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:Filme/ns:Film/ns:Offsets/ns:Offset";
         }
      }
   
      /// <summary>
      /// XPath
      /// </summary>
      public static string RelativePath
      {
         get
         {
            return "Offset";
         }
      }
   }
}
