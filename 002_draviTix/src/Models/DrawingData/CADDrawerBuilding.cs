/*
 * Draws one building into the drawing within a transaction. DrawHatch builds the outline polyline
 * from the source segments and tries to fill it with a hatch. DrawText places the house number
 * label and cross-links the text, polyline and hatch through extension data. DrawText reads the
 * polyline and hatch fields that DrawHatch sets, so DrawHatch has to run first on the same
 * instance. Created entity ids are written back onto the CADBuilding, and the new entities are
 * handed to the caller's collection.
 */
using SharedUtilities.Geometry.PointCheck;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using _draviTix.CADHelpers;
using _draviTix.Models.Drawing.Drawers;
using _draviTix.Models.DrawingData.Drawers;

namespace _draviTix.Models.DrawingData
{
    internal class CADDrawerBuilding
    {
        private TransactionWrapper tw;
        private ItemDefinition definition;
        private ItemDefinition definitionText;
        private ItemDefinition guide;
        private CADBuilding building;

        /// <summary>
        /// DrawHatch and DrawText fill these in. hatch stays null when the outline could not be
        /// hatched, and DrawText checks for that before linking it.
        /// </summary>
        private Polyline polyline;
        private Hatch hatch;
        private MText text;

        public CADDrawerBuilding(TransactionWrapper tw, ItemDefinition definition, ItemDefinition definitionText, ItemDefinition guide, CADBuilding building)
        {
            this.tw = tw;
            this.definition = definition;
            this.definitionText = definitionText;
            this.guide = guide;
            this.building = building;
        }

        public void DrawHatch(CreatedEntitiesCollection collection)
        {
            definition.VerifyLayerExists(tw.Doc);
            // An empty hatch is created first and passed to TryCreateHatch, which returns a hatch
            // to use or null when the outline cannot be hatched.
            hatch = tw.CreateEntity<Hatch>();
            polyline = PolylineDrawer.Create(tw, definition.LayerName, definition.Color, building.Source.Segments);
            building.PolylinedId = polyline.Id;
            hatch = HatchHelper.TryCreateHatch(tw, polyline.Id, definition.HatchColor, hatch);
            if (hatch != null)
            {
                // Puts the fill slightly below the outline and below the label, which DrawText
                // raises by 0.1.
                hatch.Elevation = -0.01;
                building.HatchId = hatch.Id;
                hatch.Layer = this.definition.LayerNameHatch;
                XDataHelper.SaveNASId(hatch, tw, building.Source);
            }
            else
            {
                // On failure the outline is still kept. With the separation option on, it is moved
                // to the invalid-polyline layer so it can be found apart from valid outlines.
                if (MyCommands.SeparateInvalidPolylines)
                {
                    definition.VerifyPolylineErrorLayerExists(tw.Doc);
                    polyline.Layer = definition.LayerNameInvalidPolyline;
                }
                if (MyCommands.WriteLog) MyLog.MyTraceSource.Warning($"Invalid points for building. '{building.Id}'");
            }
            collection.Add(polyline);
            collection.Add(hatch);

            // The outline is tagged with the source object's NAS id whether or not hatching
            // succeeded.
            XDataHelper.SaveNASId(polyline, tw, building.Source);
        }

        public void DrawText(CreatedEntitiesCollection collection, bool debug = false)
        {
            string houseNumber = null, parcelNumber = null; MyUtilities.Geometry.Point3d? middlePoint = null; double angle = 0;
            // GetNumber fills in the house and parcel numbers, an optional label position and a
            // rotation. A false result means no label is drawn.
            var success = building.Source.GetNumber(ref houseNumber, ref parcelNumber, ref middlePoint, ref angle);
            if (success == false) return;
            // Without a given position, the label goes 1.5 units from the outline's start toward
            // its mid-length point. For a start of (0,0) and a mid-length point of (4,3), the unit
            // direction is (0.8,0.6), so in plan the label lands near (1.2,0.9).
            if (middlePoint == null)
            {
                Teigha.Geometry.Point3d p = polyline.GetPointAtDist(polyline.Length / 2);
                Teigha.Geometry.Point3d first = polyline.GetPointAtDist(0);
                var h = first.GetVectorTo(p).To2d().GetNormal();
                middlePoint = CADGraphicsConverter.FromCADPoint(first.Add(h.To3d(0.1) * 1.5));
            }

            // Lifts the label 0.1 above its computed position.
            middlePoint = middlePoint.Value.Add(new MyUtilities.Geometry.Vector3d(0, 0, 0.1));
            definitionText.VerifyLayerExists(tw.Doc);
            guide.VerifyLayerExists(tw.Doc);
            text = tw.CreateEntity<MText>(this.definitionText.LayerName);
            text.Color = Teigha.Colors.Color.FromColor(this.definitionText.HatchColor);
            text.TextHeight = 1;
            var num = NumberFormatter.GetBuildingNumber(houseNumber, parcelNumber);

            // In debug mode the formatted number is followed by a colon and the building id.
            text.Contents = num + (debug ? (":" + building.Id) : "");
            text.Location = CADGraphicsConverter.ToCADPoint(middlePoint.Value);

            var parcel = polyline;
            text.Rotation = angle;
            building.HouseNumberId = text.Id;

            // Links the text and the outline to each other by object id and stores the house
            // number on them, so either entity can find the other later. The hatch joins these
            // links only when it exists.
            XDataHelper.SaveNASId(text, tw, building.Source);
            text.SaveExtensionDataString(tw, "TALNORIO_TextType", "ParcelNumber");
            text.SaveExtensionDataString(tw, "TALNORIO_Number", houseNumber);
            text.SaveExtensionDataObjectId(tw, parcel.Id, "TALNORIO_ParcelId");
            parcel.SaveExtensionDataObjectId(tw, text.Id, "TALNORIO_TextId");
            parcel.SaveExtensionDataString(tw, "TALNORIO_Number", houseNumber);
            if (this.hatch != null)
            {
                text.SaveExtensionDataObjectId(tw, hatch.Id, "TALNORIO_PolylineId");
                parcel.SaveExtensionDataObjectId(tw, hatch.Id, "TALNORIO_PolylineId");
                hatch.SaveExtensionDataObjectId(tw, text.Id, "TALNORIO_TextId");
                hatch.SaveExtensionDataObjectId(tw, parcel.Id, "TALNORIO_ParcelId");
                hatch.SaveExtensionDataString(tw, "TALNORIO_Number", houseNumber);
            }
            parcel.SaveExtensionDataString(tw, "NAStype", "Building (AX_Gebaeude)");
            text.SaveExtensionDataString(tw, "NAStype", "Building (AX_Gebaeude)");
            hatch?.SaveExtensionDataString(tw, "NAStype", "Building (AX_Gebaeude)");

            // DrawHatch has already added the outline, so only the text and a non-null hatch are
            // added here.
            collection.Add(new Teigha.DatabaseServices.Entity[] { text, hatch }.Where(x => x != null).ToArray());
        }
    }
}
