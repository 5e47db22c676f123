/*
 * Builds the labelled row band of a sewage longitudinal section and holds the style and placement
 * rules for its rows. The RowDimensions constructor loads the shared styles from the registry and
 * then creates one row object per band line. Initialize asks the COM wrapper for the table row's
 * position and size and stacks the rows downward from there. It then draws the band title, the
 * divider, one bottom line per row and the row captions in a single transaction. The row objects
 * then place their own values with the three text methods of SingleSewageRow, using the TopLeft
 * that Initialize gave them.
 */
using Bricscad.ApplicationServices;
using Interop.C123YardXRXLib;
using Microsoft.Win32;
using BrameFen.Networks;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Geometry = Teigha.Geometry;
using IEntity = Teigha.DatabaseServices.Entity;
using IPolyline = Teigha.DatabaseServices.Polyline;

namespace BrameFen.CADModels.LSection
{
   public class RowDimensions
   {
      /// <summary>
      /// Array order is the top-to-bottom order of the band, because Initialize stacks the rows in
      /// index order.
      /// </summary>
      public SingleSewageRow[]           Rows;
      /// <summary>
      /// Set only by Initialize, so it stays null until Initialize runs.
      /// </summary>
      private C123InteropWrapper.COM123CADWrapper wrapper;

      /// <summary>
      /// Sum of all row heights, computed in Initialize.
      /// </summary>
      public double  TotalHeight { get; private set; }
      public Point2d TopLeft     { get; private set; }

      private double SewageHeaderOffset   { get; set; }

      private double SewageHeaderTextSize { get; set; }


      /// <summary>
      /// RefreshFromRegistry has to run first, because each row constructor builds its Style from
      /// one of the static styles it loads.
      /// </summary>
      public RowDimensions(Document doc)
      {
         SingleSewageRow.RefreshFromRegistry(doc);
         Rows = new SingleSewageRow[]{new RowShaftName(doc)
         ,
         new RowShaftDepth(doc),
         new RowShaftSMPHeight(doc),
         new RowShaftRAP(doc),
         new RowPipeLength(doc),
         new RowPipeData(doc),
         new RowPipeSlope(doc)
         };
         
      }

      

      

      public void Initialize(Document doc, SewageNetwork network,
         C123InteropWrapper.COM123CADWrapper ls, CreatedObjectsIdsList created)
      {
         // Headers are skipped when the description column is 1 unit wide or less. The entities
         // are still created and then erased, so every later position stays the same.
         bool doNotCreateHeaders = !(ls.Sect.DescriptionLength > 1);

         wrapper = ls;

         SewageHeaderOffset = 5;

         SewageHeaderTextSize = SingleSewageRow.HeaderStyle.TextHeight;

         var sectionLength      = wrapper.Sect.DescriptionLength;
         var rightRectangleSize = wrapper.Sect.TailLength;

         string label = "ABWASSER - " + network.Name;

         // Selects the table row that belongs to this network before the section is updated and
         // the row dimensions are read.
         string rowId = ls.Sect.GetSewageRow(network.Id);

         ls.SectTableRow.SetTableRow(rowId);
         ls.Sect.Update();
         C123COMPoint3d topLeft;
         double         dx, dy, dz;

         wrapper.SectTableRow.GetDimensions(out topLeft, out dx, out dy, out dz);

         TopLeft = new Point2d(topLeft.dX, topLeft.dY);
         // Row content starts right of the description column. For example, topLeft (100, 50) with
         // DescriptionLength 40 gives x = 140.
         var mainTopLeft = new Point2d(topLeft.dX + sectionLength, topLeft.dY);


         double currentOffset = 0;
         // Stacks the rows downward. With heights 10 and 8 and top Y 50, row 0 starts at Y 50, row
         // 1 at Y 40, and currentOffset ends at 18.
         for (int i = 0; i < Rows.Length; i++)
         {
            var pos = TopLeft.Add(new Vector2d(SewageHeaderOffset, currentOffset));
            Rows[i].TopLeft = new Point2d(mainTopLeft.X, mainTopLeft.Y - currentOffset);
            currentOffset += Rows[i].Style.RowHeight;
         }

         TotalHeight = currentOffset;
         // Passes the band's top Y and its total height to the adjust helper of the
         // created-objects list.
         created.Adjust.UpdateRowHeight(TopLeft.Y, TotalHeight);

         // Every band entity is created in this one transaction and is committed only at the end.
         using (var tw = doc.StartTransaction())
         {
            var hd = tw.CreateEntity<MText>("123_LSchnitt_KSOpt_LS_Texte");
            hd.Contents      = label;
            hd.TextHeight    = SewageHeaderTextSize;


            // Title is placed at half the band height, inside the strip between the left edge and
            // the divider at SewageHeaderOffset. It is then written along the Y axis.
            var headerPosition = new Point2d(TopLeft.X + SewageHeaderOffset / 2 + hd.TextHeight / 2, TopLeft.Y - TotalHeight / 2);
            if (doNotCreateHeaders)
               hd.Erase();
            else
               created.AddRange(hd.Id);

            var pars = new CADMTextHelper.MTextParameters
            {
               TextAlignment = CADMTextHelper.TextAlignment.BottomMiddle
            };
            CADMTextHelper.AlignWithVector(hd, headerPosition.FromCADPoint(), MyUtilities.Geometry.Vector2d.YAxis,
               pars);

            var headerll = tw.CreateEntity<Line>("123_Lschnitt_KSOpt_LS_Objekte");
            // Vertical divider between the title strip and the row captions, running the full band
            // height.
            headerll.StartPoint = TopLeft.Add(new Vector2d(SewageHeaderOffset, 0)).GetAs3d();
            headerll.EndPoint   = headerll.StartPoint.Add(new Vector3d(0, -TotalHeight, 0));

            if (doNotCreateHeaders)
               headerll.Erase();
            else
               created.AddRange(headerll.Id);

            for (int shRowsCount = 0; shRowsCount < Rows.Length; shRowsCount++)
            {
               var         singleSpace = Rows[shRowsCount];
               // Bottom line of each row. It starts at the divider, or at the left edge when there
               // are no headers, and always ends at TopLeft.X + dx. For example, X 100, dx 300 and
               // offset 5 give a line from 105 to 400.
               Point3d horizontalPipeStartPoint = new Point3d(TopLeft.X + (doNotCreateHeaders ? 0:SewageHeaderOffset), singleSpace.TopLeft.Y - singleSpace.Style.RowHeight, 0);
               var ll = tw.CreateEntity<Line>("123_Lschnitt_KSOpt_LS_Objekte");
               ll.StartPoint = horizontalPipeStartPoint;
               ll.EndPoint   = ll.StartPoint.Add(new Geometry.Vector3d(dx - (doNotCreateHeaders ? 0:SewageHeaderOffset), 0, 0));
               created.AddRange(ll.Id);
               
               var  hst     = singleSpace.Header;
               MText headerm = tw.CreateEntity<MText>("123_Lschnitt_KSOpt_LS_Objekte");
               headerm.Contents   = hst;
               headerm.TextHeight = singleSpace.Style.TextHeight;

               var pars2 = new CADMTextHelper.MTextParameters
               {
                  TextAlignment = CADMTextHelper.TextAlignment.LeftMiddle
               };
               // Caption sits right of the divider, with a gap equal to the title text height, at
               // the row's vertical center.
               var mtextpos = new Point2d(TopLeft.X+SewageHeaderOffset + hd.TextHeight, singleSpace.TopLeft.Y - singleSpace.Style.RowHeight / 2);
               CADMTextHelper.AlignWithVector(headerm, mtextpos.FromCADPoint(), Vector2d.XAxis.FromCADVector(),
                  pars2);
               // Only the caption is erased here; the row line was already kept above.
               if (doNotCreateHeaders)
                  headerm.Erase();
               else
                  created.AddRange(headerm.Id);
            }

            tw.Commit();
         }
        
         

      }
   }

/// <summary>
/// Base class for one band row. Its four static styles are shared by all rows and are replaced by
/// each call to RefreshFromRegistry.
/// </summary>
public abstract class SingleSewageRow
{
   public static RegistryStyle ShaftStyle     { get; private set; }
   public static RegistryStyle ShaftNameStyle { get; private set; }
   public static RegistryStyle HeaderStyle    { get; private set; }
   public static RegistryStyle PipeStyle      { get; private set; }

   public abstract SewageRowType Type { get;  }

   public RegistryStyle  Style    { get; }


   public Point2d       TopLeft           { get; set; }
   public Point2d       HeaderPosition    { get; set; }

   public string Header { get; protected set; } = "";

   protected Document doc { get; }

   public static int DecimalCount { get; protected set; } = 2;
   /// <summary>
   /// A null style falls back to ShaftStyle, which is null until RefreshFromRegistry has run.
   /// </summary>
   public SingleSewageRow(Document d, RegistryStyle style = null)
   {
      doc   = d;
      Style = new RegistryStyle(style ?? ShaftStyle);
   }

   public static void RefreshFromRegistry(Document doc)
   {
      ShaftStyle     = new RegistryStyle(doc, "_Prop_Station_");
      HeaderStyle    = new RegistryStyle(doc, "_Title_");
      PipeStyle      = new RegistryStyle(doc, "_Vert_Slope_");
      ShaftNameStyle = new RegistryStyle(doc, "_Terr_Descr_");
      // Falls back to 2 when the value is missing or unreadable. The int cast truncates, so a
      // stored 3.7 gives 3.
      DecimalCount = (int)   ( GetRegistryDouble("Int_Prop_Station_Row_Precision") ?? 2);


   }

   /// <summary>
   /// Default for rows that show no shaft value; shaft rows override it.
   /// </summary>
   public virtual string GetTextShaft(SewageElements.Shaft se)
   {
      return "";
   }

   public virtual string GetTextPipe(SewageElements.Shaft start, SewageElements.Pipe p, SewageElements.Shaft end)
   {
      return "";
   }

   /// <summary>
   /// Returns null for a missing key, a missing value, an unparseable string or any exception.
   /// </summary>
   protected static double? GetRegistryDouble(string key)
   {
      try
      {
         using RegistryKey subKey   = Registry.CurrentUser.OpenSubKey(@"Software\talnorio\LSect");
         string?           valueStr = subKey?.GetValue(key)?.ToString();
         if (valueStr != null && System.DoubleHelper.TryParseDoubleInvariant(valueStr, out double result))
            return result;
         return null;
      }
      catch (Exception)
      {
         return null;
      }
   }

   /// <summary>
   /// Draws a short tick down from the row top at the station and centers the text vertically in
   /// the row below it. With RowHeight 10 and TextHeight 4, horizOffset is 3, so the text spans 3
   /// to 7 below the top and the tick is 1.8 long.
   /// </summary>
   public void TextOnStationHorizontal(TransactionWrapper tw, double station, string s, CreatedObjectsIdsList created)
   {
      var horizOffset = (Style.RowHeight - Style.TextHeight) / 2;
      var vertOffset = horizOffset * 0.6;
      Line tick = tw.CreateEntity<Line>("123_Lschnitt_KSOpt_LS_Objekte");
      tick.StartPoint = TopLeft.Add(Vector2d.XAxis * station).To3d();
      tick.EndPoint   = tick.StartPoint.Add(Vector3d.YAxis * -vertOffset);

      MText textM = tw.CreateEntity<MText>("123_LSchnitt_KSOpt_LS_Texte");
      textM.Contents = s;

      if (Style.TextStyleId.HasValue)
         textM.TextStyleId = Style.TextStyleId.Value;
      textM.Color      = Style.Color;
      textM.TextHeight = Style.TextHeight;
      var pars = new CADMTextHelper.MTextParameters
      {
         TextAlignment = CADMTextHelper.TextAlignment.TopMiddle
      };
      Point2d StBoxRightSideTextCenter = tick.StartPoint.To2d().Add(Vector2d.YAxis * -horizOffset);
      CADMTextHelper.AlignWithVector(textM, StBoxRightSideTextCenter.FromCADPoint(), Vector2d.XAxis.FromCADVector(), pars);
      
      // Registered through the station-adjusted path, unlike TextOnStationVertical.
      created.AddRangeAdjusted(tw, station, tick, textM);
   }


   /// <summary>
   /// Draws a full-height tick and text written along the Y axis, anchored at half the row height
   /// and shifted by the style's text offsets.
   /// </summary>
   public void TextOnStationVertical(TransactionWrapper tw, double station, string s, CreatedObjectsIdsList created, bool isOnRightSide = false)
   {

      Line tick = tw.CreateEntity<Line>("123_Lschnitt_KSOpt_LS_Objekte");
      tick.StartPoint = TopLeft.Add(Vector2d.XAxis * station).To3d();
      tick.EndPoint   = tick.StartPoint.Add(Vector3d.YAxis * -Style.RowHeight);

      MText textM = tw.CreateEntity<MText>("123_LSchnitt_KSOpt_LS_Texte");
      textM.Contents = s;

      if (Style.TextStyleId.HasValue)
         textM.TextStyleId = Style.TextStyleId.Value;
      textM.Color      = Style.Color;
      textM.TextHeight = Style.TextHeight;

      var pars = new CADMTextHelper.MTextParameters
      {
         TextAlignment = CADMTextHelper.TextAlignment.BottomMiddle
      };

      var point = tick.StartPoint.To2d().Add(Vector2d.YAxis * -Style.RowHeight / 2);
      point = point.Add(new Geometry.Vector2d(Style.TextOffsetX,Style.TextOffsetY));
      CADMTextHelper.AlignWithVector(textM, point.FromCADPoint(), Vector2d.YAxis.FromCADVector(), pars);

      if (isOnRightSide)
      {
         // Moves the text by -2*TextOffsetX + TextHeight in X. For example, TextOffsetX 2 and
         // TextHeight 3 move it 1 unit left.
         var offsetToRight = new Geometry.Vector2d(-Style.TextOffsetX * 2+Style.TextHeight,0);
         var moveMatrix = Matrix3d.Displacement(offsetToRight.To3d());
         textM.TransformBy(moveMatrix);
      }

      created.AddRange(tick.Id,textM.Id);
   }


   /// <summary>
   /// Marks a span with full-height ticks at start and end and centers the text between them. For
   /// example, start 10 and end 30 place it at station 20.
   /// </summary>
   public void TextBetweenStation(TransactionWrapper tw, double start, double end, string s, CreatedObjectsIdsList created)
   {
      Line ms = tw.CreateEntity<Line>("123_Lschnitt_KSOpt_LS_Objekte");
      ms.StartPoint = TopLeft.Add(Vector2d.XAxis * start).To3d();
      ms.EndPoint   = ms.StartPoint.Add(Vector3d.YAxis * -Style.RowHeight);
      Line me = tw.CreateEntity<Line>("123_Lschnitt_KSOpt_LS_Objekte");
      me.StartPoint = TopLeft.Add(Vector2d.XAxis * end).To3d();
      me.EndPoint   = me.StartPoint.Add(Vector3d.YAxis * -Style.RowHeight);
      MText textM = tw.CreateEntity<MText>("123_LSchnitt_KSOpt_LS_Texte");
      textM.Contents = s;
      if (Style.TextStyleId.HasValue)
         textM.TextStyleId = Style.TextStyleId.Value;
      textM.Color      = Style.Color;
      textM.TextHeight = Style.TextHeight;

      var pars = new CADMTextHelper.MTextParameters
      {
         TextAlignment = CADMTextHelper.TextAlignment.TopMiddle
      };
      // A vertical offset of (RowHeight - TextHeight)/2 below the row top with top alignment
      // centers the text vertically in the row.
      Point2d relMidPoint = TopLeft.Add(new Vector2d((start+end)/2, -(Style.RowHeight-Style.TextHeight)/2));
      CADMTextHelper.AlignWithVector(textM, relMidPoint.FromCADPoint(), Vector2d.XAxis.FromCADVector(), pars);
      created.AddRangeAdjusted(tw, start,ms,me,textM);
   }
}
}
