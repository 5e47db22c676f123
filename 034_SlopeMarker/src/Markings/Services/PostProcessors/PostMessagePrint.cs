/*
 * Prints the messages of each result point as stacked MText lines starting at the point. Each
 * block has a label with the section and point index and a closed rectangle around it. The source
 * point is always printed, and the intersection point only when present. Every created entity is
 * registered as post-drawn on the section's entities.
 */
using Bricscad.ApplicationServices;
using Newtonsoft.Json;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;
using SlopeMarker.Markings.Models.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Exception = System.Exception;

namespace SlopeMarker.Markings.Services.PostProcessors;
internal class PostMessagePrint : IPostProcessorService
{
    private readonly Document doc;

    public double TextHeight { get; set; }

    public PostMessagePrint(Document doc, double textHeight = 0.2)
    {
        this.doc = doc;
        TextHeight = textHeight;
    }

    public void Apply(PathSection section, IEnumerable<LinePointResult> results, SectionEntities sectionEntities)
    {
        using TransactionWrapper tw = doc.StartTransaction(true);
        foreach (var result in results)
        {
            Apply(tw, result.SourcePoint, sectionEntities, $"[Source pt] Section {section.Index}, point {result.PointIndex}");

            if (result.IntersectionPoint != null)
            {
                Apply(tw, result.IntersectionPoint, sectionEntities, $"[IP pt] Section {section.Index}, point {result.PointIndex}");
            }
        }
    }

    private void Apply(TransactionWrapper tw, CalculationPoint point, SectionEntities sectionEntities, params string[] additionalMessages)
    {
        // The label is always first, so messages is never empty here and PrintMessages returns
        // bounds.
        var messages = additionalMessages.Concat(point.Messages);
        var bounds = PrintMessages(tw, point.Point, messages, sectionEntities);
        if (bounds != null)
        {
            var (x, y, width, height) = bounds.Value;
            // Padding is 10% of the block's height vertically and 10% of its width horizontally.
            // For example, x 10, y 5, width 4 and height 1 give a rectangle from x 9.6 to 14.4 and
            // from y 6.1 down to 3.9.
            var padding = height * 0.1;
            var paddingW = width * 0.1;

            // Corners run top-left, top-right, bottom-right, bottom-left, and Closed joins the
            // last back to the first.
            var border = tw.CreateEntity<Polyline>();
            border.Closed = true;
            border.AddPoints(
            [
                new Point2d(x - paddingW, y + padding),
                new Point2d(x + width + paddingW, y + padding),
                new Point2d(x + width + paddingW, y - height - padding),
                new Point2d(x - paddingW, y - height - padding),
            ]);
            sectionEntities.AddPostDrawn(border.Id);
        }
    }

    private (double minX, double maxY, double width, double height)? PrintMessages(
        TransactionWrapper tw,
        Point3d position,
        IEnumerable<string> messages,
        SectionEntities sectionEntities)
    {
        // Returns null for no messages, so the caller draws no border.
        if (messages == null || !messages.Any())
        {
            return null;
        }

        // bounds
        var maxX = -1.0;
        // These -1 starts never survive, since the first message sets minX, maxY and maxX, and
        // every message sets minY.
        var maxY = -1.0;
        var minX = -1.0;
        var minY = -1.0;

        var calculatedMessagePosition = position;
        var i = 0;
        foreach (var message in messages)
        {
            var mText = tw.CreateEntity<MText>();
            mText.TextHeight = TextHeight;
            mText.Contents = message;
            mText.Location = calculatedMessagePosition;
            var bounds = mText.GeometricExtents;
            // The left and top edges come from the first text, the bottom from the last one and
            // the right edge from the widest one.
            if (i == 0)
            {
                minX = bounds.MinPoint.X;
                maxY = bounds.MaxPoint.Y;
                maxX = bounds.MaxPoint.X;
            }

            // Example: first extents MinX 10 and MaxY 5, widest MaxX 12, last MinY 4.2 give (10,
            // 5, 2, 0.8).
            maxX = Math.Max(maxX, bounds.MaxPoint.X);
            minY = bounds.MinPoint.Y;
            sectionEntities.AddPostDrawn(mText.Id);

            // Each next line starts 1.2 text heights lower, which is 0.24 with the default height
            // of 0.2.
            calculatedMessagePosition = calculatedMessagePosition.Add(new Vector3d(0.0, -TextHeight * 1.2, 0.0));
            i++;
        }
        // The origin is the top-left corner of the text block; callers take y as the top edge.
        return (minX, maxY, maxX - minX, maxY - minY);
    }
}
