/*
 * Lays out one station's drawn damages as a vertical stack of texts beside it and builds the
 * matching CAD entities. AlignStationTexts computes positions in an unrotated frame whose up axis
 * is Y, plus the angle that turns that frame toward the pipe direction. DrawText creates a leader,
 * an underline and MText per text, and the station and class marker, all in that frame, then
 * rotates everything by that angle about the station point.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers.DamageDescriptionAlignments;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Linq;
using CadPlugin.Inventories.Damages;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageTextAlignments.StationDamageDrawerManagerTypes
{
    class DamageTextDrawer : StationDamagesDrawer
    {       

        public override StationDamageDescriptionAligned AlignStationTexts(double stationDistance, double radius, PositionVector position, IEnumerable<SingleDamage> damages)
        {
            // Damages not marked as drawn get no text and don't count toward the stack height.
            var presentDamages = damages.Where(x => x.IsDrawn).ToList();
            StationDamageDescriptionAligned station = new StationDamageDescriptionAligned(position, stationDistance);
            int count = presentDamages.Count;

            Vector3d upDirection = Vector3d.YAxis;
            Vector3d rightDirection = Vector3d.XAxis;

            // Padding sits only between texts; TextHeight 2, TextPadding 1 and three texts give
            // 3*3-1 = 8, so text anchors sit at +4, +1 and -2.
            double wholeTextHeight = (TextHeight + TextPadding) * count - TextPadding;
            double singleHeight = TextHeight + TextPadding;

            double tempHeight = wholeTextHeight / 2;

            double centralAlignedHeight = tempHeight;

            // The merge point lies TextOffset beyond the station radius along X; every leader
            // starts there and texts sit TextDistance further right.
            var relativeTextPointMerge = CADGraphicsConverter.ToCADPoint(position.Position.Add(CADGraphicsConverter.FromCADVector(rightDirection).Multiply(TextOffset + radius)));
            station.PositionTextMerge = relativeTextPointMerge;

            foreach (var damage in presentDamages)
            {
                var singleText = new SingleDescriptionPosition();
                singleText.Text = damage.GetDisplayText();
                singleText.DamageClass = damage.DamageClass;

                //middle text
                var middleTextPosition = relativeTextPointMerge.Add(upDirection * centralAlignedHeight).Add(rightDirection * TextDistance);
                singleText.Position = new Point3d(middleTextPosition.X, middleTextPosition.Y, position.Position.Z);

                // Height of the text's middle above the merge point; the example gives 3, 0 and
                // -3, symmetric around it.
                singleText.MiddleTextDistance = centralAlignedHeight - TextHeight / 2;

                station.Texts.Add(singleText);
                centralAlignedHeight -= singleHeight;
            }


            Vector3d straightDirection = new Vector3d(position.Direction.X, position.Direction.Y, 0);
            // GetAngleTo is unsigned, so the X component sets the sign; direction (1,0) yields -90
            // degrees, turning the up axis onto +X.
            double angle = upDirection.GetAngleTo(straightDirection);
            if (position.Direction.X > 0)
                angle *= -1;
            // Downward directions get an extra half turn, so the up axis points against the
            // direction; (1,-1) ends at 45 degrees.
            if (position.Direction.Y < 0)
                angle += Math.PI;

            station.AngleDeg = angle * 180 / Math.PI;

            return station;
        }

        public override IEnumerable<Entity> DrawText(TransactionData data, StationDamageDescriptionAligned station, bool draw3d)
        {
            List<Entity> temp = [];
            // A station without texts yields no entities, not even the leader line.
            if (station.Texts.Count == 0)
                return temp;

            StationDamagesDrawer.AdjustHeight adjust = new(draw3d);


            List<Entity> entities = [];

            var margin = CADGraphicsConverter.ToCADPoint(station.Position.Position);
            var textMargin = station.PositionTextMerge;


            var marginLine = new Line(adjust.GetPoint(margin), adjust.GetPoint(textMargin));
            data.Btr.AppendEntity(marginLine);
            data.Tr.AddNewlyCreatedDBObject(marginLine, true);
            entities.Add(marginLine);

            var damageClass = station.Texts.Max(d => d.DamageClass);
            foreach (var text in station.Texts)
            {
                var underline = data.CreateEntity<Polyline>();
                entities.Add(underline);
                underline.AddPoints(textMargin.GetAs2d());
                // Each underline runs vertically from the merge point to the text's middle height,
                // then TextPadding to the right.
                var heightTextPoint = textMargin.Add(new Vector3d(0, 1, 0) * text.MiddleTextDistance);
                underline.AddPoints(heightTextPoint.GetAs2d());

                heightTextPoint = heightTextPoint.Add(new Vector3d(1, 0, 0) * TextPadding);
                underline.AddPoints(heightTextPoint.GetAs2d());
                underline.Elevation = adjust.GetPoint(textMargin).Z;




                var textNumber = new MText();
                data.Btr.AppendEntity(textNumber);
                data.Tr.AddNewlyCreatedDBObject(textNumber, true);
                entities.Add(textNumber);

                var color = text.TextColor;
                textNumber.Color = color;


                textNumber.Contents = text.Text;
                textNumber.TextHeight = TextHeight;
                textNumber.Location = adjust.GetPoint(text.Position);

            }

            // Gets the highest class among the texts and the shared entity list before rotation.
            DrawDamageStationAndClass(data, station, adjust, entities, margin, damageClass);


            // Rotation comes last so all entities in the list, built unrotated, turn together
            // about the station point.
            var mat = Matrix3d.Rotation(station.AngleDeg * Math.PI / 180, Vector3d.ZAxis, CADGraphicsConverter.ToCADPoint(station.Position.Position));

            foreach (var e in entities)
            {
                e.TransformBy(mat);
            }
            foreach (var e in entities)
                temp.Add(e);
            return temp;
        }

      
    }
}
