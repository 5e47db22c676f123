/*
 * Keeps a single MText on the main pipe that shows the station where a connection pipe joins it.
 * CreateOrUpdate formats the 2d distance as kilometres plus metres, erases any previous text and
 * creates a new one. It aligns that text perpendicular to the main pipe at the connection point,
 * picks the side from the connection angle, and shifts it outward by the main pipe's radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

using MyUtilities.Geometry;
using BrameFen.SewageElements;
using Teigha.Colors;
using CadPlugin.Common;

using BrameFen.Networks.NetworkItems;
using SharedUtilities.Extensions;
using SewageUtilities.PipeLabels;

namespace BrameFen.CADModels.Labels
{
    public class ConnectionPipeStationLabel
    {
        #region Properties

        public int Id { get; }

        List<ObjectId> stationLabels { get; } = new();
        public IEnumerable<ObjectId> StationLabels => stationLabels;

        #endregion


        public ConnectionPipeStationLabel(int pipeId)
        {
            Id = pipeId;
        }


        public ConnectionPipeStationLabel(int pipeId, IEnumerable<ObjectId> stationLabels)
        {
            Id = pipeId;
            this.stationLabels.AddRange(stationLabels);
        }


        // Creates if doesn't exist or updates
        public void CreateOrUpdate(TransactionWrapper tw, string layerName, Pipe pipe, Pipe mainPipe, ConnectionPosition connPosition, bool drawIn2d, LabelTextScale scale)
        {
            var distance = connPosition.Distance2d;
            // For a distance of 1234.567 this gives km = 1 and m = 234.567, shown as "1+234.57".
            int km = (int)(distance / 1000);
            double m = distance - km * 1000;
            string stText = $"{km}+{m.ToStringInvariant(2)}";

            var mdirection = mainPipe.GetDirectionAtDistance2d(distance);
            // Rotating by -90° about Z turns the pipe direction into its perpendicular in plan,
            // which the text runs along.
            mdirection = mdirection.Rotate(Vector3d.ZAxis, -90d);


            // The text is never updated in place; the first stored id is erased and a new MText
            // takes its place.
            if (stationLabels.Count != 0)
                tw.Erase(stationLabels[0]);
            var labelText = tw.CreateEntity<MText>();
            stationLabels.Clear();
            stationLabels.Add(labelText.Id);
            labelText.Contents = stText;

            // A negative cosine means an angle between 90° and 270°; at 120°, cos = -0.5, so the
            // text is anchored bottom-right and pushed in the positive direction.
            var reverse = Math.Cos(connPosition.AngleDeg * Math.PI / 180d) < 0;

            labelText.TextHeight = 0.3;
            labelText.Layer = layerName;
            labelText.TextHeight = LabelTextScaleConverter.GetTextSize(scale);

            var directionV2d = mdirection.GetAs2d().GetUnitVector();
            var mparams = new CADMTextHelper.MTextParameters
            {
                TextAlignment = reverse ? CADMTextHelper.TextAlignment.BottomRight : CADMTextHelper.TextAlignment.BottomLeft,
            };
            labelText.AlignWithVector(mainPipe.GetPointAtDistance2d(distance).GetAs2d(), directionV2d, mparams);

            // Moves the text one main-pipe radius along the perpendicular, so it starts at the
            // pipe wall rather than the centreline.
            labelText.Location = labelText.Location.Add((directionV2d * mainPipe.Radius * (reverse ? 1 : -1)).GetAs3d().ToCADVector());
        }

        public IEnumerable<ObjectId> GetAllIds()
        {
            foreach (var obj in stationLabels)
            {
                yield return obj;
            }
        }

        public void Delete(TransactionWrapper tw)
        {
            // Erases every stored id, not just the first one.
            tw.Erase(stationLabels.ToArray());
            stationLabels.Clear();
        }
    }
}
