/*
 * Defines the concrete band rows. Each one sets its caption and base style and turns a shaft or a
 * pipe into display text, with numbers rounded to the shared DecimalCount. Shaft rows override
 * GetTextShaft and pipe rows override GetTextPipe. RowShaftRAP instead offers separate inlet and
 * outlet texts.
 */
using System;
using BrameFen.SewageElements;
using static BrameFen.CADModels.LSection.SingleSewageRow;

namespace BrameFen.CADModels.LSection;

/// <summary>
/// Uses ShaftNameStyle and shows the shaft's name unformatted.
/// </summary>
internal class RowShaftName : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.ShaftName;

   public RowShaftName(Bricscad.ApplicationServices.Document doc) : base(doc, ShaftNameStyle)
   {
      Header    = "Schachtname";
   }

   public override string GetTextShaft(Shaft se)
   {
      return se.Name;
   }
}
internal class RowShaftDepth : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.Depth;
   public RowShaftDepth(Bricscad.ApplicationServices.Document doc) : base(doc, ShaftStyle)
   {
      Header = "Schachttiefe (m)";
   }

   public override string GetTextShaft(Shaft se)
   {
      
      var text = se.TotalDepth.ToStringInvariant(DecimalCount);
      return text;
   }
}


internal class RowShaftSMPHeight : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.SMP;
   public RowShaftSMPHeight(Bricscad.ApplicationServices.Document doc) : base(doc, ShaftStyle)
   {
      Header = "Sohlhöhe Schacht (m)";
   }

   public override string GetTextShaft(Shaft se)
   {
      // Shows the Z value of the shaft's CenterSMP point.
      var text = se.CenterSMP.Z.ToStringInvariant(DecimalCount);
      return text;
   }
}

internal class RowPipeLength : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.PipeLength2d;
   public RowPipeLength(Bricscad.ApplicationServices.Document doc) : base(doc, PipeStyle)
   {
      var baseText = "Länge 2D ";
      
      Header = baseText + "(m)";
   }
   
   public override string GetTextPipe(Shaft start, Pipe p, Shaft end)
   {
      // Horizontal distance only: Z is dropped before measuring. For example, (0,0,5) to (3,4,2)
      // gives 5.00.
      var vec = start.CenterSMP.GetVectorTo(end.CenterSMP);
      var vec2d = vec.GetAs2d();
      var length = vec2d.Length;
      var text = length.ToStringInvariant(DecimalCount);
      return text;
   }



}

internal class RowPipeData : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.PipeData;
   public RowPipeData(Bricscad.ApplicationServices.Document doc) : base(doc, PipeStyle)
   {
      Header = "Nennweite/Material";
   }

   public override string GetTextPipe(Shaft start, Pipe p, Shaft end)
   {
      // Diameter is scaled by 1000 and truncated, so 0.25 gives 250 and 0.2999 gives 299.
      var text = $"{CadPlugin.Sewage.Pipe3dProfiles.PipeProfileIsybauConverter.ToShortString(p.Profile, false)}"
      + $" {((int)(p.Diameter * 1000)).ToString()} {p.Material}";
      return text;
   }
}



internal class RowPipeSlope : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.PipeSlope;
   public RowPipeSlope(Bricscad.ApplicationServices.Document doc) : base(doc, PipeStyle)
   {
      Header     = "Gefälle (‰)";
   }

   public override string GetTextPipe(Shaft start, Pipe p, Shaft end)
   {
      // Shown per mille, so a ratio of 0.005 gives 5.00 with two decimals.
      double ratio = p.GetCurrentSlopeRatio();
      var    str   = (ratio * 1000).ToStringInvariant(DecimalCount);
      return str;
   }
}

/// <summary>
/// Does not override GetTextShaft, so the base method returns an empty string. Callers use
/// GetTextPipeOut or GetTextPipeIn instead.
/// </summary>
internal class RowShaftRAP : SingleSewageRow
{
   public override SewageRowType Type => SewageRowType.RAP;
   public RowShaftRAP(Bricscad.ApplicationServices.Document d) : base(d, ShaftStyle)
   {
      Header     = "Sohlhöhe Haltung (m)";

   }
   public string GetTextPipeOut(Shaft se)
   {
      
      return se.PipeOutHeight.ToStringInvariant(DecimalCount);
   }
   public string GetTextPipeIn(Shaft se)
   {
      return se.PipeInHeight.ToStringInvariant(DecimalCount);
   }
}
