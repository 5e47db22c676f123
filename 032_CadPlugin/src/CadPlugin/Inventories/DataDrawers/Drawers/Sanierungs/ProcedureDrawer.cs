/*
 * Draws the annotations for individual rehabilitation measures (Massnahme). Along a pipe, it draws
 * station lines across the pipe with the station value, the measure name and the procedure label.
 * Beside a shaft, it draws stacked label rows connected by leader lines. Text is created at the
 * origin by the Create*Text helpers. AlignTextToStation or AlignLineTextToMiddle then lays out,
 * rotates and moves it, and every entity is finally recoloured with the colour of the measure's
 * Verfahrensbezeichnung. For pipes, measures whose scope is partial or whole get a second station
 * and a line joining the two stations; other measures get only the start station.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadPlugin.Common;
using CadPlugin.Inventories.Pipes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using MyUtilities.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Inventory.CAD;
using Shaft = CadPlugin.Inventories.Shafts.Shaft;
using Matrix3d = Teigha.Geometry.Matrix3d;
using Isybau2015.Isybau2015.Colors;
using System.Windows.Forms;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs
{
    internal class ProcedureDrawer
    {
        private static double StationTextHeight = 0.3;
        /// <summary>
        /// The procedure label is 20% taller than the station and measure texts.
        /// </summary>
        private static double ProcedureTextHeight = StationTextHeight * 1.2;
        public static IEnumerable<Entity> DrawPipeSingleProcedure(TransactionData tr, SingleObject obj, Pipe pipe, Massnahme massnahme, bool diameterUsed = false)
        {
            var ret = new List<Entity>();
            var color = Isybau2015.Isybau2015.Colors.Verfahrensbezeichnung.GetVerfahrensbezeichnung(massnahme.Verfahrensbezeichnung);
            var mitColor = Color.FromColor(color);
            var station = massnahme.Lagedaten.StationierungAnfang;
            // zOffest is half the length of the station line and the base distance of the labels
            // from the pipe axis. With the diameter used and a diameter of 0.4, it is 0.7,
            // texteOffset is 0.45 and pipeRadiusOffest is 0.84.
            var zOffest = 0.5 + (diameterUsed ? pipe.Diameter / 2 : 0);
            var texteOffset = zOffest - 0.25;

            var procedureText = CreateProcedureText(tr, massnahme, ProcedureTextHeight);
            var sanierungsText = CreateSanierungText(tr, massnahme, StationTextHeight);
            var stationText = CreateStationDistanceText(tr, massnahme, station, StationTextHeight);

            ret.Add(procedureText);
            ret.Add(sanierungsText);
            ret.Add(stationText);

            var pipeVector = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
            // Stations are measured along this unit vector of the full 3D pipe vector, so a
            // station point can have a Z different from the start point's.
            var pipeVenctorU = pipeVector.GetUnitVector();

            // This is the horizontal right-hand perpendicular of the pipe. The station lines and
            // texts are turned to follow it.
            var pipeVectorPerponN = pipeVector.GetWithZ(0).CrossProduct(Vector3d.ZAxis).GetUnitVector();

            // The station line is built along X at the origin. AlignTextToStation then rotates it
            // onto the perpendicular, so it crosses the pipe with length 2·zOffest.
            var stationLine = tr.CreateEntity<Line>();
            stationLine.StartPoint = new Teigha.Geometry.Point3d(-zOffest, 0, 0);
            stationLine.EndPoint = new Teigha.Geometry.Point3d(zOffest, 0, 0);
            ret.Add(stationLine);

            // Only the Partiell and Gesamte scopes cover a stretch of pipe, so only they get an
            // end station.
            var sanierungsUmfang = massnahme.Sanierungsumfang == (int)Isybau2015.Isybau2015.ReferenceTableEnums.S102_Sanierungsumfang.Partiell || massnahme.Sanierungsumfang == (int)Isybau2015.Isybau2015.ReferenceTableEnums.S102_Sanierungsumfang.Gesamte;

            var station0Point = pipe.StartPoint.Add(pipeVenctorU.Multiply(station));
            var pipeRadiusOffest = zOffest;
            // The texts sit 20% further out than the station line's half length, so they start
            // beyond its ends.
            pipeRadiusOffest *= 1.2;
            AlignTextToStation(stationText, sanierungsText, procedureText, stationLine, pipeRadiusOffest, station0Point, pipeVectorPerponN);

            //if end station exists, add new station
            if (sanierungsUmfang)
            {
                // The end station gets its own measure text, station text and line. The procedure
                // label is shared and is centred between the stations afterwards.
                var station1 = massnahme.Lagedaten.StationierungEnde;

                var sanierungsText1 = CreateSanierungText(tr, massnahme, StationTextHeight);
                var stationText1 = CreateStationDistanceText(tr, massnahme, station1, StationTextHeight);
                var stationLine1 = tr.CreateEntity<Line>();
                stationLine1.StartPoint = new Teigha.Geometry.Point3d(-zOffest, 0, 0);
                stationLine1.EndPoint = new Teigha.Geometry.Point3d(zOffest, 0, 0);
                ret.Add(sanierungsText1);
                ret.Add(stationText1);
                ret.Add(stationLine1);

                var station1Point = pipe.StartPoint.Add(pipeVenctorU.Multiply(station1));
                // This second call transforms procedureText again. Those placements are discarded,
                // because AlignLineTextToMiddle resets the label's location and rotation.
                AlignTextToStation(stationText1, sanierungsText1, procedureText, stationLine1, pipeRadiusOffest, station1Point, pipeVectorPerponN);

                var middlePipePoint = pipe.StartPoint.Add(pipeVenctorU.Multiply((station + station1) / 2));

                // For a horizontal pipe, direction (1,0) gives perpendicular (0,-1), and direction
                // (-1,0) gives (0,1), which is flipped to (0,-1). So both directions offset the
                // middle label and the joining line to the same side.
                var q = pipeVectorPerponN;

                if (Math.Abs(MyUtilities.Geometry.Vector3d.XAxis.GetAngleRadXY(pipeVector)) > Math.PI / 2)
                    q = q.Negate();

                AlignLineTextToMiddle(procedureText, zOffest, middlePipePoint, q, pipeVector);

                //CONSTructionline
                var fromMid = tr.CreateEntity<Line>();
                // This line runs parallel to the pipe from the start station to the end station,
                // offset texteOffset along q.
                ret.Add(fromMid);
                fromMid.StartPoint = CADGraphicsConverter.ToCADPoint(pipe.StartPoint.Add(pipeVenctorU.Multiply(station).Add(q.Multiply(texteOffset))));
                fromMid.EndPoint = CADGraphicsConverter.ToCADPoint(pipe.StartPoint.Add(pipeVenctorU.Multiply(station1).Add(q.Multiply(texteOffset))));
            }

            // Every entity, including the end-station entities, takes the procedure colour at the
            // end, so each helper can create them uncoloured.
            foreach (var r in ret)
                r.Color = mitColor;

            return ret;
        }

        public static IEnumerable<Entity> DrawShaftSingleProcedure(TransactionData tr, SingleObject obj, Shaft shaft, IEnumerable<Massnahme> massnahmes)
        {
            var ret = new List<Entity>();

            // With one measure, the labels go to the lower left at 0.7 radius. With several, they
            // start 1.5 radius to the left at centre height, so the stacked rows have room.
            Vector3d textOffset = new Vector3d(-shaft.Radius * 0.7, -shaft.Radius * 0.7, 0);
            if (massnahmes.Count() > 1)
                textOffset = new Vector3d(-shaft.Radius * 1.5, 0, 0);

            var imageBasisPoint = shaft.Center.Add(textOffset);
            // Leader lines start at the cover point when it is set, and at the shaft centre
            // otherwise.
            var pipePoint = shaft.IsCoverSet ? shaft.CoverPoint : shaft.Center;

            var texts = new List<Tuple<MText, MText, Point3d>>();

            // A starting value of -1 is replaced by the first measured width, since widths are not
            // negative. With no measures both stay at -1 and are never used.
            double maxProcedureTextWidth = -1;
            double maxStationTextWidth = -1;

            double baseHeight = shaft.Center.Z;

            foreach (var massnahme in massnahmes)
            {
                var localRet = new List<Entity>();
                var color = Isybau2015.Isybau2015.Colors.Verfahrensbezeichnung.GetVerfahrensbezeichnung(massnahme.Verfahrensbezeichnung);
                var mitColor = Color.FromColor(color);
                var station = massnahme.Lagedaten.StationierungAnfang;
                // Each row's anchor is lifted to the centre's Z plus the measure's start station,
                // so the station acts as a height along the shaft.
                imageBasisPoint = new Point3d(imageBasisPoint.X, imageBasisPoint.Y, baseHeight + station);

                var procedureText = CreateProcedureText(tr, massnahme, ProcedureTextHeight);
                var sanierungsText = CreateSanierungText(tr, massnahme, StationTextHeight);

                localRet.Add(procedureText);
                localRet.Add(sanierungsText);

                var pipeLine = tr.CreateEntity<Line>();
                localRet.Add(pipeLine);
                pipeLine.StartPoint = CADGraphicsConverter.ToCADPoint(pipePoint);
                pipeLine.EndPoint = CADGraphicsConverter.ToCADPoint(imageBasisPoint);

                // Widths are measured while the texts still sit at the origin, before any move.
                var procedureTextRectangle = procedureText.GeometricExtents.ToRectangle();
                var sanieruntTextRectangle = sanierungsText.GeometricExtents.ToRectangle();

                if (maxProcedureTextWidth < procedureTextRectangle.Width)
                    maxProcedureTextWidth = procedureTextRectangle.Width;

                if (maxStationTextWidth < sanieruntTextRectangle.Width)
                    maxStationTextWidth = sanieruntTextRectangle.Width;

                // The texts are kept with their anchor point so they can be placed in a second
                // pass, once the widest texts of all rows are known.
                texts.Add(new Tuple<MText, MText, Point3d>(procedureText, sanierungsText, imageBasisPoint));

                foreach (var i in localRet)
                    i.Color = mitColor;

                ret.AddRange(localRet);

                // The next row's anchor moves down by 1.2 times this procedure label's height.
                imageBasisPoint = imageBasisPoint.Add(new Vector3d(0, -procedureTextRectangle.Height * 1.2, 0));
            }

            // Both columns end to the left of the anchor. For example, with maximum widths of 1.0
            // for the procedure label and 0.6 for the measure text, the label is shifted 1.72 left
            // and the measure text 0.63 left. The label then ends at -0.72 and the measure text
            // starts at -0.63, which leaves a gap between the columns.
            var sanierungsTextOffset = maxProcedureTextWidth + maxStationTextWidth * 1.2;
            var procedureTextOffset = maxStationTextWidth * 1.05;

            foreach (var text in texts)
            {
                var vec = text.Item3.GetAsVector();

                var matrixSanierung = Matrix3d.Displacement(CADGraphicsConverter.ToCADVector(vec.Add(new Vector3d(-sanierungsTextOffset, 0, 0))));
                var matrixProcedure = Matrix3d.Displacement(CADGraphicsConverter.ToCADVector(vec.Add(new Vector3d(-procedureTextOffset, 0, 0))));

                // Item1 is the procedure label, so it takes the larger shift and forms the outer
                // column; Item2 is the measure text and forms the inner one.
                text.Item1.TransformBy(matrixSanierung);
                text.Item2.TransformBy(matrixProcedure);
            }

            texts.Clear();

            return ret;
        }

        private static MText CreateProcedureText(TransactionData tr, Massnahme mass, double procedureTextHeight)
        {
            var mtext = tr.CreateEntity<MText>();
            mtext.TextHeight = procedureTextHeight;

            string kommenater = "";
            if (!string.IsNullOrEmpty(mass.Kommentar))
                kommenater = "\\H0.4x;" + mass.Kommentar + "\\H2.5x;";

            var line1 = mass.Verfahrensbezeichnung + kommenater + "\\P";
            // \P starts a new paragraph, so the acceptance year appears on a second line at 0.3
            // times the height.
            var line2 = "\\H0.3x;" + mass.Abnahmedatum.Year.ToString();
            mtext.Contents = line1 + line2;
            mtext.LineSpacingFactor = 0.7;

            // All three text helpers set the location at one text height above the origin.
            // AlignTextToStation later shifts them down by half a measure text's height to centre
            // them on the station line.
            mtext.Location = new Teigha.Geometry.Point3d(0, procedureTextHeight, 0);

            return mtext;
        }

        private static MText CreateSanierungText(TransactionData tr, Massnahme mass, double textHeight)
        {
            var mtext = tr.CreateEntity<MText>();
            mtext.TextHeight = textHeight;
            mtext.Contents = mass.BezeichnungMassnahme;
            mtext.Location = new Teigha.Geometry.Point3d(0, textHeight, 0);

            return mtext;
        }

        private static MText CreateStationDistanceText(TransactionData tr, Massnahme mass, double distance, double textHeight)
        {
            var mtext = tr.CreateEntity<MText>();
            mtext.TextHeight = textHeight;
            // The label shows the station value itself, formatted with ToStringInvariant(2).
            mtext.Contents = distance.ToStringInvariant(2);
            mtext.Location = new Teigha.Geometry.Point3d(0, textHeight, 0);

            return mtext;
        }


        /// <summary>
        /// Important: Texts need to be 2D!
        /// </summary>
        private static void AlignTextToStation(MText stationText, MText sanierungText, MText procedureText, Line stationLine, double pipeOffset, Point3d stationPoint, Vector3d rightPerpendicular)
        {
            var sanierungTextRectangle = sanierungText.GeometricExtents.ToRectangle();
            var stationTextRectangle = stationText.GeometricExtents.ToRectangle();
            var procedureTextRectangle = procedureText.GeometricExtents.ToRectangle();

            // All three texts are shifted by the same vertical amount, taken from the measure
            // text's height, so they share one baseline band.
            var stationTextMempointHeight = -sanierungTextRectangle.Height / 2;

            //first shift stationText to left
            var m = Matrix3d.Displacement(new Teigha.Geometry.Vector3d(-pipeOffset - stationTextRectangle.Width, stationTextMempointHeight, 0));
            // The station text's right edge ends at -pipeOffset, which puts it on the opposite
            // side of the pipe from the other two texts.
            stationText.TransformBy(m);

            //then shift sanierung to right
            m = Matrix3d.Displacement(new Teigha.Geometry.Vector3d(pipeOffset , stationTextMempointHeight, 0));
            sanierungText.TransformBy(m);

            //then shift procedure to right
            m = Matrix3d.Displacement(new Teigha.Geometry.Vector3d(pipeOffset + sanierungTextRectangle.Width * 1.2, stationTextMempointHeight, 0));
            // The procedure label starts after the measure text, with a gap of 20% of the measure
            // text's width.
            procedureText.TransformBy(m);

            var enitites = new List<Entity>() { stationText, sanierungText, procedureText, stationLine };

            var alpha = new MyUtilities.Geometry.Vector2d(1, 0).GetAngleRad(rightPerpendicular.GetAs2d());
            bool xIsReverse = Math.Abs(alpha) > Math.PI / 2;
            // If the perpendicular points more than 90° away from +X, turning by an extra π keeps
            // the text from reading upside down. When this happens, the station text and the
            // measure texts swap sides of the pipe.
            if (xIsReverse)
                alpha += Math.PI;

            // The rotation is done about the origin, where the texts were laid out. It must come
            // before the displacement; otherwise the rotation would swing the texts around the
            // wrong point.
            var rotationMatrix = Matrix3d.Rotation(alpha, Teigha.Geometry.Vector3d.ZAxis, new Teigha.Geometry.Point3d(0, 0, 0));
            enitites.ForEach(x => x.TransformBy(rotationMatrix));

            var displacementMatrix = Matrix3d.Displacement(CADGraphicsConverter.ToCADVector(stationPoint.GetAsVector()));
            enitites.ForEach(x => x.TransformBy(displacementMatrix));
        }

        private static void AlignLineTextToMiddle(MText procedureText, double pipeOffset,Point3d lineSanierungMiddle, Vector3d perpendicular, Vector3d pipeVector)
        {
            //original position for text
            procedureText.Location = new Teigha.Geometry.Point3d(0, ProcedureTextHeight / 2, 0);
            // Resetting the location and rotation clears whatever AlignTextToStation applied
            // earlier, so the label is laid out again from the origin.
            procedureText.Rotation = 0;

            // The label is turned to follow the perpendicular, which is across the pipe. It gets
            // the same upside-down flip as in AlignTextToStation.
            var alpha = Vector3d.XAxis.GetAngleRadXY(perpendicular);

            if (Math.Abs(alpha) > Math.PI / 2)
                alpha += Math.PI;


            var mPoint = lineSanierungMiddle;

            var rotationMatrix = Matrix3d.Rotation(alpha, Teigha.Geometry.Vector3d.ZAxis, new Teigha.Geometry.Point3d(0, 0, 0));
            // The target is the middle of the measured stretch, moved pipeOffset along the
            // perpendicular.
            var displacementMatrix = Matrix3d.Displacement(CADGraphicsConverter.ToCADVector(mPoint.GetAsVector().Add(perpendicular.Multiply(pipeOffset))));

            // PostMultiplyBy puts the rotation on the right, so the label is first turned about
            // the origin and then moved.
            var m = displacementMatrix.PostMultiplyBy(rotationMatrix);
            procedureText.TransformBy(m);
        }
    }
}
