/*
 * Base class for drawing sewer pipes into the CAD database inside an open transaction. The
 * constructor stores the shared helpers (transaction data, colors, linetypes, text sizes, damage
 * filter, created-entity registry) and loads the linetypes and the three attribute blocks that the
 * helpers insert. Subclasses implement DrawPipe and DrawDamages and call the protected helpers
 * here: a direction arrow, the data block at the pipe's length midpoint, and the BCA and BCC
 * station blocks. Each helper adds its entity to the block table record in Tr, registers it with
 * CreatedEntities and puts it on a layer chosen by LayerManager. The blocks must be in the drawing
 * before a reference to them is created.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.ReferenceTables.G;
using MyUtilities.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs;
using CadPlugin.Inventories.DataDrawers.Damages;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Drawers.PipeDrawers;
using CadPlugin.Inventories.Linetypes;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.Shafts;

namespace CadPlugin.Inventories.Drawers
{
    internal abstract class PipeDrawer
    {
        /// <summary>
        /// Block names looked up in the drawing's block table when references are created, and
        /// loaded from the block folder in the constructor.
        /// </summary>
        public static readonly string BlockNameBCA = "Anschlusspunkt_Rohr_BCA";
        public static readonly string BlockNameBCC = "Rohr_Knickpunkt_BCC";
        public static readonly string BlockNamePipeMiddle = "Rohr_Daten";

        public PipeDrawer(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype, DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawIn3d)
        {
            Tr = data;
            ColorManager = pipeColor;
            DamageTextManager = dmgText;
            PipeLinetypeManager = pipeLinetype;
            DamageFilter = damageFilter;
            TextSize = textDef;
            CreatedEntities = createdEntities;
            IsDrawn3d = drawIn3d;

            // Linetypes and blocks are loaded only while IsInitialized is false, so the loading
            // runs once for each drawer object.
            if (!IsInitialized)
            {
                IsInitialized = true;

                LinetypeManager.LoadLinetypes(data.Tr, data.Db);

                // Fixed local folder that holds the block definitions; it must contain the three
                // named blocks before CreateBlockReference can place them.
                string blockPath = @"C:\Program Files\Common Files\TALNORIO Blöcke\";

                CADBlockHelper.LoadBlockFromOutside(data.Db, blockPath, BlockNameBCA);
                CADBlockHelper.LoadBlockFromOutside(data.Db, blockPath, BlockNameBCC);
                CADBlockHelper.LoadBlockFromOutside(data.Db, blockPath, PipeDrawer.BlockNamePipeMiddle);
            }

            // Arrows are on by default; callers switch them off through the public IsArrowDrawn
            // setter.
            this.IsArrowDrawn = true;
        }

        public bool DrawDamagePipe { get; set; } = true;

        public bool IsDrawn3d { get; private set; }
        /// <summary>
        /// Subclasses that draw real 3D geometry override this; the base class reports false.
        /// </summary>
        public virtual bool IsDrawnVisual3d { get => false; }

        /// <summary>
        /// Damage weight for highest damage.
        /// </summary>
        public LineWeight PipeHighestDamageWeight { get; set; } = LineWeight.LineWeight050;
        /// <summary>
        /// Damage weight for thick damage line.
        /// </summary>
        public LineWeight PipeDamageLineWeight { get; set; } = LineWeight.LineWeight120;
        /// <summary>
        /// Damage weight for other damages.
        /// </summary>
        public LineWeight PipeDamageWeight { get; set; } = LineWeight.LineWeight080;

        /// <summary>
        /// Per-instance guard for the one-time loading of linetypes and blocks in the constructor.
        /// </summary>
        private bool IsInitialized = false;

        /// <summary>
        /// Stays null until SetSingleLineDrawer is called, so subclasses must check it or set it
        /// before use.
        /// </summary>
        protected PipeSingleLineDrawer singleLineDrawer = null;

        public void SetSingleLineDrawer(PipeSingleLineDrawer singleDrawer)
        {
            // A null drawer is rejected, so once set the field is never cleared through this
            // method.
            if (singleDrawer == null)
                throw new ArgumentNullException("SingleLine drawer can't be null!");

            this.singleLineDrawer = singleDrawer;
        }

        public bool IsArrowDrawn { get; set; }

        public PipeLinetype PipeLinetypeManager { get; private set; }
        public abstract bool DrawPipeLabel { get; }

        /// <summary>
        /// Draws a filled, tapering arrow of 1.5 × diameter, centred on the pipe's 2D midpoint and
        /// pointing from the start toward the end.
        /// </summary>
        protected virtual void DrawArrow(Pipe pipe)
        {
            var polyArrow = new Polyline();

            Tr.Btr.AppendEntity(polyArrow);
            Tr.Tr.AddNewlyCreatedDBObject(polyArrow, true);

            polyArrow.Color = ColorManager.ObjectColor.GetObjectColor();

            double diameter = pipe.Diameter;
            double firstWidth = diameter * 0.8;
            double arrowLength = diameter * 1.5;

            Vector3d pipeVector = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
            Vector2d pipeVector2d = pipeVector.GetAs2d();
            Vector2d unitVector = pipeVector2d.GetUnitVector();

            // Shift runs from the start point to half the pipe length minus half the arrow. For
            // example, a 10-unit pipe along X with a 0.2 diameter gives a 0.3 arrow from x = 4.85
            // to x = 5.15.
            Vector2d shift = unitVector.Multiply(pipeVector2d.Length / 2).Subtract(unitVector.Multiply(arrowLength / 2));
            Point2d newStartPoint = pipe.StartPoint.GetAs2d().Add(shift);
            Point2d newEndPoint = newStartPoint.Add(unitVector.Multiply(arrowLength));

            // Both vertices go in at index 0, so the start point ends up as vertex 0 with width
            // 0.8 × diameter, tapering to 0 at the end point, which forms the tip.
            polyArrow.AddVertexAt(0, newEndPoint.ToCADPoint(), 0, 0, 0);
            polyArrow.AddVertexAt(0, newStartPoint.ToCADPoint(), 0, firstWidth, 0);

            this.CreatedEntities.AddPipeEntity(polyArrow, false);

            string layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser);

            polyArrow.Layer = layerName;
            // The arrow sits at the mean height of the two pipe ends.
            polyArrow.Elevation = (pipe.StartPoint.Z + pipe.EndPoint.Z) / 2;
        }

        /// <summary>
        /// Returns the point and unit direction at half the polyline's length, and writes the full
        /// 3D length into totalLength.
        /// </summary>
        public PositionVector FindMiddle(List<Point3d> points, ref double totalLength)
        {
            var vector = new PositionVector();
            var vectors = new List<Vector3d>();
            var lengths = new List<double>();

            // One segment for each consecutive pair of points; with fewer than two points,
            // totalLength stays 0 and a fresh PositionVector is returned.
            for (int i = 0; i < points.Count - 1; ++i)
            {
                Point3d point = points[i];

                Vector3d pointVector = point.GetVectorTo(points[i + 1]);
                lengths.Add(pointVector.Length);

                vectors.Add(pointVector);
            }

            totalLength = lengths.Sum();
            double midHalfLength = totalLength / 2;

            double sum = 0;
            for (int i = 0; i < points.Count - 1; ++i)
            {
                double midDiff = midHalfLength - sum;
                double currentLength = lengths[i];

                // The first segment whose length covers the remaining distance holds the midpoint.
                // For points (0,0,0),(4,0,0),(4,6,0) the total is 10 and half is 5: segment 0 (4)
                // is passed, then 1 ≤ 6 gives (4,1,0) heading +Y.
                if (midDiff <= currentLength)
                {
                    vector = new PositionVector();
                    vector.Direction = vectors[i].GetUnitVector();

                    Point3d point = points[i];
                    vector.Position = point.Add(vector.Direction.Multiply(midDiff));
                    break;
                }

                sum += lengths[i];
            }

            return vector;
        }

        /// <summary>
        /// Inserts the pipe data block at the length midpoint of points, filling its attributes
        /// from the master data, inspection and shaft data. Returns null when fewer than two points
        /// are given.
        /// </summary>
        public BlockReference DrawMiddleBlock(Pipe p, List<Point3d> points)
        {
            if (points.Count < 2)
                return null;

            double length = 0;

            PositionVector mid = this.FindMiddle(points, ref length);

            var s = p.Abwasser;

            var point = mid.Position.ToCADPoint();

            var values = new Dictionary<string, string>();
            values.Add("NAME", s.Objektbezeichnung);
            values.Add("STATUS", $"{s.Status} - {G105.Instance.GetValue(p.Abwasser.Status.ToString())}");
            string owner = s != null ? SewageObjectHelpers.GetOwner(s) : null;
            if (owner != null) values.Add("BETREIBER", owner);

            var ourIns = p?.Inspizierte?.OptischeInspektion?.Inspektionsdatum;
            var ustrIns = p?.InspizierteUpstream?.OptischeInspektion?.Inspektionsdatum;

            // The inspection date is left empty when neither this pipe nor its upstream inspection
            // has a date.
            var insFormat = "";

            if (ourIns != null && ustrIns != null)
            {
                // Takes the later of the two inspection dates; when they are equal, the upstream
                // one is used.
                if (ourIns.Value.CompareTo(ustrIns) > 0)
                    insFormat = p.Inspizierte.OptischeInspektion.InspektionsdatumFormatted;
                else
                    insFormat = p.InspizierteUpstream.OptischeInspektion.InspektionsdatumFormatted;
            }
            else if (ourIns != null || ustrIns != null)
            {
                if (ourIns != null)
                    insFormat = p.Inspizierte.OptischeInspektion.InspektionsdatumFormatted;
                else
                    insFormat = p.InspizierteUpstream.OptischeInspektion.InspektionsdatumFormatted;
            }

            values.Add("DATE-INSP", insFormat);
            values.Add("ART", p.Abwasser.Entwaesserungsart);
            var kante = (Kante)p.Abwasser.Auswahlelement;
            values.Add("TYPE", G200.Instance.GetValue(kante.KantenTyp.ToString()));
            string funktion = "";
            // The function attribute is read from the element type that matches KantenTyp 0–3; any
            // other type value leaves it empty.
            switch (kante.KantenTyp)
            {
                case 0:
                    var haltung = (Haltung)kante.Auswahlelement;
                    var func = haltung?.HaltungsFunktion;
                    if (func != null)
                    {
                        funktion = $"{func} - {G201.Instance.GetValue(func.ToString())}";
                    }
                    break;
                case 1:
                    var leitung = (Leitung)kante.Auswahlelement;
                    var funcLe = leitung?.LeitungsFunktion;
                    if (funcLe != null)
                    {
                        funktion = $"{funcLe} - {G202.Instance.GetValue(funcLe.ToString())}";
                    }
                    break;
                case 2:
                    var rinne = (Rinne)kante.Auswahlelement;
                    var funcRinne = rinne?.RinnenFunktion;
                    if (funcRinne != null)
                    {
                        funktion = $"{funcRinne} - {G203.Instance.GetValue(funcRinne.ToString())}";
                    }
                    break;
                case 3:
                    var ger = (Gerinne)kante.Auswahlelement;
                    var funcGer = ger?.GerinnerFunktion;
                    if (funcGer != null)
                    {
                        funktion = $"{funcGer} - {G204.Instance.GetValue(funcGer.ToString())}";
                    }
                    break;
            }
            values.Add("FUNKTION", funktion);

            // The profile attribute is added only when a profile exists, so the block keeps its
            // default value otherwise.
            if (kante.Profil != null)
            {
                string profileVal = $"{kante.Profil.Profilart} - {G205.Instance.GetValue(kante.Profil.Profilart.ToString())}";
                values.Add("PROFIL-ART", profileVal);
            }
            // 3D length is the summed polyline length from FindMiddle, with three decimals; the 2D
            // length below is the plan distance between the shaft centres, with two decimals.
            values.Add("3D-LAENGE", length.ToStringInvariant(3));

            Shaft startShaft = null, endShaft = null;
            // 2D length is written only when both end shafts are found.
            if (p.GetStartEndShaft(ref startShaft, ref endShaft))
            {
                double length2d = startShaft.Center.GetAs2d().GetVectorTo(endShaft.Center.GetAs2d()).Length;
                values.Add("2D-LAENGE", length2d.ToStringInvariant(2));
            }

            var color = this.ColorManager.ObjectColor.GetObjectColor();

            // Only the NAME attribute gets the object color.
            var colors = new Dictionary<string, Color>();
            colors.Add("NAME", color);

            Teigha.Geometry.Point3d position = point;

            BlockReference br = CADBlockHelper.CreateBlockReference(Tr.Tr, Tr.Bt, Tr.Btr, PipeDrawer.BlockNamePipeMiddle, position, values, colors);

            // Text size is applied after creation, so it overrides the block's own attribute
            // heights.
            CADBlockHelper.SetAttributesTextSize(br, Tr.Tr, TextSize.PipeTextSize, null);

            this.CreatedEntities.AddPipeEntity(br, false);

            // The block goes on the same main data layer as the arrow.
            string layerName = LayerManager.Instance.GetMainDataLayer(p.Abwasser);
            br.Layer = layerName;
            return br;
        }

        /// <summary>
        /// Draws Anschlusspunkt with datapackage data.
        /// </summary>
        protected void InsertBlockBCA(DamageStation st, Pipe pipe, SingleDamage dmg, PositionVector pos)
        {
            var dicAttributes = new Dictionary<string, string>();
            dicAttributes.Add("HOEHE", pos.Position.Z.ToStringInvariant(2));
            dicAttributes.Add("TYPE", "BCA");

            // The explicit cast throws when dmg is not a SingleDamagePipe. A missing rZustand
            // gives "Stutzen" and "Geschlossen", because only the value "A" selects "Abzweiger"
            // and "Offen".
            var rzus = ((SingleDamagePipe)dmg).rZustand;
            string portType = rzus?.Charakterisierung1 == "A" ? "Abzweiger" : "Stutzen";
            if (portType == null) portType = "";
            dicAttributes.Add("ARTANSCHLUSS", portType);

            var connStatus = rzus?.Charakterisierung2 == "A" ? "Offen" : "Geschlossen";
            var chanType = "NOT SET";
            // Channel type comes from the pipe's own inspection when it holds a Rohrleitung with
            // base data; otherwise from the upstream inspection; otherwise it is empty.
            var rGrund = (pipe.Inspizierte?.OptischeInspektion?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)?.RGrunddaten?.Kanalart;
            if (rGrund == null)
            {
                rGrund = (pipe.InspizierteUpstream?.OptischeInspektion?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)?.RGrunddaten?.Kanalart ?? "";
            }
            chanType = rGrund;

            dicAttributes.Add("ART", chanType);
            dicAttributes.Add("CH2", connStatus);
            // A missing Q1 gives an empty diameter.
            dicAttributes.Add("DURCHMESSER", dmg.Q1?.Trim() ?? "");
            // Unlike DrawMiddleBlock, the pipe's own inspection date wins whenever present, with
            // no comparison to the upstream date.
            var date = pipe.Inspizierte?.OptischeInspektion?.InspektionsdatumFormatted;
            if (date == null)
                date = pipe.InspizierteUpstream?.OptischeInspektion?.InspektionsdatumFormatted;
            dicAttributes.Add("DATE-INSP", date ?? "");

            var insPos = pos.Position;

            var br = CADBlockHelper.CreateBlockReference(Tr.Tr, Tr.Bt, Tr.Btr, BlockNameBCA, insPos.ToCADPoint(), dicAttributes, null);
            CADBlockHelper.SetAttributesTextSize(br, Tr.Tr, TextSize.PipeTextSize, null);

            this.CreatedEntities.AddPipeEntity(br, false);

            var layer = LayerManager.Instance.GetStatusDataLayer(pipe.Abwasser);
            // Station blocks go on the station layer of the status data layers, not on the main
            // data layer.
            br.Layer = layer.Station;
        }

        /// <summary>
        /// Inserts the bend-point block at pos, with its height, bend directions, angle and
        /// inspection date.
        /// </summary>
        protected void InsertBlockBCC(DamageStation st, Pipe pipe, SingleDamage dmg, PositionVector pos)
        {
            var dicAttributes = new Dictionary<string, string>();
            dicAttributes.Add("HOEHE", pos.Position.Z.ToStringInvariant(2));
            dicAttributes.Add("TYPE", "BCC");

            var ch1 = dmg.Ch1?.Trim() ?? "";
            var ch2 = dmg.Ch2?.Trim() ?? "";

            string ch1Type = "";
            string ch2Type = "";
            // Only "A" and "B" map to a direction; any other code, including an empty one, leaves
            // the attribute empty.
            switch (ch1)
            {
                case "A": ch1Type = "Links"; break;
                case "B": ch1Type = "Rechts"; break;
            }

            switch (ch2)
            {
                case "A": ch2Type = "Oben"; break;
                case "B": ch2Type = "Unten"; break;
            }

            dicAttributes.Add("CH1", ch1Type);
            dicAttributes.Add("CH2", ch2Type);
            // The angle is passed on as the raw trimmed Q1 text.
            dicAttributes.Add("WINKEL", dmg.Q1?.Trim() ?? "");

            var date = pipe.Inspizierte?.OptischeInspektion?.InspektionsdatumFormatted;
            if (date == null)
                date = pipe.InspizierteUpstream?.OptischeInspektion?.InspektionsdatumFormatted;
            dicAttributes.Add("DATE-INSP", date ?? "");

            var insPos = pos.Position;

            var br = CADBlockHelper.CreateBlockReference(Tr.Tr, Tr.Bt, Tr.Btr, BlockNameBCC, insPos.ToCADPoint(), dicAttributes, null);
            CADBlockHelper.SetAttributesTextSize(br, Tr.Tr, TextSize.PipeTextSize, null);

            this.CreatedEntities.AddPipeEntity(br, false);

            var layer = LayerManager.Instance.GetStatusDataLayer(pipe.Abwasser);
            br.Layer = layer.Station;
        }

        public abstract void DrawDamages(Pipe pipe);
        public abstract void DrawPipe(Pipe pipe);

        public TransactionData Tr { get; private set; }
        public SewageObjectColorManager ColorManager { get; private set; }
        public DamageTextDrawer DamageTextManager { get; private set; }
        public DamageDrawerFilter DamageFilter { get; private set; }
        public TextSizeDefinitions TextSize { get; private set; }
        public InventoryManager.CreatedCADEntities CreatedEntities { get; private set; }
    }
}
