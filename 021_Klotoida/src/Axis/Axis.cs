using System.Globalization;
using System.Numerics;
using System.Xml;
using System.Xml.Linq;
using Utility;
using Bricscad.EditorInput;
using Klotoida.Axis.Format.LandXML;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Document = Bricscad.ApplicationServices.Document;

namespace Klotoida.Axis;

[Serializable]
public partial class Axis
{
    // IDs of single entities
    public long polylineId;

    // Name of the etldata.
    public string name;

    /// <summary>
    /// Number of this axis; it starts as the next value of axisIdInc and is replaced by the axis
    /// number read during a 040, S40 or LandXML import. Both fixed-width exporters write it into
    /// every line.
    /// </summary>
    private int _axisNum;

    /// <summary>
    /// Design elements in travel order; element i lies between nodesList[i] and nodesList[i+1].
    /// Most editing methods read entityList[^1] as the element at the current end of the axis, so
    /// it must hold at least one element when they run.
    /// </summary>
    public List<Entity> entityList;

    // points to orientate
    public List<Node> nodesList;

    /// <summary>
    /// Shared by all Axis instances in the process: each constructor takes the current value and
    /// then increments it, so the first axis built is numbered 1 and named "1", the next 2, and so
    /// on.
    /// </summary>
    private static int axisIdInc = 1;

    /// <summary>
    /// Dispatches on the type of the last element, because joining after a line end and after an
    /// arc end follow different rules; when the axis ends in a clothoid or egg clothoid nothing
    /// happens.
    /// </summary>
    public void AddEntity()
    {
        switch (entityList[^1].entityType)
        {
            case EntityType.Circle:
                AddEntityCircleFirst();
                break;
            case EntityType.Line:
                AddEntityLineFirst();
                break;
        }
    }

    /// <summary>
    /// Returns the length along the axis of one element, which RefreshNodes sums into stations. A
    /// line gives its straight length, a circle its arc length, a clothoid its L, and an egg
    /// clothoid the difference L2 minus L1; any other type counts as 0.
    /// </summary>
    private double EntityLength(Entity entity)
    {
        switch (entity.entityType)
        {
            case EntityType.Line:
                return ((LineEntity)entity).line.StartPoint2D
                    .GetDistanceTo(((LineEntity)entity).line.EndPoint2D);
            case EntityType.Circle:
                return ((CircleEntity)entity).GetCircleSegmentLength();
            case EntityType.Clothoide:
                return ((ClothoideEntity)entity).clothoide.L;
            case EntityType.EggClothoide:
                return ((EggClothoideEntity)entity).clothoide.L2 - ((EggClothoideEntity)entity).clothoide.L1;
        }

        return 0;
    }

    /// <summary>
    /// Adds a picked line or circle after an axis that ends in a line; a cancelled pick returns
    /// null and leaves the axis unchanged.
    /// </summary>
    private void AddEntityLineFirst()
    {
        var nextEntity = SelectCircleOrLine();
        if (nextEntity == null) return;
        if (nextEntity.entityType == EntityType.Line)
        {
            LineEntity newLine = (LineEntity)nextEntity;
            AddLineLineFirst(newLine);
        }
        else if (nextEntity.entityType == EntityType.Circle)
        {
            CircleEntity newCircle = (CircleEntity)nextEntity;
            AddCircleLineFirst(newCircle);
        }
    }

    /// <summary>
    /// Joins a circle to an axis that ends in a line. Because lines run from EndPoint to
    /// StartPoint, refLine.line.StartPoint2D is the current end of the axis. A picked arc that
    /// already starts exactly at that point is appended as it is; a full circle, or an arc that
    /// does not touch, is cut against the line and given a default span.
    /// </summary>
    private void AddCircleLineFirst(CircleEntity circle)
    {
        LineEntity refLine = (LineEntity)entityList[^1];

        if (circle.isArc)
        {
            // The arc end nearer the axis end becomes its start; swapping the points reverses
            // travel along the arc, so the rotation flag is flipped together with them.
            Point2d lastLinePoint = refLine.line.StartPoint2D;
            if (lastLinePoint.GetDistanceTo(circle.endPoint) < lastLinePoint.GetDistanceTo(circle.startPoint))
            {
                circle.SwapPoints();
                circle.isClockWise = !circle.isClockWise;
            }

            // Exact point equality is needed for the direct join; an arc end that is only close
            // falls through to the intersection path below.
            if (circle.startPoint == refLine.line.StartPoint2D)
            {
                entityList.Add(circle);
                // The new node sits at the arc end, with its direction taken from the LineInfo
                // built from that end to the centre, the same rule the other arc nodes use.
                nodesList.Add(new Node(circle.endPoint,
                    new LineInfo(circle.endPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
                    nodesList.Count + 1));
                // The last polyline vertex is removed and the same point added back with the arc's
                // bulge, because a bulge belongs to the vertex that starts the curved segment; the
                // arc end then follows as a plain vertex.
                RemovePolylinePoint(false);
                AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
                AddPolylinePoint(circle.endPoint);
                return;
            }
        }

        Point2d[] points =
            circle.circle.GetCircularArc2d()
                .IntersectWith(refLine.line
                    .GetLine2d());
        if (points == null || points.Length == 0 || points[1] != new Point2d(0, 0))
        {
            Helper.editor.WriteMessage("\nCant add circle");
        }
        else
        {
            // On success the line is shortened so its forward end is the first intersection point,
            // and the last node is erased, moved there and redrawn so its marker follows the new
            // joint.
            refLine.line = new LineInfo(points[0].ToPoint3d_Em(), refLine.line.EndPoint);
            nodesList[^1].Delete();
            nodesList[^1]._point = points[0];
            nodesList[^1].Draw();
            // The rotation is read from the line, the arc starts at the joint, and a fixed
            // 45-degree span gives it an initial end point.
            circle.isClockWise = circle.GetOrientationFromLine(refLine.line);
            circle.SetStartPoint(points[0]);
            circle.SetEndPointByAngle(45.DegreeToRad());

            entityList.Add(circle);
            nodesList.Add(new Node(circle.endPoint,
                new LineInfo(circle.endPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
                nodesList.Count + 1));
            // The old line-end vertex is replaced by the joint carrying the arc's bulge, followed
            // by the arc end.
            RemovePolylinePoint(false);
            AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
            AddPolylinePoint(circle.endPoint);
        }
    }

    /// <summary>
    /// Joins a second line to an axis ending in a line. The new line is turned so its EndPoint is
    /// the end nearer the axis end, which keeps the EndPoint-to-StartPoint travel every axis line
    /// follows. If it touches the axis end exactly it is appended; otherwise both lines are cut
    /// back to their intersection, forming an angle point with no curve between them.
    /// </summary>
    private void AddLineLineFirst(LineEntity line2)
    {
        LineEntity refLine = (LineEntity)entityList[^1];

        Point2d lastLinePoint = refLine.line.StartPoint2D;
        // Worked: if the axis ends at (0,0) and the picked line has StartPoint (1,0) and EndPoint
        // (10,0), the StartPoint is nearer, so the points are swapped and (1,0) becomes the
        // EndPoint.
        if (lastLinePoint.GetDistanceTo(line2.line.StartPoint2D) < lastLinePoint.GetDistanceTo(line2.line.EndPoint2D))
        {
            line2.line.SwapPoints();
        }

        // Exact equality of the axis end and the new line's EndPoint means the lines already meet,
        // so only the node and the far polyline vertex are added.
        if (refLine.line.StartPoint2D == line2.line.EndPoint2D)
        {
            entityList.Add(line2);
            nodesList.Add(new Node(line2.line.StartPoint2D, line2.line.GetVector2d().GetPerpendicularVector(),
                nodesList.Count + 1));
            AddPolylinePoint(line2.line.StartPoint2D);
        }
        else
        {
            Point2d[] points = refLine.line.GetLine2d().IntersectWith(line2.line.GetLine2d());
            // When the two lines have no intersection the axis is left as it was and only a
            // message is written.
            if (points == null || points.Length == 0)
            {
                Helper.editor.WriteMessage("\nCant add line");
            }
            else
            {
                var point = points[0];
                // Both lines now meet at the intersection point: it becomes refLine's forward end
                // here and line2's EndPoint below, and the last node moves onto it.
                refLine.line = new LineInfo(point.ToPoint3d_Em(), refLine.line.EndPoint);
                nodesList[^1].Delete();
                nodesList[^1]._point = point;
                nodesList[^1].Draw();
                line2.line.EndPoint2D = point;
                entityList.Add(line2);
                nodesList.Add(new Node(line2.line.StartPoint2D,
                    line2.line.GetVector2d().GetPerpendicularVector().GetNormal(),
                    nodesList.Count + 1));
                // The old end vertex is dropped, then the corner and the new line's far end are
                // appended.
                RemovePolylinePoint(false);
                AddPolylinePoint(line2.line.EndPoint2D);
                AddPolylinePoint(line2.line.StartPoint2D);
            }
        }
    }

    /// <summary>
    /// Adds a picked line or circle after an axis that ends in a circle; a cancelled pick returns
    /// null and changes nothing.
    /// </summary>
    private void AddEntityCircleFirst()
    {
        var nextEntity = SelectCircleOrLine();
        if (nextEntity == null) return;
        if (nextEntity.entityType == EntityType.Line)
        {
            LineEntity newLine = (LineEntity)nextEntity;
            AddLineCircleFirst(newLine);
        }
        else if (nextEntity.entityType == EntityType.Circle)
        {
            CircleEntity newCircle = (CircleEntity)nextEntity;
            AddCircleCircleFirst(newCircle);
        }
    }

    /// <summary>
    /// Joins a line to an axis that ends in a circle. The line is turned until the rotation it
    /// implies for the circle equals the circle's own, so travel leaves the arc in the same
    /// rotation sense. If its EndPoint equals the arc end it is appended; otherwise the arc is cut
    /// back to where it meets the line.
    /// </summary>
    private void AddLineCircleFirst(LineEntity line)
    {
        CircleEntity refCircle = (CircleEntity)entityList[^1];

        if (refCircle.GetOrientationFromLine(line.line) != refCircle.isClockWise)
        {
            line.line.SwapPoints();
        }

        // Exact equality of arc end and line EndPoint means the line already starts at the axis
        // end.
        if (refCircle.endPoint == line.line.EndPoint2D)
        {
            entityList.Add(line);
            nodesList.Add(new Node(line.line.StartPoint2D,
                line.line.GetVector2d().GetPerpendicularVector().GetNormal(), nodesList.Count + 1));
            AddPolylinePoint(line.line.StartPoint2D);
        }
        else
        {
            Point2d[] points = refCircle.circle.GetCircularArc2d().IntersectWith(line.line.GetLine2d());
            if (points == null || points.Length == 0 || points[1] != new Point2d(0, 0))
            {
                Helper.editor.WriteMessage("\nCant add line");
            }
            else
            {
                // The line's near end and the arc's end both move to the first intersection point,
                // and the old end node moves with them.
                line.line.EndPoint2D = points[0];
                refCircle.SetEndPoint(points[0]);
                nodesList[^1].Delete();
                nodesList[^1]._point = points[0];
                nodesList[^1].Draw();
                entityList.Add(line);
                nodesList.Add(new Node(line.line.StartPoint2D,
                    line.line.GetVector2d().GetPerpendicularVector().GetNormal(), nodesList.Count + 1));
                // The arc holds the last two vertices, its start with bulge and its end, so both
                // are removed and rebuilt: the bulge must be recomputed for the shortened arc
                // before the line's far end is appended.
                RemovePolylinePoint(false);
                RemovePolylinePoint(false);
                AddPolylinePointWithBulge(refCircle.startPoint, refCircle.GetBulge());
                AddPolylinePoint(refCircle.endPoint);
                AddPolylinePoint(line.line.StartPoint2D);
            }
        }
    }

    /// <summary>
    /// Joins a second circle to an axis ending in a circle. The new circle always takes the
    /// rotation of the current one, so the two arcs keep turning the same way. It is either
    /// appended at an exactly matching arc end or cut against the current circle at their
    /// intersection.
    /// </summary>
    private void AddCircleCircleFirst(CircleEntity circle2)
    {
        CircleEntity refCircle = (CircleEntity)entityList[^1];

        // The rotation is copied before the arc check because the nearer-end test below relies on
        // travel running in the current circle's sense.
        if (refCircle.isClockWise != circle2.isClockWise)
        {
            circle2.isClockWise = refCircle.isClockWise;
        }

        if (circle2.isArc)
        {
            // The arc end nearer the current circle's end becomes its start; the rotation is not
            // flipped here because it was copied from the current circle just above.
            Point2d lastLinePoint = refCircle.endPoint;
            if (lastLinePoint.GetDistanceTo(circle2.endPoint) < lastLinePoint.GetDistanceTo(circle2.startPoint))
            {
                circle2.SwapPoints();
            }

            if (circle2.startPoint == refCircle.endPoint)
            {
                entityList.Add(circle2);
                nodesList.Add(new Node(circle2.endPoint,
                    new LineInfo(circle2.endPoint.ToPoint3d_Em(), circle2.circle.CenterPoint).GetVector2d()
                        .GetNormal(),
                    nodesList.Count + 1));
                RemovePolylinePoint(false);
                AddPolylinePointWithBulge(circle2.startPoint, circle2.GetBulge());
                AddPolylinePoint(circle2.endPoint);
                return;
            }
        }

        Point2d[] points =
            refCircle.circle.GetCircularArc2d().IntersectWith(circle2.circle.GetCircularArc2d());
        if (points == null || points.Length == 0 || points[1] != new Point2d(0, 0))
        {
            Helper.editor.WriteMessage("\nCant add circle");
        }
        else
        {
            // The current circle is cut back to the first intersection point, where the new circle
            // starts with a default 45-degree span.
            refCircle.SetEndPoint(points[0]);
            nodesList[^1].Delete();
            nodesList[^1]._point = points[0];
            nodesList[^1].Draw();
            circle2.isClockWise = refCircle.isClockWise;
            circle2.SetStartPoint(points[0]);
            circle2.SetEndPointByAngle(45.DegreeToRad());

            entityList.Add(circle2);
            nodesList.Add(new Node(circle2.endPoint,
                new LineInfo(circle2.endPoint.ToPoint3d_Em(), circle2.circle.CenterPoint).GetVector2d().GetNormal(),
                nodesList.Count + 1));
            // Both vertices of the current arc are rebuilt because its bulge changes when its end
            // moves; the new arc's start then carries its own bulge before the new end is
            // appended.
            RemovePolylinePoint(false);
            RemovePolylinePoint(false);
            AddPolylinePointWithBulge(refCircle.startPoint, refCircle.GetBulge());
            AddPolylinePointWithBulge(circle2.startPoint, circle2.GetBulge());
            AddPolylinePoint(circle2.endPoint);
        }
    }

    /// <summary>
    /// Station of the first node in metres. RefreshNodes starts counting from it, the imports set
    /// it from the file, and the PDF header and LandXML export write it as the start station.
    /// </summary>
    private double _legthStartPoint = 0;

    /// <summary>
    /// Starts an axis from one line: one LineEntity and two nodes, numbered 1 and 2, placed at the
    /// line's EndPoint and then its StartPoint, so travel runs from EndPoint to StartPoint. The
    /// polyline is drawn in the same vertex order, and the axis takes the next shared number as
    /// both number and name.
    /// </summary>
    public Axis(LineInfo lineInfo)
    {
        entityList = new List<Entity>();
        entityList.Add(new LineEntity(lineInfo));
        nodesList = new List<Node>();
        nodesList.Add(new Node(lineInfo.EndPoint2D, lineInfo.GetVector2d().GetPerpendicularVector(), 1));
        nodesList.Add(new Node(lineInfo.StartPoint2D, lineInfo.GetVector2d().GetPerpendicularVector(), 2));
        createPolyline(lineInfo);
        _axisNum = axisIdInc++;
        name = _axisNum.ToString();
    }

    /// <summary>
    /// Creates an empty axis for the import methods, which add the first element, the nodes and the
    /// polyline themselves; until then both lists are empty and polylineId refers to no polyline.
    /// </summary>
    public Axis()
    {
        entityList = new List<Entity>();
        nodesList = new List<Node>();
        _axisNum = axisIdInc++;
        name = _axisNum.ToString();
    }

    /// <summary>
    /// Draws the initial two-vertex polyline and stores its handle value in polylineId, which every
    /// later vertex edit looks up.
    /// </summary>
    private void createPolyline(LineInfo lineInfo)
    {
        polylineId = DrawPolyline(lineInfo).Value;
    }

    /// <summary>
    /// Draws the axis polyline for an import whose first element is an arc: a vertex at the arc
    /// start carrying the bulge and a vertex at its end, in a fixed colour. Its handle value
    /// replaces polylineId, so later vertex edits extend this polyline.
    /// </summary>
    private void createPolylineCircle(CircleEntity circleEntity)
    {
        Database database = Helper.database;
        using (Transaction trans = database.TransactionManager.StartTransaction())
        {
            BlockTable? blockTable = trans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord? modelSpace =
                trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            Polyline polyline = new Polyline();
            polyline.Color = Color.FromRgb(27, 191, 169);
            polyline.AddVertexAt(0, circleEntity.startPoint, 0, 0, 0);
            polyline.SetBulgeAt(0, circleEntity.GetBulge());
            
            polyline.AddVertexAt(1, circleEntity.endPoint, 0, 0, 0);

            modelSpace.AppendEntity(polyline);
            trans.AddNewlyCreatedDBObject(polyline, true);
            ObjectId codeId = polyline.ObjectId;

            trans.Commit();
            polylineId = codeId.Handle.Value;
        }
    }

    /// <summary>
    /// Erases the axis polyline and every node's drawing from the database; entityList and
    /// nodesList themselves are left as they are.
    /// </summary>
    public void Delete()
    {
        Helper.EraseObject(polylineId);
        foreach (Node node in nodesList)
        {
            node.Delete();
        }
    }

    /// <summary>
    /// Recomputes every node from the element chain and redraws it. Each node is erased first; its
    /// left and right values come from the elements ending and starting there, its station is the
    /// start station plus the lengths of all earlier elements, and lastLenght is the length of the
    /// element ending at it. Worked: start station 1000 and element lengths 50 and 120 give
    /// stations 1000, 1050 and 1170 and lastLenght values 0, 50 and 120. It reads entityList[i-1]
    /// and entityList[i], so it relies on one more node than elements.
    /// </summary>
    public void RefreshNodes()
    {
        double length = _legthStartPoint;
        for (int i = 0; i < nodesList.Count; i++)
        {
            nodesList[i].Delete();
            if (i == 0)
            {
                // The first node has no element before it, so its left values are cleared and its
                // direction comes from the first element.
                nodesList[i].leftPar = "";
                nodesList[i].leftVal = 0;
                SetNodeValues(nodesList[i], entityList[i], false);
                SetNodeDirection(nodesList[i], entityList[i]);
            }
            else if (i == nodesList.Count - 1)
            {
                // The last node has no element after it, so its right values are cleared and its
                // direction comes from the last element.
                SetNodeValues(nodesList[i], entityList[i - 1], true);
                nodesList[i].rightPar = "";
                nodesList[i].rightVal = 0;
                SetNodeDirection(nodesList[i], entityList[i - 1]);
            }
            else
            {
                // Left values are set before right ones, so at an inner node inverseDirection ends
                // up taken from the element that starts there.
                SetNodeValues(nodesList[i], entityList[i - 1], true);
                SetNodeValues(nodesList[i], entityList[i], false);
                SelectEntityForNode(nodesList[i], entityList[i - 1], entityList[i]);
            }

            nodesList[i].length = length;
            // The running station only grows while an element follows the node, which keeps the
            // index inside entityList.
            if (i < nodesList.Count - 1)
            {
                length += EntityLength(entityList[i]);
            }

            // lastLenght stays 0 for the first node, since no element ends there.
            nodesList[i].lastLenght = 0;
            if (i != 0)
            {
                nodesList[i].lastLenght = EntityLength(entityList[i - 1]);
            }

            nodesList[i].DrawFull();
        }
    }

    /// <summary>
    /// Sets a node's direction vector, which the exporters turn into the tangent by taking its
    /// perpendicular. A line gives the negated perpendicular of its vector. A circle uses the
    /// LineInfo between centre and node, built centre-to-node for clockwise arcs and node-to-centre
    /// otherwise, so the two rotations give opposite vectors. Clothoids and egg clothoids leave the
    /// direction unchanged.
    /// </summary>
    private void SetNodeDirection(Node node, Entity entity)
    {
        switch (entity.entityType)
        {
            case EntityType.Line:
                node.direction = ((LineEntity)entity).line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
                break;
            case EntityType.Circle:
                CircleEntity ce = (CircleEntity)entity;
                if (ce.isClockWise)
                {
                    node.direction = new LineInfo(ce.circle.CenterPoint, node._point.ToPoint3d_Em())
                        .GetVector2d().GetNormal();
                }
                else
                {
                    node.direction = new LineInfo(node._point.ToPoint3d_Em(), ce.circle.CenterPoint)
                        .GetVector2d().GetNormal();
                }

                break;
            case EntityType.Clothoide:
                break;
            case EntityType.EggClothoide:
                break;
        }
    }

    /// <summary>
    /// Chooses which neighbour sets an inner node's direction: the element before if it is a line
    /// or circle, else the element after if it is one, else the element before again. Worked: for
    /// clothoid then circle, the circle after is used; for clothoid then clothoid the first
    /// clothoid is passed, and SetNodeDirection leaves the direction as it was.
    /// </summary>
    private void SelectEntityForNode(Node node, Entity entity1, Entity entity2)
    {
        switch (entity1.entityType)
        {
            case EntityType.Line:
                SetNodeDirection(node, entity1);
                break;
            case EntityType.Circle:
                SetNodeDirection(node, entity1);
                break;
            default:
            {
                switch (entity2.entityType)
                {
                    case EntityType.Line:
                        SetNodeDirection(node, entity2);
                        break;
                    case EntityType.Circle:
                        SetNodeDirection(node, entity2);
                        break;
                    default:
                        SetNodeDirection(node, entity1);
                        break;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Records the kind and size of a neighbouring element's value, on the left side when before is
    /// true (the element ends at the node) and on the right otherwise. Lines and circles store "R"
    /// with 0 or the circle radius, clothoids and egg clothoids store "A" with their parameter.
    /// inverseDirection is set from the same element: true for a counterclockwise circle, or the
    /// clothoid's own flag, while a line leaves it untouched. The fixed-width exporters read these
    /// pairs to fill the radius and parameter columns.
    /// </summary>
    private void SetNodeValues(Node node, Entity entity, bool before)
    {
        if (before)
        {
            switch (entity.entityType)
            {
                case EntityType.Line:
                    node.leftPar = "R";
                    node.leftVal = 0;
                    break;

                case EntityType.Circle:
                    node.leftPar = "R";
                    node.leftVal = ((CircleEntity)entity).circle.Radius;
                    if (!((CircleEntity)entity).isClockWise)
                    {
                        node.inverseDirection = true;
                    }
                    else
                    {
                        node.inverseDirection = false;
                    }

                    break;
                case EntityType.Clothoide:
                    node.leftPar = "A";
                    node.leftVal = ((ClothoideEntity)entity).clothoide.A;
                    node.inverseDirection = ((ClothoideEntity)entity).inverseDirection;
                    break;
                case EntityType.EggClothoide:
                    node.leftPar = "A";
                    node.leftVal = ((EggClothoideEntity)entity).clothoide.A;
                    node.inverseDirection = ((EggClothoideEntity)entity).inverseDirection;
                    break;
            }
        }
        else
        {
            switch (entity.entityType)
            {
                case EntityType.Line:
                    node.rightPar = "R";
                    node.rightVal = 0;
                    break;

                case EntityType.Circle:
                    node.rightPar = "R";
                    node.rightVal = ((CircleEntity)entity).circle.Radius;
                    if (!((CircleEntity)entity).isClockWise)
                    {
                        node.inverseDirection = true;
                    }
                    else
                    {
                        node.inverseDirection = false;
                    }

                    break;
                case EntityType.Clothoide:
                    node.rightPar = "A";
                    node.rightVal = ((ClothoideEntity)entity).clothoide.A;
                    node.inverseDirection = ((ClothoideEntity)entity).inverseDirection;
                    break;
                case EntityType.EggClothoide:
                    node.rightPar = "A";
                    node.rightVal = ((EggClothoideEntity)entity).clothoide.A;
                    node.inverseDirection = ((EggClothoideEntity)entity).inverseDirection;
                    break;
            }
        }
    }

    /// <summary>
    /// Removes an element from either end of the axis when the picked handle belongs to the line or
    /// text drawn for the first or last node; a pick on an inner node changes nothing. The matching
    /// polyline vertices are removed from the same end, and node and element are removed together
    /// so the node list stays one longer than the element list.
    /// </summary>
    public void DeleteEntity(Handle entityId)
    {
        if (nodesList[0].lineId == entityId.Value || nodesList[0].textId == entityId.Value)
        {
            if (entityList[0].entityType == EntityType.Clothoide || entityList[0].entityType == EntityType.EggClothoide)
            {
                int num = 0;
                if (entityList[0].entityType == EntityType.Clothoide)
                {
                    num = ((ClothoideEntity)entityList[0]).numOfPoints;
                }

                if (entityList[0].entityType == EntityType.EggClothoide)
                {
                    num = ((EggClothoideEntity)entityList[0]).numOfPoints;
                }

                // Clothoids and egg clothoids were drawn as numOfPoints vertices when they were
                // added, so that many vertices are removed from the front; any other element
                // removes one vertex.
                for (int i = 0; i < num; i++)
                {
                    RemovePolylinePoint(true);
                }
            }
            else
            {
                RemovePolylinePoint(true);
            }

            // After the first node goes, every remaining node is erased, renumbered one lower and
            // redrawn so the numbering shown in the drawing starts at 1 again.
            nodesList[0].Delete();
            nodesList.RemoveAt(0);
            foreach (var node in nodesList)
            {
                node.Delete();
                node.number--;
                node.Draw();
            }

            entityList.RemoveAt(0);
        }

        // This check runs after the first-node branch and sees the lists as that branch left them;
        // the last node and element are removed from the end, and the remaining nodes keep their
        // numbers.
        if (nodesList[^1].lineId == entityId.Value || nodesList[^1].textId == entityId.Value)
        {
            if (entityList[^1].entityType == EntityType.Clothoide || entityList[^1].entityType == EntityType.EggClothoide)
            {
                int num = 0;
                if (entityList[^1].entityType == EntityType.Clothoide)
                {
                    num = ((ClothoideEntity)entityList[^1]).numOfPoints;
                }

                if (entityList[^1].entityType == EntityType.EggClothoide)
                {
                    num = ((EggClothoideEntity)entityList[^1]).numOfPoints;
                }

                for (int i = 0; i < num; i++)
                {
                    RemovePolylinePoint(false);
                }
            }
            else
            {
                RemovePolylinePoint(false);
            }

            nodesList[^1].Delete();
            nodesList.RemoveAt(nodesList.Count - 1);
            entityList.RemoveAt(entityList.Count - 1);
        }
    }

    /// <summary>
    /// Adds a transition clothoid at the axis end: after a circle it leads out to a picked line,
    /// after a line it leads into a picked circle. An axis ending in a clothoid gets only a
    /// message, and one ending in an egg clothoid is left unchanged.
    /// </summary>
    public void CreateClotoide()
    {
        switch (entityList[^1].entityType)
        {
            case EntityType.Circle:
                ClothoideCircleFirst();
                break;
            case EntityType.Line:
                ClothoideLineFirst();
                break;
            case EntityType.Clothoide:
                Helper.editor.WriteMessage("\nClothoide can't be created");
                break;
        }
    }

    /// <summary>
    /// Picks the line the clothoid should run out to from the current end circle.
    /// </summary>
    private void ClothoideCircleFirst()
    {
        CircleEntity refCircle = (CircleEntity)entityList[^1];
        LineEntity newLine = ObjectSelector.SelectLineWithId();
        
        ClothoideCircleFirst(refCircle, newLine);
    }
    
    private void ClothoideCircleFirst22(CircleEntity circle, LineEntity line)
    {
        if (circle.GetOrientationFromLine(line.line) ==
            circle.isClockWise)
        {
            line.line.SwapPoints();
        }

        ClothoideEntity newClothoide =
            ClothoideOperations.CalculateClothoide(line, circle);
        line.line.SwapPoints();
        circle.SetEndPoint(newClothoide.clothoide.endPoint);
        nodesList[^1].Delete();
        nodesList[^1]._point = newClothoide.clothoide.endPoint;
        nodesList[^1].Draw();
        line.line = new LineInfo(line.line.StartPoint,
            newClothoide.clothoide.startPoint.ToPoint3d_Em());

        entityList.Add(newClothoide);
        nodesList.Add(new Node(newClothoide.clothoide.startPoint,
            line.line.GetVector2d()
                .GetPerpendicularVector()
                .GetNormal(), nodesList.Count + 1));

        entityList.Add(line);
        nodesList.Add(new Node(line.line.StartPoint2D,
            line.line.GetVector2d().GetPerpendicularVector().GetNormal(),
            nodesList.Count + 1));

        RemovePolylinePoint(false);
        RemovePolylinePoint(false);
        AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
        AddPolylinePoint(circle.endPoint);


        List<Point2d> points = newClothoide.GetClothoideDrawingPoints();
        points.Reverse();
        AddPolylinePoints(points);

        AddPolylinePoint(line.line.StartPoint2D);
        newClothoide.inverseDirection = true;
        newClothoide.numOfPoints = points.Count;
    }

    /// <summary>
    /// Leaves the end circle through a clothoid onto a line. The line is turned so the rotation it
    /// implies differs from the circle's, the dialog is shown and a closed dialog returns with
    /// nothing changed, and the clothoid is computed from the line and circle. The swap after the
    /// calculation reverses the line once more, the circle is cut back to the clothoid's end point,
    /// and two elements with two nodes are added.
    /// </summary>
    private void ClothoideCircleFirst(CircleEntity circle, LineEntity line)
    {
        if (circle.GetOrientationFromLine(line.line) ==
            circle.isClockWise)
        {
            line.line.SwapPoints();
        }
        var clothoideDialog = new ClothoideDialogCircleFirst(line, circle);
        clothoideDialog.ShowDialog();
        if (clothoideDialog.SelectedOption == DialogOptions.Closed)
        {
            return;
        }
        ClothoideEntity newClothoide =
            ClothoideOperations.CalculateClothoide(line, circle);
        line.line.SwapPoints();
        circle.SetEndPoint(newClothoide.clothoide.endPoint);
        nodesList[^1].Delete();
        nodesList[^1]._point = newClothoide.clothoide.endPoint;
        nodesList[^1].Draw();
        // The line keeps its StartPoint as far end and gets the clothoid's start point as its new
        // EndPoint, so it runs EndPoint to StartPoint like every axis line.
        line.line = new LineInfo(line.line.StartPoint,
            newClothoide.clothoide.startPoint.ToPoint3d_Em());
        
        entityList.Add(newClothoide);
        // The node at the clothoid's start point takes the line's perpendicular as direction, and
        // the last node follows at the line's far end.
        nodesList.Add(new Node(newClothoide.clothoide.startPoint,
            line.line.GetVector2d()
                .GetPerpendicularVector()
                .GetNormal(), nodesList.Count + 1));
        
        entityList.Add(line);
        nodesList.Add(new Node(line.line.StartPoint2D,
            line.line.GetVector2d().GetPerpendicularVector().GetNormal(),
            nodesList.Count + 1));
        
        // The end circle's two vertices are rebuilt for its shorter arc. The clothoid's start lies
        // on the straight and its end on the circle, while travel here goes from circle to
        // straight, so its points are appended reversed, inverseDirection is set and the line's
        // far end closes the polyline.
        RemovePolylinePoint(false);
        RemovePolylinePoint(false);
        AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
        AddPolylinePoint(circle.endPoint);
        
        
        List<Point2d> points = newClothoide.GetClothoideDrawingPoints();
        points.Reverse();
        AddPolylinePoints(points);
        
        AddPolylinePoint(line.line.StartPoint2D);
        newClothoide.inverseDirection = true;
        // numOfPoints records how many vertices this clothoid added, which DeleteEntity uses to
        // remove it again.
        newClothoide.numOfPoints = points.Count;
    }

    /// <summary>
    /// Picks the circle the clothoid should lead into from the current end line.
    /// </summary>
    private void ClothoideLineFirst()
    {
        CircleEntity newCircle = ObjectSelector.SelectCircleWithId();
        LineEntity refLine = (LineEntity)entityList[^1];
        ClothoideLineFirst(newCircle, refLine);
    }
    
    private void ClothoideLineFirst2(CircleEntity circle, LineEntity line)
    {
        ClothoideEntity clothoideEntity = ClothoideOperations.CalculateClothoide(line, circle);
        line.line = new LineInfo(clothoideEntity.clothoide.startPoint.ToPoint3d_Em(), line.line.EndPoint);
        nodesList[^1].Delete();
        nodesList[^1]._point = clothoideEntity.clothoide.startPoint;
        nodesList[^1].Draw();
        circle.OrientationFromClothoide(clothoideEntity);
        circle.SetStartPoint(clothoideEntity.clothoide.endPoint);
        circle.SetEndPointByAngle(45.DegreeToRad());
    
        entityList.Add(clothoideEntity);
        nodesList.Add(new Node(circle.startPoint,
            new LineInfo(circle.startPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));
        entityList.Add(circle);
        nodesList.Add(new Node(circle.endPoint,
            new LineInfo(circle.endPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));
        
        RemovePolylinePoint(false);
        AddPolylinePoints(clothoideEntity.GetClothoideDrawingPoints());
        AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
        AddPolylinePoint(circle.endPoint);
        clothoideEntity.numOfPoints = clothoideEntity.GetClothoideDrawingPoints().Count;
    }
    
    /// <summary>
    /// Leaves the end line through a clothoid into a circle. The dialog computes the clothoid, and
    /// a closed dialog changes nothing. The line is cut back so its forward end is the clothoid
    /// start, and the circle takes its rotation from the clothoid, starts at the clothoid end and
    /// gets a default 45-degree span. The clothoid and the circle are added with nodes at the
    /// circle's start and end.
    /// </summary>
    private void ClothoideLineFirst(CircleEntity circle, LineEntity line)
    {
        var clothoideDialog = new ClothoideDialog(line, circle);
        clothoideDialog.ShowDialog();
        if (clothoideDialog.SelectedOption == DialogOptions.Closed)
        {
            return;
        }

        // The clothoid comes from the dialog's own calculation, so what the dialog showed is what
        // gets built.
        var clothoideEntity = clothoideDialog._clothoideCalculation._cloth;
        line.line = new LineInfo(clothoideEntity.clothoide.startPoint.ToPoint3d_Em(), line.line.EndPoint);
        nodesList[^1].Delete();
        nodesList[^1]._point = clothoideEntity.clothoide.startPoint;
        nodesList[^1].Draw();
        // The circle's rotation must be set before its start and end, since the 45-degree end
        // point is laid out in that rotation.
        circle.OrientationFromClothoide(clothoideEntity);
        circle.SetStartPoint(clothoideEntity.clothoide.endPoint);
        circle.SetEndPointByAngle(45.DegreeToRad());
        
        entityList.Add(clothoideEntity);
        nodesList.Add(new Node(circle.startPoint,
            new LineInfo(circle.startPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));
        entityList.Add(circle);
        nodesList.Add(new Node(circle.endPoint,
            new LineInfo(circle.endPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));
        
        // Only the old line-end vertex is replaced: the clothoid points, then the circle start
        // carrying its bulge, then the circle end follow in travel order.
        RemovePolylinePoint(false);
        AddPolylinePoints(clothoideEntity.GetClothoideDrawingPoints());
        AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
        AddPolylinePoint(circle.endPoint);
        clothoideEntity.numOfPoints = clothoideEntity.GetClothoideDrawingPoints().Count;
    }

    /// <summary>
    /// Connects the end circle to a picked circle with an egg clothoid. The picked circle takes the
    /// end circle's rotation, and the pair is refused when the centres coincide, the outlines
    /// cross, or the circles lie apart with a gap, so only a circle inside the other or two exactly
    /// touching circles go on. The larger circle decides the build order.
    /// </summary>
    public void CreateEggClothoide()
    {
        if (entityList[^1].entityType != EntityType.Circle)
        {
            Helper.editor.WriteMessage("\nClothoide can't be created");
            return;
        }
        var selectedCircle = SelectCircle();
        if (selectedCircle == null) return;
        CircleEntity circle1 = new CircleEntity(selectedCircle);
        CircleEntity refCircle = (CircleEntity)entityList[^1];
        circle1.isClockWise = refCircle.isClockWise;
        // Worked: radii 100 and 60 with centres 20 apart give |100 - 60| = 40, which is over 20,
        // so there is no crossing and no gap and the build goes on; centres 50 apart cross, since
        // 40 < 50 < 160, and are refused.
        if (refCircle.circle.CenterPoint2D == circle1.circle.CenterPoint2D || IsCircleCollision(circle1.circle, refCircle.circle) ||
            refCircle.circle.CenterPoint2D.GetDistanceTo(circle1.circle.CenterPoint2D) >
            (refCircle.circle.Radius + circle1.circle.Radius))
        {
            Helper.editor.WriteMessage("\nClothoide can't be created");
            return;
        }

        // Equal radii take the EggClothoideSmallerFirst branch.
        if (refCircle.circle.Radius > circle1.circle.Radius)
        {
            EggClothoideLargerFirst(refCircle, circle1);
        }
        else
        {
            EggClothoideSmallerFirst(refCircle, circle1);
        }
    }

    /// <summary>
    /// Builds the egg clothoid from the larger end circle into the smaller picked one. The end
    /// circle is cut back to the clothoid start and the last node moves there, the new circle
    /// starts at the clothoid end with a default 45-degree span, and the egg clothoid and circle
    /// are added with their nodes.
    /// </summary>
    private void EggClothoideLargerFirst(CircleEntity circle1, CircleEntity circle2)
    {
        EggClothoideEntity eggClothoide =
            ClothoideOperations.CalculateEggClothoide(circle1, circle2);
        circle1.SetEndPoint(eggClothoide.clothoide.startPoint);
        nodesList[^1].Delete();
        nodesList[^1]._point = eggClothoide.clothoide.startPoint;
        nodesList[^1].Draw();
        circle2.SetStartPoint(eggClothoide.clothoide.endPoint);
        circle2.SetEndPointByAngle(45.DegreeToRad());

        entityList.Add(eggClothoide);
        nodesList.Add(new Node(eggClothoide.clothoide.endPoint,
            new LineInfo(eggClothoide.clothoide.endPoint.ToPoint3d_Em(), circle2.circle.CenterPoint)
                .GetVector2d().GetNormal(),
            nodesList.Count + 1));
        entityList.Add(circle2);
        nodesList.Add(new Node(circle2.endPoint,
            new LineInfo(circle2.endPoint.ToPoint3d_Em(), circle2.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));

        // The end circle's two vertices are rebuilt because its bulge changes, then the clothoid
        // points and the new arc follow in travel order; numOfPoints keeps the vertex count for
        // DeleteEntity.
        RemovePolylinePoint(false);
        RemovePolylinePoint(false);
        AddPolylinePointWithBulge(circle1.startPoint, circle1.GetBulge());
        AddPolylinePoint(circle1.endPoint);
        List<Point2d> points = eggClothoide.GetClothoideDrawingPoints();
        AddPolylinePoints(points);
        AddPolylinePointWithBulge(circle2.startPoint, circle2.GetBulge());
        AddPolylinePoint(circle2.endPoint);
        eggClothoide.numOfPoints = points.Count;
    }

    /// <summary>
    /// Builds the egg clothoid when the picked circle is at least as large as the end circle. Both
    /// rotations are flipped and the circles passed in swapped order, so the clothoid is computed
    /// from the picked circle back toward the end circle as if travelling in reverse; the flags are
    /// then restored. Its end point therefore lies on the end circle and its start point on the
    /// picked one, its points are appended reversed, and inverseDirection is set.
    /// </summary>
    private void EggClothoideSmallerFirst(CircleEntity circle1, CircleEntity circle2)
    {
        // The flips must be undone right after the calculation, because SetEndPoint, SetStartPoint
        // and GetBulge below work in the circles' real rotation.
        circle1.isClockWise = !circle1.isClockWise;
        circle2.isClockWise = !circle2.isClockWise;
        EggClothoideEntity eggClothoide =
            ClothoideOperations.CalculateEggClothoide(circle2, circle1);
        circle1.isClockWise = !circle1.isClockWise;
        circle2.isClockWise = !circle2.isClockWise;
        circle1.SetEndPoint(eggClothoide.clothoide.endPoint);
        nodesList[^1].Delete();
        nodesList[^1]._point = eggClothoide.clothoide.endPoint;
        nodesList[^1].Draw();
        circle2.SetStartPoint(eggClothoide.clothoide.startPoint);
        circle2.SetEndPointByAngle(45.DegreeToRad());

        entityList.Add(eggClothoide);
        nodesList.Add(new Node(eggClothoide.clothoide.startPoint,
            new LineInfo(eggClothoide.clothoide.startPoint.ToPoint3d_Em(), circle2.circle.CenterPoint)
                .GetVector2d().GetNormal(),
            nodesList.Count + 1));
        entityList.Add(circle2);
        nodesList.Add(new Node(circle2.endPoint,
            new LineInfo(circle2.endPoint.ToPoint3d_Em(), circle2.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));

        RemovePolylinePoint(false);
        RemovePolylinePoint(false);
        AddPolylinePointWithBulge(circle1.startPoint, circle1.GetBulge());
        AddPolylinePoint(circle1.endPoint);
        List<Point2d> points = eggClothoide.GetClothoideDrawingPoints();
        points.Reverse();
        AddPolylinePoints(points);
        AddPolylinePointWithBulge(circle2.startPoint, circle2.GetBulge());
        AddPolylinePoint(circle2.endPoint);
        eggClothoide.inverseDirection = true;
        eggClothoide.numOfPoints = points.Count;
    }

    /// <summary>
    /// True only when the two outlines cross at two points, that is when the centre distance c lies
    /// strictly between |r1 - r2| and r1 + r2. Worked: r1 = 5, r2 = 3 and c = 4 give 2 &lt; 4 &lt;
    /// 8, so true; c = 1 puts one circle inside the other, false; c = 8 means they only touch, also
    /// false.
    /// </summary>
    private bool IsCircleCollision(CircleInfo circle1, CircleInfo circle2)
    {
        double x1 = circle1.CenterPoint2D.X;
        double y1 = circle1.CenterPoint2D.Y;
        double r1 = circle1.Radius;

        double x2 = circle2.CenterPoint2D.X;
        double y2 = circle2.CenterPoint2D.Y;
        double r2 = circle2.Radius;

        // Vzdialenos medzi stredami kruhov
        double dx = x2 - x1;
        double dy = y2 - y1;
        double c = Math.Sqrt(dx * dx + dy * dy);

        // Kontrola kolízie
        bool collision = Math.Abs(r1 - r2) < c && c < r1 + r2;
        return collision;
    }

    /// <summary>
    /// Runs VendeClothoideLineFirst only when the axis ends in a line; a circle or clothoid end
    /// gets a message and an egg clothoid end is left unchanged.
    /// </summary>
    public void CreateVendeClotoide()
    {
        switch (entityList[^1].entityType)
        {
            case EntityType.Circle:
                Helper.editor.WriteMessage("\nClothoide can't be created");
                break;
            case EntityType.Line:
                VendeClothoideLineFirst();
                break;
            case EntityType.Clothoide:
                Helper.editor.WriteMessage("\nClothoide can't be created");
                break;
        }
    }

    /// <summary>
    /// From an axis ending in a line, builds a chain through a picked circle and a second circle of
    /// the same radius: clothoid, circle, clothoid, clothoid, second circle, clothoid and a final
    /// line, seven elements with seven new nodes. Helper lines are laid out around the axis end and
    /// the circle centre, CalculateClothoide fits each clothoid to one helper line and one circle,
    /// and the elements are then appended and drawn in travel order. A cancelled circle pick
    /// returns with nothing changed.
    /// </summary>
    private void VendeClothoideLineFirst()
    {
        var selectedCircle = SelectCircle();
        if (selectedCircle == null) return;
        CircleEntity mainCircle = new CircleEntity(selectedCircle);
        LineEntity mainLine = (LineEntity)entityList[^1];

        // centerLine joins the circle centre to the axis end; its angle against the end line, from
        // GetAngleDifference, rotates it to give the unit offset direction normalOffsetVec.
        LineEntity centerLine = new LineEntity(new LineInfo(mainCircle.circle.CenterPoint, mainLine.line.StartPoint));
        double difference = GetAngleDifference(mainLine, centerLine);

        Vector2d vecAxis = centerLine.line.GetVector2d();
        vecAxis = vecAxis.RotateBy(difference);
        Vector2d normalOffsetVec = vecAxis.GetNormal();

        // outCircleLine is a helper line that ends at the axis end and starts 100 units away along
        // normalOffsetVec.
        LineEntity outCircleLine = new LineEntity(new LineInfo(
            (mainLine.line.StartPoint2D + normalOffsetVec * 100).ToPoint3d_Em(),
            mainLine.line.StartPoint));

        //region vypocet pruseciku osnovy s kruznicou
        ClothoideEntity mainLineClothoide =
            ClothoideOperations.CalculateClothoide(mainLine, mainCircle);

        // The helper line is reversed only for the clothoid calculation and restored right after,
        // so its EndPoint is again the axis end.
        outCircleLine.line.SwapPoints();
        ClothoideEntity outCircleClothoide =
            ClothoideOperations.CalculateClothoide(outCircleLine, mainCircle);
        outCircleLine.line.SwapPoints();
        // distOutCircle is the gap between the helper line's EndPoint and the start of its
        // clothoid; twice this distance along normalOffsetVec places the start of parSecLine.
        double distOutCircle = outCircleLine.line.EndPoint2D.GetDistanceTo(outCircleClothoide.clothoide.startPoint);


        LineEntity parSecLine = new LineEntity(new LineInfo(
            (mainLine.line.StartPoint2D + normalOffsetVec * distOutCircle * 2).ToPoint3d_Em(),
            mainLine.line.StartPoint));


        // parSecVecLine ends at parSecLine's start and begins one end-line vector away from it,
        // giving a second helper line through that point.
        LineEntity parSecVecLine = new LineEntity(new LineInfo(
            (parSecLine.line.StartPoint2D + mainLine.line.GetVector2d())
            .ToPoint3d_Em(),
            parSecLine.line.StartPoint));

        //offsetovat body odkud vychazi o 100 v normalovem smeru

        Line2d vecLine1;
        Line2d vecLine2;

        // The side of the 100-unit offsets follows the turn between the two helper lines, using
        // the same rule as CreateArc.
        if (isAngleOnTop(parSecLine, parSecVecLine))
        {
            vecLine1 = parSecLine.line.GetOffsetLine2d(100);
            vecLine2 = parSecVecLine.line.GetOffsetLine2d(100);
        }
        else
        {
            vecLine1 = parSecLine.line.GetOffsetLine2d(-100);
            vecLine2 = parSecVecLine.line.GetOffsetLine2d(-100);
        }

        // pivotVecLine joins the meeting point of the two offset lines to the meeting point of the
        // helper lines themselves; its normal, scaled by the length of centerLine, places the
        // second circle's centre from the pivot line's end.
        LineInfo pivotVecLine = new LineInfo(vecLine1.IntersectWith(vecLine2)[0].ToPoint3d_Em(),
            parSecLine.line.GetLine2d()
                .IntersectWith(parSecVecLine.line.GetLine2d())[0].ToPoint3d_Em());

        Vector2d pivotVecLineVec = pivotVecLine.GetVector2d();
        Vector2d pivotNormalVecLineVec = pivotVecLineVec.GetNormal();

        double axisLength = centerLine.line.StartPoint2D.GetDistanceTo(centerLine.line.EndPoint2D);

        CircleEntity vendeCircle = new CircleEntity(new CircularArc2d(
            pivotVecLine.EndPoint2D + pivotNormalVecLineVec * axisLength,
            mainCircle.circle.Radius));

        // Each helper line gets its own clothoid into the second circle; parSecVecLine is reversed
        // only for its calculation and then restored.
        ClothoideEntity vendeClothoidePar1 =
            ClothoideOperations.CalculateClothoide(parSecLine, vendeCircle);

        parSecVecLine.line.SwapPoints();
        ClothoideEntity vendeClothoidePar2 =
            ClothoideOperations.CalculateClothoide(parSecVecLine, vendeCircle);
        parSecVecLine.line.SwapPoints();

        //endregion

        mainLine.line = new LineInfo(mainLineClothoide.clothoide.startPoint.ToPoint3d_Em(),
            mainLine.line.EndPoint);

        // The end line was cut back to the first clothoid's start just above, so the last node is
        // erased, moved there and redrawn.
        nodesList[^1].Delete();
        nodesList[^1]._point = mainLineClothoide.clothoide.startPoint;
        nodesList[^1].Draw();

        //region pridani prvnich elementu

        mainCircle.OrientationFromClothoide(mainLineClothoide);
        // The picked circle takes its rotation from the first clothoid and spans from that
        // clothoid's end to the end of the clothoid fitted from outCircleLine.
        mainCircle.SetStartPoint(mainLineClothoide.clothoide.endPoint);
        mainCircle.SetEndPoint(outCircleClothoide.clothoide.endPoint);

        entityList.Add(mainLineClothoide);
        nodesList.Add(new Node(mainCircle.startPoint,
            new LineInfo(mainCircle.startPoint.ToPoint3d_Em(), mainCircle.circle.CenterPoint).GetVector2d()
                .GetNormal(),
            nodesList.Count + 1));

        entityList.Add(mainCircle);
        nodesList.Add(new Node(mainCircle.endPoint,
            new LineInfo(mainCircle.endPoint.ToPoint3d_Em(), mainCircle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));

        entityList.Add(outCircleClothoide);
        nodesList.Add(new Node(outCircleClothoide.clothoide.startPoint,
            parSecLine.line.GetVector2d().GetPerpendicularVector().GetNormal(),
            nodesList.Count + 1));

        //endregion

        //region pridani druhych elementu

        vendeCircle.OrientationFromClothoide(vendeClothoidePar1);
        // The second circle is set up the same way, from the end of its first clothoid to the end
        // of its second.
        vendeCircle.SetStartPoint(vendeClothoidePar1.clothoide.endPoint);
        vendeCircle.SetEndPoint(vendeClothoidePar2.clothoide.endPoint);

        entityList.Add(vendeClothoidePar1);
        nodesList.Add(new Node(vendeCircle.startPoint,
            new LineInfo(vendeCircle.startPoint.ToPoint3d_Em(), vendeCircle.circle.CenterPoint).GetVector2d()
                .GetNormal(),
            nodesList.Count + 1));

        entityList.Add(vendeCircle);
        nodesList.Add(new Node(vendeCircle.endPoint,
            new LineInfo(vendeCircle.endPoint.ToPoint3d_Em(), mainCircle.circle.CenterPoint).GetVector2d()
                .GetNormal(),
            nodesList.Count + 1));

        entityList.Add(vendeClothoidePar2);
        nodesList.Add(new Node(vendeClothoidePar2.clothoide.startPoint,
            parSecVecLine.line.GetVector2d().GetPerpendicularVector().GetNormal(), nodesList.Count + 1));

        //endregion

        parSecVecLine.line = new LineInfo(parSecVecLine.line.StartPoint,
            vendeClothoidePar2.clothoide.startPoint.ToPoint3d_Em());

        // The final line now ends at the last clothoid's start and keeps its far StartPoint, so it
        // runs EndPoint to StartPoint like every axis line.
        entityList.Add(parSecVecLine);
        nodesList.Add(new Node(parSecVecLine.line.StartPoint2D,
            parSecVecLine.line.GetVector2d().GetPerpendicularVector().GetNormal(),
            nodesList.Count + 1));

        // The polyline is rebuilt from the old end vertex onward in travel order; clothoids
        // entered from their circle end are appended reversed, and each clothoid's vertex count
        // goes into numOfPoints for DeleteEntity.
        RemovePolylinePoint(false);
        AddPolylinePoints(mainLineClothoide.GetClothoideDrawingPoints());
        AddPolylinePointWithBulge(mainCircle.startPoint, mainCircle.GetBulge());
        AddPolylinePoint(mainCircle.endPoint);
        List<Point2d> vendeClothoide22Points = outCircleClothoide.GetClothoideDrawingPoints();
        vendeClothoide22Points.Reverse();
        AddPolylinePoints(vendeClothoide22Points);

        mainLineClothoide.numOfPoints = mainLineClothoide.GetClothoideDrawingPoints().Count;
        outCircleClothoide.numOfPoints = vendeClothoide22Points.Count;


        AddPolylinePoints(vendeClothoidePar1.GetClothoideDrawingPoints());
        AddPolylinePointWithBulge(vendeCircle.startPoint, vendeCircle.GetBulge());
        AddPolylinePoint(vendeCircle.endPoint);
        List<Point2d> vendeClothoidePar2Points = vendeClothoidePar2.GetClothoideDrawingPoints();
        vendeClothoidePar2Points.Reverse();
        AddPolylinePoints(vendeClothoidePar2Points);
        AddPolylinePoint(parSecVecLine.line.StartPoint2D);
        vendeClothoidePar1.numOfPoints = vendeClothoidePar1.GetClothoideDrawingPoints().Count;
        vendeClothoidePar2.numOfPoints = vendeClothoidePar2Points.Count;
    }
    
    /// <summary>
    /// Runs CreateVerbundClothoidesLineFirst only when the axis ends in a line; a circle or
    /// clothoid end gets a message and an egg clothoid end is left unchanged.
    /// </summary>
    public void CreateVerbundClothoides()
    {
        switch (entityList[^1].entityType)
        {
            case EntityType.Circle:
                Helper.editor.WriteMessage("\nClothoide can't be created");
                break;
            case EntityType.Line:
                CreateVerbundClothoidesLineFirst();
                break;
            case EntityType.Clothoide:
                Helper.editor.WriteMessage("\nClothoide can't be created");
                break;
        }
    }

    /// <summary>
    /// Links the end line to a picked second line through clothoid, circle and clothoid computed by
    /// VerbundDialog. A closed dialog leaves the axis unchanged. Four elements and four nodes are
    /// added, and the second clothoid is marked inverted because it is travelled from its circle
    /// end toward the straight.
    /// </summary>
    public void CreateVerbundClothoidesLineFirst()
    {
        LineEntity mainLine = (LineEntity)entityList[^1];

        // The picked line is turned so its EndPoint is the end nearer the axis end, the same rule
        // AddLineLineFirst uses.
        LineEntity newLine = new LineEntity(ObjectSelector.SelectLine());
        if (mainLine.line.StartPoint2D.GetDistanceTo(newLine.line.StartPoint2D)
            < mainLine.line.StartPoint2D.GetDistanceTo(newLine.line.EndPoint2D))
        {
            newLine.line.SwapPoints();
        }

        // The dialog receives both lines in travel order and returns the two clothoids and the
        // circle between them.
        VerbundDialog verbundDialog = new VerbundDialog(mainLine.line, newLine.line);
        verbundDialog.ShowDialog();

        if (verbundDialog.SelectedOption == DialogOptions.Closed)
        {
            return;
        }

        ClothoideEntity clothoide1 = verbundDialog.Verbund.Cl1;
        ClothoideEntity clothoide2 = verbundDialog.Verbund.Cl2;
        CircleEntity circle = verbundDialog.Verbund.Cir;


        // The end line is cut back to the first clothoid's start, and the last node moves there.
        mainLine.line = new LineInfo(clothoide1.clothoide.startPoint.ToPoint3d_Em(),
            mainLine.line.EndPoint);

        nodesList[^1].Delete();
        nodesList[^1]._point = clothoide1.clothoide.startPoint;
        nodesList[^1].Draw();

        entityList.Add(clothoide1);
        nodesList.Add(new Node(circle.startPoint,
            new LineInfo(circle.startPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));

        entityList.Add(circle);
        nodesList.Add(new Node(circle.endPoint,
            new LineInfo(circle.endPoint.ToPoint3d_Em(), circle.circle.CenterPoint).GetVector2d().GetNormal(),
            nodesList.Count + 1));

        entityList.Add(clothoide2);
        nodesList.Add(new Node(clothoide2.clothoide.startPoint,
            newLine.line.GetVector2d().GetPerpendicularVector().GetNormal(),
            nodesList.Count + 1));

        // The picked line gets the second clothoid's start as its EndPoint and keeps its far
        // StartPoint.
        newLine.line = new LineInfo(newLine.line.StartPoint,
            clothoide2.clothoide.startPoint.ToPoint3d_Em());

        entityList.Add(newLine);
        nodesList.Add(new Node(newLine.line.StartPoint2D,
            newLine.line.GetVector2d().GetPerpendicularVector().GetNormal(),
            nodesList.Count + 1));

        // After the old end vertex is removed, the cut line end is added back, then the first
        // clothoid, the circle with its bulge, the second clothoid reversed, and both ends of the
        // picked line.
        RemovePolylinePoint(false);
        AddPolylinePoint(mainLine.line.StartPoint2D);
        AddPolylinePoints(clothoide1.GetClothoideDrawingPoints());
        AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
        AddPolylinePoint(circle.endPoint);

        List<Point2d> clothoide2Points = clothoide2.GetClothoideDrawingPoints();
        clothoide2Points.Reverse();
        AddPolylinePoints(clothoide2Points);
        AddPolylinePoint(newLine.line.EndPoint2D);
        AddPolylinePoint(newLine.line.StartPoint2D);

        clothoide1.numOfPoints = clothoide1.GetClothoideDrawingPoints().Count;
        clothoide2.numOfPoints = clothoide2Points.Count;
        clothoide2.inverseDirection = true;
    }

    /// <summary>
    /// Fits a tangent arc between the end line and a picked line; only an axis ending in a line is
    /// accepted, any other end gets a message.
    /// </summary>
    public void CreateArc()
    {
        if (entityList[^1].entityType != EntityType.Line)
        {
            Helper.editor.WriteMessage("\nArc can't be created");
            return;
        }

        LineEntity newLine = new LineEntity(ObjectSelector.SelectLine());
        
        LineEntity refLine = (LineEntity)entityList[^1];
        CreateArc(refLine, newLine);
    }
    
    private void CreateArc22(LineEntity line1, LineEntity line2)
    {
        if ((line1.line.StartPoint2D.GetDistanceTo(line2.line.EndPoint2D) >
             line1.line.StartPoint2D.GetDistanceTo(line2.line.StartPoint2D)))
        {
            line2.line.SwapPoints();
        }

        if ((Math.Abs(line1.line.GetVector2d().Angle - line2.line.GetVector2d().Angle) < 0.000000001))
        {
            Helper.editor.WriteMessage("\nArc can't be created");
        }
        else
        {
            double? radius = default;
            Point2d offsetDistancePnt = ObjectSelector.SelectPoint(ref radius);
            double offsetDist;
            if (radius == null)
            {
                offsetDist = CalculateRadiusOfCircleIteration(offsetDistancePnt, line1, line2);
            }
            else
            {
                offsetDist = (double)radius;
            }

            Line2d vecLine1;
            Line2d vecLine2;
            Vector2d ccVecOut1;
            Vector2d ccVecOut2;
            if (isAngleOnTop(line1, line2))
            {
                vecLine1 = line1.line.GetOffsetLine2d(offsetDist);
                vecLine2 = line2.line.GetOffsetLine2d(offsetDist);
                ccVecOut1 = line1.line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
                ccVecOut2 = line2.line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
            }
            else
            {
                vecLine1 = line1.line.GetOffsetLine2d(-offsetDist);
                vecLine2 = line2.line.GetOffsetLine2d(-offsetDist);
                ccVecOut1 = line1.line.GetVector2d().GetPerpendicularVector().GetNormal();
                ccVecOut2 = line2.line.GetVector2d().GetPerpendicularVector().GetNormal();
            }

            CircleEntity tempCircle = new CircleEntity(new CircularArc2d(vecLine1.IntersectWith(vecLine2)[0], offsetDist));
            Point2d[] points =
                tempCircle.circle.GetCircularArc2d()
                    .IntersectWith(new Line2d(tempCircle.circle.CenterPoint2D, ccVecOut1));
            Point2d farPoint = tempCircle.circle.CenterPoint2D + ccVecOut1 * 10000;
            Point2d tan1 = Helper.GetCloserPoint(points, farPoint);
            points =
                tempCircle.circle.GetCircularArc2d()
                    .IntersectWith(new Line2d(tempCircle.circle.CenterPoint2D, ccVecOut2));
            farPoint = tempCircle.circle.CenterPoint2D + ccVecOut2 * 10000;
            Point2d tan2 = Helper.GetCloserPoint(points, farPoint);
            tempCircle.SetStartPoint(tan1);
            tempCircle.SetEndPoint(tan2);
            tempCircle.isClockWise = tempCircle.GetOrientationFromLine(line1.line);
            line1.line =
                new LineInfo(tan1.ToPoint3d_Em(), line1.line.EndPoint);
            nodesList[^1].Delete();
            nodesList[^1]._point = tan1;
            nodesList[^1].Draw();
            line2.line = new LineInfo(line2.line.StartPoint,
                tan2.ToPoint3d_Em());

            entityList.Add(tempCircle);
            nodesList.Add(new Node(tempCircle.endPoint, ccVecOut2,
                nodesList.Count + 1));
            entityList.Add(line2);
            nodesList.Add(new Node(line2.line.StartPoint2D, ccVecOut2,
                nodesList.Count + 1));

            RemovePolylinePoint(false);
            AddPolylinePointWithBulge(tempCircle.startPoint, tempCircle.GetBulge());
            AddPolylinePoint(tempCircle.endPoint);
            AddPolylinePoint(line2.line.StartPoint2D);
        }
    }
    /// <summary>
    /// Joins two lines with a tangent arc whose radius comes from ArcDialog. line2 is turned so its
    /// EndPoint is the end nearer line1's forward end, lines with the same direction angle are
    /// refused, and a closed dialog changes nothing. Both lines are offset by the radius to the
    /// same side of the turn; the offsets meet at the arc centre, and the tangent points lie one
    /// radius from the centre along ccVecOut1 and ccVecOut2.
    /// </summary>
    private void CreateArc(LineEntity line1, LineEntity line2)
    {
        if ((line1.line.StartPoint2D.GetDistanceTo(line2.line.EndPoint2D) >
             line1.line.StartPoint2D.GetDistanceTo(line2.line.StartPoint2D)))
        {
            line2.line.SwapPoints();
        }

        // Two vectors with angles within 1e-9 radians of each other count as the same direction,
        // so no corner exists to round.
        if ((Math.Abs(line1.line.GetVector2d().Angle - line2.line.GetVector2d().Angle) < 0.000000001))
        {
            Helper.editor.WriteMessage("\nArc can't be created");
        }
        else
        {
            var dialog = new ArcDialog(line1, line2);
            dialog.ShowDialog();
            if (dialog.SelectedOption == DialogOptions.Closed)
            {
                return;
            }
            double offsetDist = dialog.Radius;
            
            Line2d vecLine1;
            Line2d vecLine2;
            Vector2d ccVecOut1;
            Vector2d ccVecOut2;
            // isAngleOnTop tells which way the axis turns from line1 to line2; the offset sign and
            // the side of the normals ccVecOut1 and ccVecOut2 both follow it.
            if (isAngleOnTop(line1, line2))
            {
                vecLine1 = line1.line.GetOffsetLine2d(offsetDist);
                vecLine2 = line2.line.GetOffsetLine2d(offsetDist);
                ccVecOut1 = line1.line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
                ccVecOut2 = line2.line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
            }
            else
            {
                vecLine1 = line1.line.GetOffsetLine2d(-offsetDist);
                vecLine2 = line2.line.GetOffsetLine2d(-offsetDist);
                ccVecOut1 = line1.line.GetVector2d().GetPerpendicularVector().GetNormal();
                ccVecOut2 = line2.line.GetVector2d().GetPerpendicularVector().GetNormal();
            }

            // The arc centre is the first intersection of the two offset lines, and the circle
            // there has the dialog radius.
            CircleEntity tempCircle = new CircleEntity(new CircularArc2d(vecLine1.IntersectWith(vecLine2)[0], offsetDist));
            // The line through the centre along ccVecOut1 meets the circle twice; the point closer
            // to a far point 10000 units along ccVecOut1 is the one on that side, taken as the
            // tangent point on line1, and the same is done for line2 below.
            Point2d[] points =
                tempCircle.circle.GetCircularArc2d()
                    .IntersectWith(new Line2d(tempCircle.circle.CenterPoint2D, ccVecOut1));
            Point2d farPoint = tempCircle.circle.CenterPoint2D + ccVecOut1 * 10000;
            Point2d tan1 = Helper.GetCloserPoint(points, farPoint);
            points =
                tempCircle.circle.GetCircularArc2d()
                    .IntersectWith(new Line2d(tempCircle.circle.CenterPoint2D, ccVecOut2));
            farPoint = tempCircle.circle.CenterPoint2D + ccVecOut2 * 10000;
            Point2d tan2 = Helper.GetCloserPoint(points, farPoint);
            tempCircle.SetStartPoint(tan1);
            tempCircle.SetEndPoint(tan2);
            // The rotation is read from line1 after both arc ends are set.
            tempCircle.isClockWise = tempCircle.GetOrientationFromLine(line1.line);
            // line1 is cut back to the first tangent point, the last node moves there, and line2
            // is cut to end at the second tangent point.
            line1.line =
                new LineInfo(tan1.ToPoint3d_Em(), line1.line.EndPoint);
            nodesList[^1].Delete();
            nodesList[^1]._point = tan1;
            nodesList[^1].Draw();
            line2.line = new LineInfo(line2.line.StartPoint,
                tan2.ToPoint3d_Em());

            // The arc and line2 are added with two nodes, both taking ccVecOut2 as direction.
            entityList.Add(tempCircle);
            nodesList.Add(new Node(tempCircle.endPoint, ccVecOut2,
                nodesList.Count + 1));
            entityList.Add(line2);
            nodesList.Add(new Node(line2.line.StartPoint2D, ccVecOut2,
                nodesList.Count + 1));

            // The old end vertex is replaced by the first tangent point with the arc's bulge, then
            // the second tangent point and line2's far end.
            RemovePolylinePoint(false);
            AddPolylinePointWithBulge(tempCircle.startPoint, tempCircle.GetBulge());
            AddPolylinePoint(tempCircle.endPoint);
            AddPolylinePoint(line2.line.StartPoint2D);
        }
    }

    private double CalculateRadiusOfCircleFromPoint(Point2d pointRef, LineEntity line1, LineEntity line2)
    {
        double
            xReff = pointRef.X,
            yReff = pointRef.Y; //coords of a reference point through which the arc will pass
        double x1 = line1.line.EndPoint2D.X,
            y1 = line1.line.EndPoint2D.Y,
            x1P = line1.line.StartPoint2D.X,
            y1P = line1.line.StartPoint2D.Y,
            x2 = line2.line.EndPoint2D.X,
            y2 = line2.line.EndPoint2D.Y,
            x2P = line2.line.StartPoint2D.X,
            y2P = line2.line.StartPoint2D.Y; //coords of points on lines
        double m1 = (y1P - y1) / (x1P - x1),
            m2 = (y2P - y2) / (x2P - x2),
            q1 = (-(y1P - y1) / (x1P - x1)) * x1 + y1,
            q2 = (-(y2P - y2) / (x2P - x2)) * x2 + y2; //variables from linear equations (aX+b=c)
        double sqrtNumerator1 = Math.Sqrt(1 + m1 * m1),
            sqrtNumerator2 = Math.Sqrt(1 + m2 * m2); //square roots of numerators
        double denominator = m2 - m1,
            nominatorFragment1 = sqrtNumerator1 - sqrtNumerator2,
            nominatorFragment2 = q2 - q1; //parts of formulae which can be simplified (it doesn't make them look better)
        double signDetector1 = m2 * sqrtNumerator1 - m1 * sqrtNumerator2,
            signDetector2 = m2 * q1 - m1 * q2;
        double c = (signDetector1 * signDetector1) / (denominator * denominator) +
                   (sqrtNumerator1 * sqrtNumerator1) / (denominator * denominator) - 1,
            b = (-2 * xReff) * nominatorFragment1 / denominator - 2 * yReff * signDetector1 / denominator
                + (2 * nominatorFragment1 * nominatorFragment2) / (denominator * denominator)
                + (2 * signDetector1 * signDetector2) / (denominator * denominator),
            a = xReff * xReff + (nominatorFragment2 * nominatorFragment2) / (denominator * denominator)
                - (2 * xReff * nominatorFragment2) / (denominator) + (signDetector2 * signDetector2) /
                (denominator * denominator)
                - (2 * yReff * signDetector2) / denominator + yReff * yReff; //coefficients for quadratic equation
        double rp = -0.5 * (b + Math.Sqrt((-4) * c * a + b * b)) / c,
            rn = -0.5 * (b - Math.Sqrt((-4) * c * a + b * b)) / c;
        if (rp > 0)
        {
            return rp;
        }
        else
        {
            return rn;
        }
    }

    /// <summary>
    /// Finds the radius of the arc that touches both lines and passes through pointRef. Points on
    /// the line through the lines' intersection and the intersection of their 10000-unit offsets
    /// are equally far from both lines, so centres are searched there. On that line the code looks
    /// for a zero of f(P) = distance(P, line1) - distance(P, pointRef), since such a point is a
    /// centre whose circle touches line1 and passes through pointRef. The returned radius is the
    /// distance from that point to line1.
    /// </summary>
    internal double CalculateRadiusOfCircleIteration(Point2d pointRef, LineEntity line1, LineEntity line2)
    {
        Line2d midLine;
        Line2d vecLine1;
        Line2d vecLine2;
        Vector2d ccVecOut1;
        Vector2d ccVecOut2;
        if (isAngleOnTop(line1, line2))
        {
            vecLine1 = line1.line.GetOffsetLine2d(10000);
            vecLine2 = line2.line.GetOffsetLine2d(10000);
            ccVecOut1 = line1.line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
            ccVecOut2 = line2.line.GetVector2d().GetPerpendicularVector().Negate().GetNormal();
        }
        else
        {
            vecLine1 = line1.line.GetOffsetLine2d(-10000);
            vecLine2 = line2.line.GetOffsetLine2d(-10000);
            ccVecOut1 = line1.line.GetVector2d().GetPerpendicularVector().GetNormal();
            ccVecOut2 = line2.line.GetVector2d().GetPerpendicularVector().GetNormal();
        }

        LineInfo firstLineInfo = new LineInfo(
            vecLine1.IntersectWith(vecLine2)[0].ToPoint3d_Em(),
            line1.line.GetLine2d().IntersectWith(line2.line.GetLine2d())[0].ToPoint3d_Em());
        midLine = firstLineInfo.GetLine2d();
        Point2d point1 = firstLineInfo.StartPoint2D;
        // FindSecondPoint supplies a point where f has the opposite sign to f(point1), so the
        // search starts with a sign change between the two points.
        Point2d point2 = FindSecondPoint(pointRef, line1, line2, point1,
            firstLineInfo.GetVector2d().GetNormal());

        Vector2d vecDir;
        Point2d point3;


        // Each pass evaluates f at point3, half the gap away from point1 along vecDir; when
        // f(point1) and f(point3) have opposite signs or one is zero, point2 moves to point3,
        // otherwise point1 does. The loop ends only when |f(point3)| falls below 0.000001.
        while (true)
        {
            vecDir = new LineInfo(point2.ToPoint3d_Em(), point1.ToPoint3d_Em()).GetVector2d()
                .GetNormal();
            double distance = point1.GetDistanceTo(point2) / 2;
            point3 = point1 + vecDir * distance;
            double radius = line1.line.GetLine2d().GetDistanceTo(point3) -
                            pointRef.GetDistanceTo(point3);
            double lastRadius =
                line1.line.GetLine2d().GetDistanceTo(point1) -
                pointRef.GetDistanceTo(point1);

            if (lastRadius * radius <= 0)
            {
                point2 = point3;
            }
            else
            {
                point1 = point3;
            }

            if (Math.Abs(radius) < 0.000001)
            {
                break;
            }
        }


        // The result is point3's distance to line1, which equals its distance to pointRef within
        // the tolerance.
        return line1.line.GetLine2d()
            .GetDistanceTo(point3);
    }

    /// <summary>
    /// Steps along dir from firstPoint in whole units from 1 to 99999, testing both directions at
    /// each step, and returns the first point where f has the opposite sign to f(firstPoint).
    /// Worked: if f(firstPoint) is 40 and f first turns negative 37 units forward, that point is
    /// returned. Without a sign change within 99999 units it throws.
    /// </summary>
    private Point2d FindSecondPoint(Point2d pointRef, LineEntity line1, LineEntity line2, Point2d firstPoint,
        Vector2d dir)
    {
        double radius = line1.line.GetLine2d().GetDistanceTo(firstPoint) -
                        pointRef.GetDistanceTo(firstPoint);
        for (int magnitudeOfInc = 1; magnitudeOfInc < 100000; magnitudeOfInc++)
        {
            double radius1 = line1.line.GetLine2d().GetDistanceTo(firstPoint + magnitudeOfInc * dir) -
                             pointRef.GetDistanceTo(firstPoint + magnitudeOfInc * dir);
            double radius2 = line1.line.GetLine2d().GetDistanceTo(firstPoint - magnitudeOfInc * dir) -
                             pointRef.GetDistanceTo(firstPoint - magnitudeOfInc * dir);
            if (radius * radius1 < 0)
            {
                return firstPoint + magnitudeOfInc * dir;
            }

            if (radius * radius2 < 0)
            {
                return firstPoint - magnitudeOfInc * dir;
            }
        }

        throw new Exception("Point not found");
    }
    /// <summary>
    /// True when l2's direction angle lies less than half a turn counterclockwise from l1's; the
    /// difference is wrapped into 0..2π first. Worked: l1 at 0 and l2 at π/2 give π/2, true; l2 at
    /// 3π/2 gives 3π/2, false; equal angles give 0, true.
    /// </summary>
    private bool isAngleOnTop(LineEntity l1, LineEntity l2)
    {
        double angle1 = l1.line.GetVector2d().Angle;
        double angle2 = l2.line.GetVector2d().Angle;
        double angle3 = angle2 - angle1;
        if (angle3 < 0)
        {
            angle3 += Helper.DegreeToRad(360);
        }

        if (angle3 < Helper.DegreeToRad(180))
        {
            //prudky uhol
            return true;
        }
        //ploch uhol
        return false;
    }
    /// <summary>
    /// Same test on two vectors; IsImportCircleOverPi applies it to an arc's start and end
    /// tangents.
    /// </summary>
    private bool isAngleOnTop(Vector2d vec1, Vector2d vec2)
    {
        double angle1 = vec1.Angle;
        double angle2 = vec2.Angle;
        double angle3 = angle2 - angle1;
        if (angle3 < 0)
        {
            angle3 += Helper.DegreeToRad(360);
        }

        if (angle3 < Helper.DegreeToRad(180))
        {
            //prudky uhol
            return true;
        }

        //ploch uhol
        return false;
    }

    /// <summary>
    /// Wraps l2's angle minus l1's into 0..2π and subtracts π, so the result lies between -π and π;
    /// both branches reduce to that. Worked: a difference of π/2 returns -π/2, one of 3π/2 returns
    /// π/2.
    /// </summary>
    private double GetAngleDifference(LineEntity l1, LineEntity l2)
    {
        double angle1 = l1.line.GetVector2d().Angle;
        double angle2 = l2.line.GetVector2d().Angle;
        double angle3 = angle2 - angle1;
        if (angle3 < 0)
        {
            angle3 += Helper.DegreeToRad(360);
        }

        if (angle3 < Helper.DegreeToRad(180))
        {
            //prudky uhol
            return (Helper.DegreeToRad(180) - angle3) * -1;
        }

        //ploch uhol
        return Helper.DegreeToRad(180) - (Helper.DegreeToRad(360) - angle3);
    }

    /// <summary>
    /// Appends an imported line; only its forward StartPoint is added as a vertex, because the
    /// previous element already ends at its EndPoint. Like the other import helpers it adds no
    /// node, since ImportEntitiesFromDataStructures adds it.
    /// </summary>
    private void AddLineOnly(LineEntity line)
    {
        entityList.Add(line);
        AddPolylinePoint(line.line.StartPoint2D);
    }

    /// <summary>
    /// Appends an imported arc by replacing the last vertex with the arc start carrying the bulge,
    /// followed by the arc end.
    /// </summary>
    private void AddCircleOnly(CircleEntity circle)
    {
        entityList.Add(circle);
        RemovePolylinePoint(false);
        AddPolylinePointWithBulge(circle.startPoint, circle.GetBulge());
        AddPolylinePoint(circle.endPoint);
    }

    /// <summary>
    /// Appends an imported clothoid's drawing points, reversed when it is travelled from its circle
    /// end, so the polyline keeps travel order.
    /// </summary>
    private void AddClothoidOnly(ClothoideEntity clothoideEntity)
    {
        entityList.Add(clothoideEntity);
        List<Point2d> points = clothoideEntity.GetClothoideDrawingPoints();
        if (clothoideEntity.inverseDirection)
        {
            points.Reverse();
        }

        AddPolylinePoints(points);
    }

    /// <summary>
    /// Same as AddClothoidOnly for an egg clothoid: points reversed when inverted, then appended in
    /// one transaction.
    /// </summary>
    private void AddEggOnly(EggClothoideEntity clothoideEntity)
    {
        entityList.Add(clothoideEntity);
        List<Point2d> points = clothoideEntity.GetClothoideDrawingPoints();
        if (clothoideEntity.inverseDirection)
        {
            points.Reverse();
        }

        AddPolylinePoints(points);
    }

    /// <summary>
    /// Creates the axis polyline with the line's EndPoint as first vertex and StartPoint second,
    /// puts it on a named layer set up through Helper.CreateAndAssignALayer with a red colour, and
    /// returns its handle once the transaction is committed.
    /// </summary>
    private Handle DrawPolyline(LineInfo lineInfo)
    {
        Database database = Helper.database;
        using (Transaction trans = database.TransactionManager.StartTransaction())
        {
            BlockTable? blockTable = trans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord? modelSpace =
                trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            Polyline polyline = new Polyline();
            polyline.AddVertexAt(0, lineInfo.EndPoint2D, 0, 0, 0);
            polyline.AddVertexAt(1, lineInfo.StartPoint2D, 0, 0, 0);

            modelSpace.AppendEntity(polyline);
            trans.AddNewlyCreatedDBObject(polyline, true);

            Helper.CreateAndAssignALayer("123_AX_Achse_2", Color.FromRgb(255, 0, 0));
            polyline.Layer = "123_AX_Achse_2";

            ObjectId codeId = polyline.ObjectId;
            trans.Commit();
            return codeId.Handle;
        }
    }
    

    /// <summary>
    /// Each polyline helper turns the stored handle back into an ObjectId, opens the polyline for
    /// write in its own transaction and commits, so every call is saved on its own. This one
    /// appends a straight vertex at the end.
    /// </summary>
    private void AddPolylinePoint(Point2d point2D)
    {
        Database database = Helper.database;
        using (Transaction trans = database.TransactionManager.StartTransaction())
        {
            ObjectId id = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
            Polyline? polyline = trans.GetObject(id, OpenMode.ForWrite) as Polyline;
            polyline.AddVertexAt(polyline.NumberOfVertices, point2D, 0, 0, 0);
            trans.Commit();
        }
    }

    /// <summary>
    /// Appends a vertex and sets its bulge; a bulge shapes the segment from its vertex to the next
    /// one, so the arc appears once the following vertex is added.
    /// </summary>
    private void AddPolylinePointWithBulge(Point2d point2D, double bulge)
    {
        Database database = Helper.database;
        using (Transaction trans = database.TransactionManager.StartTransaction())
        {
            ObjectId id = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
            Polyline? polyline = trans.GetObject(id, OpenMode.ForWrite) as Polyline;
            polyline.AddVertexAt(polyline.NumberOfVertices, point2D, 0, 0, 0);
            polyline.SetBulgeAt(polyline.NumberOfVertices - 1, bulge);
            trans.Commit();
        }
    }

    /// <summary>
    /// Appends all points in list order inside one transaction, so callers must pass them already
    /// in travel order.
    /// </summary>
    private void AddPolylinePoints(List<Point2d> pointList)
    {
        Database database = Helper.database;
        using (Transaction trans = database.TransactionManager.StartTransaction())
        {
            ObjectId id = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
            Polyline? polyline = trans.GetObject(id, OpenMode.ForWrite) as Polyline;
            foreach (var point in pointList)
            {
                polyline.AddVertexAt(polyline.NumberOfVertices, point, 0, 0, 0);
            }

            trans.Commit();
        }
    }

    /// <summary>
    /// Removes the first vertex when first is true, otherwise the last; the editing methods use the
    /// last-vertex form to rebuild the end of the axis before appending.
    /// </summary>
    private void RemovePolylinePoint(bool first)
    {
        Database database = Helper.database;
        using (Transaction trans = database.TransactionManager.StartTransaction())
        {
            ObjectId id = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
            Polyline? polyline = trans.GetObject(id, OpenMode.ForWrite) as Polyline;
            if (first)
            {
                polyline.RemoveVertexAt(0);
            }
            else
            {
                polyline.RemoveVertexAt(polyline.NumberOfVertices - 1);
            }

            trans.Commit();
        }
    }

    /// <summary>
    /// Adds a picked line or circle and chooses the kind of join itself. A line after a line
    /// becomes a tangent arc; a line after a circle is joined directly when it meets the circle and
    /// through a clothoid when it does not, and a circle after a line is handled the same way. A
    /// circle after a circle is joined directly when the centres match, the outlines cross or the
    /// circles lie apart, and through an egg clothoid when one lies inside the other and the
    /// current one is larger; in the remaining case, and after any other end type, nothing is
    /// added.
    /// </summary>
    public void AutoAddEntity()
    {
        Point2d[] points;
        var newEntity = SelectCircleOrLine();
        if (newEntity == null) return;
        if (newEntity.entityType == EntityType.Line)
        {
            LineEntity newLine = (LineEntity)newEntity;
            if (entityList[^1].entityType == EntityType.Line)
            {
                LineEntity refLine = (LineEntity)entityList[^1];
                CreateArc(refLine, newLine);
            }
            else if (entityList[^1].entityType == EntityType.Circle)
            {
                CircleEntity refCir = (CircleEntity)entityList[^1];
                points = refCir.circle.GetCircularArc2d().IntersectWith(newLine.line.GetLine2d());
                if (points == null || points.Length == 0)
                {
                    ClothoideCircleFirst(refCir, newLine);
                }
                else
                {
                    AddLineCircleFirst(newLine);
                }
            }
        }
        else if (newEntity.entityType == EntityType.Circle)
        {
            CircleEntity newCircle = (CircleEntity)newEntity;
            if (entityList[^1].entityType == EntityType.Line)
            {
                LineEntity refLine = (LineEntity)entityList[^1];
                points = newCircle.circle.GetCircularArc2d().IntersectWith(refLine.line.GetLine2d());
                if (points == null || points.Length == 0)
                {
                    ClothoideLineFirst(newCircle, refLine);
                }
                else
                {
                    AddCircleLineFirst(newCircle);
                }
            }
            else if (entityList[^1].entityType == EntityType.Circle)
            {
                CircleEntity refCircle = (CircleEntity)entityList[^1];
                newCircle.isClockWise = refCircle.isClockWise;
                if (refCircle.circle.CenterPoint2D == newCircle.circle.CenterPoint2D || IsCircleCollision(newCircle.circle, refCircle.circle) ||
                    refCircle.circle.CenterPoint2D.GetDistanceTo(newCircle.circle.CenterPoint2D) >
                    (refCircle.circle.Radius + newCircle.circle.Radius))
                {
                    AddCircleCircleFirst(newCircle);
                }
                // Otherwise this test decides whether an egg clothoid is added.
                else if (refCircle.circle.Radius > newCircle.circle.Radius)
                {
                    EggClothoideLargerFirst(refCircle, newCircle);
                }
            }
        }
    }

    /// <summary>
    /// Turns a gon bearing, clockwise from +Y, into a unit vector: convert to radians, subtract
    /// from a full turn, add the +Y angle π/2 and wrap once when above 2π. Worked: 100 gon becomes
    /// π/2, then 3π/2, then 2π, which is not above 2π and points along +X; 0 gon becomes 2π + π/2,
    /// wrapped to π/2, which points along +Y.
    /// </summary>
    private Vector2d FormatDirectionToVector(double direct)
    {
        direct = direct.GonToRad();
        direct = ((double)360).DegreeToRad() - direct;
        double direction = direct + Vector2d.YAxis.Angle;
        if (direction > ((double)360).DegreeToRad())
        {
            direction = direction - ((double)360).DegreeToRad();
        }

        Vector2d vec = Vector2d.XAxis.RotateBy(direction);
        vec = vec.GetNormal();
        return vec;
    }

    /// <summary>
    /// Rebuilds an imported arc from its two end points, signed radius and start and end
    /// directions. Circles of radius |radius| around both end points cross at the two possible
    /// centres. The one farther from a point 1000 units ahead along the start direction is taken,
    /// unless IsImportCircleOverPi reports a turn of more than half a circle, in which case the
    /// nearer one is taken. A positive radius marks a clockwise arc and a negative one a
    /// counterclockwise arc, the sign the exporters write, and the given points become the arc's
    /// start and end.
    /// </summary>
    private CircleEntity CalcCirEntityFromImportData(Point2d first, Point2d second, double radius, Vector2d dirVec,
        Vector2d dirVecEnd)
    {
        int sign = Math.Sign(radius);
        radius = Math.Abs(radius);
        CircularArc2d arc1 = new CircularArc2d(first, radius);
        CircularArc2d arc2 = new CircularArc2d(second, radius);
        Point2d tmp = first + dirVec * 1000;
        Point2d[] points = arc1.IntersectWith(arc2);
        Point2d thirdpointFarFromTmp = points.GetFarPoint(tmp);
        if (IsImportCircleOverPi(dirVec, dirVecEnd, sign))
        {
            thirdpointFarFromTmp = points.GetCloserPoint(tmp);
        }

        double startAngle = new LineInfo(second.ToPoint3d_Em(), thirdpointFarFromTmp.ToPoint3d_Em()).GetVector2d().Angle;
        double endAngle = new LineInfo(first.ToPoint3d_Em(), thirdpointFarFromTmp.ToPoint3d_Em()).GetVector2d().Angle;
        CircleEntity circleImport =
            new CircleEntity(new CircularArc2d(thirdpointFarFromTmp, radius, startAngle, endAngle,
                Vector2d.XAxis, false));
        if (sign == 1)
        {
            circleImport.isClockWise = true;
        }
        else if (sign == -1)
        {
            circleImport.isClockWise = false;
        }
        circleImport.startPoint = first;
        circleImport.endPoint = second;
        return circleImport;
    }

    /// <summary>
    /// Tells whether an arc turns by more than half a circle. For a clockwise arc (sign 1) the
    /// result equals isAngleOnTop of the two tangents; otherwise it is its negation. Worked: a
    /// clockwise arc turning 200 degrees ends with its tangent 160 degrees counterclockwise from
    /// the start, under half a turn, so isAngleOnTop is true and so is the result.
    /// </summary>
    private bool IsImportCircleOverPi(Vector2d dirVecStart, Vector2d dirVecEnd, int sign)
    {
        bool overPi = isAngleOnTop(dirVecStart, dirVecEnd);
        overPi = !overPi;
        if (sign == 1)
        {
            overPi = !overPi;
        }

        return overPi;
    }

    public void RenameAxis(string newName)
    {
        name = newName;
    }

    /// <summary>
    /// RefreshNodes reads this value as the station of the first node, so new stations appear after
    /// the next refresh.
    /// </summary>
    public void SetStartingPoint(double startingPoint)
    {
        _legthStartPoint = startingPoint;
    }

    /// <summary>
    /// Reverses the direction of travel: both lists are reversed, nodes renumbered from 1, lines
    /// swap their points, circles swap start and end and flip their rotation, and clothoids toggle
    /// inverseDirection. After both lists are reversed element i still lies between nodes i and
    /// i+1. Stations, node directions and the polyline are not recomputed here.
    /// </summary>
    public void ReverseElements()
    {
        nodesList.Reverse();
        int i = 1;

        foreach (var node in nodesList)
        {
            node.number = i;
            ++i;
        }

        entityList.Reverse();
        foreach (var ent in entityList)
        {
            switch (ent.entityType)
            {
                case EntityType.Line:
                    LineEntity l = ent as LineEntity;
                    l.line.SwapPoints();
                    break;
                case EntityType.Circle:
                    CircleEntity c = ent as CircleEntity;
                    var tmp = c.startPoint;
                    c.startPoint = c.endPoint;
                    c.endPoint = tmp;
                    c.isClockWise = !c.isClockWise;
                    break;
                case EntityType.Clothoide:
                    ClothoideEntity clothe = ent as ClothoideEntity;
                    clothe.inverseDirection = !clothe.inverseDirection;
                    break;
                case EntityType.EggClothoide:
                    EggClothoideEntity clothe2 = ent as EggClothoideEntity;
                    clothe2.inverseDirection = !clothe2.inverseDirection;
                    break;
            }
        }
    }

    /// <summary>
    /// Writes the axis as an IDMVU object set: the root element, then the header attributes with
    /// the track objects, the node line string, and for each element its boundary point, network
    /// reference and design element. The header writer runs first because root attributes can only
    /// be written before any child element.
    /// </summary>
    public void ExportIdmvu(string filePath)
    {
        XmlWriterSettings settings = new XmlWriterSettings
        {
            NewLineOnAttributes = true,
            Indent = true,
            IndentChars = "\t"
        };

        var outStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
        XmlWriter writer = XmlWriter.Create(outStream, settings);

        writer.WriteStartElement("idmvu", "IDMVU-Objektmenge", "http://www.idmvu.org/schema/2009/3.0.1");
        writeHeaderImdvu(writer);
        writeAproxPointsImdvu(writer);
        writeElementDataImdvu(writer);
        writer.WriteEndElement();

        writer.Flush();
        outStream.Close();
    }

    /// <summary>
    /// Writes three objects per element i: boundary point i+1 with its coordinates, a network
    /// reference holding the station in kilometres, and design element i+1 from boundary point i+1
    /// to i+2 with type code, radii and start bearing in gon. All ids share one prefix and
    /// numbering, so point, reference and element n refer to each other; the last node gets its own
    /// point and reference after the loop. Worked: with three nodes the loop writes elements 1 and
    /// 2, and element 2 ends at point 3, written after the loop.
    /// </summary>
    private void writeElementDataImdvu(XmlWriter writer)
    {
        string name2 = name;
        for (int i = 0; i < nodesList.Count - 1; i++)
        {
            string spc = nodesList[i].length.ToString();

            string start = (nodesList[i].length / 1000).ToString();
            Vector2d nodeVec = nodesList[i].direction.GetPerpendicularVector();
            double angle = (nodeVec.Angle) - Vector2d.YAxis.Angle;
            if (angle < 0)
            {
                angle += Helper.DegreeToRad(360);
            }

            angle = Helper.DegreeToRad(360) - angle;
            angle = angle.RadToGon();
            string norm = angle.ToString();

            string typ = "";
            string param1 = "0";
            string param2 = "0";
            string param3 = "0";
            // Type code 0 is written for lines, 1 for circles and 2 for clothoids and egg
            // clothoids; Parameter1 and Parameter2 take the radius at the element's start and end,
            // negative next to a counterclockwise circle.
            if (entityList[i].entityType == EntityType.Line)
            {
                typ = "0";
            }
            else if (entityList[i].entityType == EntityType.Circle)
            {
                CircleEntity ent = (CircleEntity)entityList[i];
                typ = "1";
                double rad = ent.circle.Radius;
                if (!ent.isClockWise)
                {
                    rad = rad * -1;
                }

                param2 = rad.ToString();
                param3 = rad.ToString();
            }
            else if (entityList[i].entityType == EntityType.Clothoide)
            {
                ClothoideEntity ent = (ClothoideEntity)entityList[i];
                typ = "2";
                param1 = ent.clothoide.A.ToString();
                if (ent.inverseDirection)
                {
                    param2 = ent.clothoide.R.ToString();
                    if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circ = (CircleEntity)entityList[i - 1];
                        if (!circ.isClockWise)
                        {
                            param2 = (circ.circle.Radius * -1).ToString();
                        }
                    }
                }
                else
                {
                    param3 = ent.clothoide.R.ToString();
                    if (i != entityList.Count - 1 && entityList[i + 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circ = (CircleEntity)entityList[i + 1];
                        if (!circ.isClockWise)
                        {
                            param3 = (circ.circle.Radius * -1).ToString();
                        }
                    }
                }
            }
            else if (entityList[i].entityType == EntityType.EggClothoide)
            {
                EggClothoideEntity ent = (EggClothoideEntity)entityList[i];
                typ = "2";
                param1 = ent.clothoide.A.ToString();
                if (ent.inverseDirection)
                {
                    param2 = ent.clothoide.R2.ToString();
                    param3 = ent.clothoide.R1.ToString();
                }
                else
                {
                    param2 = ent.clothoide.R1.ToString();
                    param3 = ent.clothoide.R2.ToString();
                }

                if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                {
                    CircleEntity circ = (CircleEntity)entityList[i - 1];
                    if (!circ.isClockWise)
                    {
                        param2 = (circ.circle.Radius * -1).ToString();
                    }
                }

                if (i != entityList.Count - 1 && entityList[i + 1].entityType == EntityType.Circle)
                {
                    CircleEntity circ = (CircleEntity)entityList[i + 1];
                    if (!circ.isClockWise)
                    {
                        param3 = (circ.circle.Radius * -1).ToString();
                    }
                }
            }

            string x = nodesList[i]._point.X.ToString() + " " + nodesList[i]._point.Y.ToString();

            writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
            writer.WriteStartElement("idmvu", "Begrenzungspunkt", null);
            writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-BEGP-" + (i + 1));
            writer.WriteStartElement("idmvu", "hatNetzbezug", null);
            writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-NBEZ-" + (i + 1));
            writer.WriteEndElement();
            writer.WriteStartElement("idmvu", "istAnfangspunktVon", null);
            writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-ENTW-" + (i + 1));
            writer.WriteEndElement();
            // The first boundary point ends no element, so only later points refer back to element
            // i.
            if (i != 0)
            {
                writer.WriteStartElement("idmvu", "istEndpunktVon", null);
                writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-ENTW-" + (i));
                writer.WriteEndElement();
            }

            writer.WriteStartElement("idmvu", "GeoPunkt", null);
            writer.WriteStartElement("gml", "Point", null);
            writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-GMLP-" + (i + 1));
            writer.WriteElementString("gml", "pos", null, "" + x + "");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
            writer.WriteStartElement("idmvu", "Netzbezug", null);
            writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-NBEZ-" + (i + 1));
            writer.WriteStartElement("idmvu", "zuObjekt", null);
            writer.WriteAttributeString("xlink", "href", null,
                "TALNORIO-" + name2 + "-GL-TRA-BEGP-" + (i + 1));
            writer.WriteEndElement();
            writer.WriteStartElement("idmvu", "aufGleisStrecke", null);
            writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-GSTR-1");
            writer.WriteEndElement();
            writer.WriteElementString("idmvu", "StationVon", null, start);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
            writer.WriteStartElement("idmvu", "Entwurfselement", null);
            writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-ENTW-" + (i + 1));
            writer.WriteStartElement("idmvu", "hatAnfangspunkt", null);
            writer.WriteAttributeString("xlink", "href", null,
                "TALNORIO-" + name2 + "-GL-TRA-BEGP-" + (i + 1));
            writer.WriteEndElement();
            writer.WriteStartElement("idmvu", "hatEndpunkt", null);
            writer.WriteAttributeString("xlink", "href", null,
                "TALNORIO-" + name2 + "-GL-TRA-BEGP-" + (i + 2));
            writer.WriteEndElement();
            writer.WriteElementString("idmvu", "Trassierungsebene", null, "A");
            writer.WriteStartElement("idmvu", "Elementtyp", null);
            writer.WriteStartElement("idmvu", "Werteliste", null);
            writer.WriteElementString("idmvu", "Kurzbezeichnung", null, typ);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteElementString("idmvu", "Parameter1", null, param2);
            writer.WriteElementString("idmvu", "Parameter2", null, param3);
            writer.WriteElementString("idmvu", "RichtungswinkelAmAnfang", null, norm);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        // The final boundary point closes the last element, whose number is nodesList.Count - 1.
        writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
        writer.WriteStartElement("idmvu", "Begrenzungspunkt", null);
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-BEGP-" + nodesList.Count);
        writer.WriteStartElement("idmvu", "hatNetzbezug", null);
        writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-NBEZ-" + (nodesList.Count));
        writer.WriteEndElement();
        writer.WriteStartElement("idmvu", "istEndpunktVon", null);
        writer.WriteAttributeString("xlink", "href", null,
            "TALNORIO-" + name2 + "-GL-TRA-ENTW-" + (nodesList.Count - 1));
        writer.WriteEndElement();
        writer.WriteStartElement("idmvu", "GeoPunkt", null);
        writer.WriteStartElement("gml", "Point", null);
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-GMLP-" + (nodesList.Count));
        string k = nodesList.Last()._point.X.ToString() + " " +
                   nodesList.Last()._point.Y.ToString();
        writer.WriteElementString("gml", "pos", null, k);
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();

        writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
        writer.WriteStartElement("idmvu", "Netzbezug", null);
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-NBEZ-" + (nodesList.Count));
        writer.WriteStartElement("idmvu", "zuObjekt", null);
        writer.WriteAttributeString("xlink", "href", null,
            "TALNORIO-" + name2 + "-GL-TRA-BEGP-" + (nodesList.Count));
        writer.WriteEndElement();
        writer.WriteStartElement("idmvu", "aufGleisStrecke", null);
        writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-GSTR-1");
        writer.WriteEndElement();
        string l = (nodesList.Last().length / 1000).ToString();
        writer.WriteElementString("idmvu", "StationVon", null, l);
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes the track geometry object as one line string through every node position, X before Y.
    /// </summary>
    private void writeAproxPointsImdvu(XmlWriter writer)
    {
        string name2 = name;
        //naprvenie tabulky
        writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
        writer.WriteStartElement("idmvu", "GleisStreckenGeometrie", null);
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-GSGM-1");
        writer.WriteStartElement("idmvu", "hatGeometrie", null);
        writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-GSAB-1");
        writer.WriteEndElement();

        writer.WriteStartElement("idmvu", "GeoLinie", null);
        writer.WriteStartElement("idmvu", "LineStringSegment", null);
        //aproximacne body
        for (int i = 0; i < nodesList.Count; i++)
        {
            writer.WriteElementString("gml", "pos", null, nodesList[i]._point.X.ToString() + " " +
                                                          nodesList[i]._point.Y.ToString());
        }

        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes the root id and namespace attributes, then the track object with one network
    /// reference per node and the track section, using stations divided by 1000, that is
    /// kilometres. The reference ids must match those that writeElementDataImdvu writes.
    /// </summary>
    private void writeHeaderImdvu(XmlWriter writer)
    {
        string name2 = name;
        //atributy
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2);
        writer.WriteAttributeString("xmlns", "gml", null, "http://www.opengis.net/gml/3.2");
        writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
        writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
        writer.WriteAttributeString("xsi", "schemaLocation", null,
            "http://www.idmvu.org/schema/2009/3.0.1 http://www.vdv.de/module/layout_upload/idmvu.xsd");

        //GleisStrecke
        writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
        writer.WriteStartElement("idmvu", "GleisStrecke", null);
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-GSTR-1");
        for (int i = 0; i < nodesList.Count; i++)
        {
            writer.WriteStartElement("idmvu", "besitztNetzbezug", null);
            writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-NBEZ-" + (i + 1));
            writer.WriteEndElement();
        }

        writer.WriteStartElement("idmvu", "zuGleisStreckenAbschnitt", null);
        writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-GSAB-1");
        writer.WriteEndElement();
        writer.WriteElementString("idmvu", "GleisStreckennummer", null, name2);
        writer.WriteElementString("idmvu", "GleisStreckenname", null, "Erzeugt aus Datei &lt;" + name2 + ".040&gt;");
        writer.WriteElementString("idmvu", "GleisStreckeKante", null, "G");
        writer.WriteElementString("idmvu", "Spurweite", null, "1000.000");
        writer.WriteElementString("idmvu", "StationVon", null, "0.000000000");
        writer.WriteElementString("idmvu", "StationBis", null, (nodesList.Last().length / 1000).ToString());
        writer.WriteElementString("idmvu", "Länge", null, (nodesList.Last().length / 1000).ToString());
        writer.WriteEndElement();
        writer.WriteEndElement();

        //GleisStreckenAbschnitt
        writer.WriteStartElement("idmvu", "IDMVU-Objekt", null);
        writer.WriteStartElement("idmvu", "GleisStreckenAbschnitt", null);
        writer.WriteAttributeString("gml", "id", null, "TALNORIO-" + name2 + "-GL-TRA-GSAB-1");
        writer.WriteStartElement("idmvu", "zuGleisStreckenAbschnitt", null);
        writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-GSGM-1");
        writer.WriteEndElement();
        writer.WriteStartElement("idmvu", "zuGleisStrecke", null);
        writer.WriteAttributeString("xlink", "href", null, "TALNORIO-" + name2 + "-GL-TRA-GSTR-1");
        writer.WriteEndElement();
        writer.WriteElementString("idmvu", "StationAnfang", null, (nodesList.First().length / 1000).ToString());
        writer.WriteElementString("idmvu", "StationEnde", null, (nodesList.Last().length / 1000).ToString());
        writer.WriteElementString("idmvu", "Länge", null,
            ((nodesList.Last().length - nodesList.First().length) / 1000).ToString());
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Imports a 040 fixed-width file into this axis, then centres the view on the first node with
    /// a width equal to the straight distance from the first to the last node, or 30 when that
    /// distance is zero.
    /// </summary>
    public void Import(string filePath)
    {
        var importList = ReadFileToDataStructure(filePath);
        ImportEntitiesFromDataStructures(importList);
        ViewTableRecord FindCurView = (ViewTableRecord)Bricscad.ApplicationServices.Application
            .DocumentManager.MdiActiveDocument.Editor.GetCurrentView().Clone();
        FindCurView.CenterPoint = nodesList[0]._point;
        double length = nodesList[0]._point.GetDistanceTo(nodesList.Last()._point);
        FindCurView.Width = (length) > 0 ? length : 30;

        Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetCurrentView(FindCurView);
    }

    /// <summary>
    /// Rebuilds elements, nodes and polyline from the imported records in order. The first record
    /// creates two nodes and the polyline; each later record adds the node at its end point, then
    /// its element. A clothoid record between two circle records becomes an egg clothoid built from
    /// those circles, and other clothoids become plain clothoids.
    /// </summary>
    private void ImportEntitiesFromDataStructures(List<ImportDataStructure> importList)
    {
        for (int i = 0; i < importList.Count; ++i)
        {
            var entity = importList[i];
            if (i == 0)
            {
                //create first entity
                nodesList.Add(new Node(entity.FirstPoint, Vector2d.YAxis, 1));
                nodesList.Add(new Node(entity.EndPoint, Vector2d.YAxis, 2));
                createBeginningEntity(entity);
            }
            else
            {
                // The node direction is the negated perpendicular of the record's end direction;
                // RefreshNodes can recompute it from the elements later.
                nodesList.Add(new Node(entity.EndPoint, entity.DirectionSecond.GetPerpendicularVector().Negate(),
                    nodesList.Count + 1));
                if (entity.Type == EntityType.Line)
                {
                    addEntityOnly(EntityType.Line, entity);
                }
                else if (entity.Type == EntityType.Circle)
                {
                    addEntityOnly(EntityType.Circle, entity);
                }
                else if (entity.Type == EntityType.Clothoide &&
                         importList[i - 1].Type == EntityType.Circle &&
                         i + 1 < importList.Count &&
                         importList[i + 1].Type == EntityType.Circle)
                {
                    addEntityOnly(EntityType.EggClothoide, entity, importList[i - 1], importList[i + 1]);
                }
                else if (entity.Type == EntityType.Clothoide)
                {
                    addEntityOnly(EntityType.Clothoide, entity);
                }
            }
        }
    }

    /// <summary>
    /// Starts the chain: a line gets the two-vertex polyline, an arc gets a single-arc polyline,
    /// and a clothoid cannot start an axis and throws.
    /// </summary>
    private void createBeginningEntity(ImportDataStructure entity)
    {
        if (entity.Type == EntityType.Line)
        {
            createPolyline(entity.GetLineInfo());
            entityList.Add(new LineEntity(entity.GetLineInfo()));
        }
        else if (entity.Type == EntityType.Circle)
        {
            CircleEntity circle = CalcCirEntityFromImportData(entity.FirstPoint, entity.EndPoint,
                entity.RadiusBegining, entity.DirectionFirst, entity.DirectionSecond);

            createPolylineCircle(circle);
            entityList.Add(circle);
        }
        else if (entity.Type == EntityType.Clothoide)
        {
            throw new Exception("Clothoid cant be first element!");
        }
    }

    /// <summary>
    /// Turns one imported record into an element and appends it through the matching Add*Only
    /// helper; befEntity and aftEntity are used only for egg clothoids, which are built from the
    /// circles before and after.
    /// </summary>
    private void addEntityOnly(EntityType entType, ImportDataStructure entity,
        ImportDataStructure befEntity = null, ImportDataStructure aftEntity = null)
    {
        if (entType == EntityType.Line)
        {
            AddLineOnly(new LineEntity(entity.GetLineInfo()));
        }
        else if (entType == EntityType.Circle)
        {
            CircleEntity circle = CalcCirEntityFromImportData(entity.FirstPoint, entity.EndPoint,
                entity.RadiusBegining, entity.DirectionFirst, entity.DirectionSecond);
            AddCircleOnly(circle);
        }
        else if (entType == EntityType.Clothoide)
        {
            Vector2d dirOne;
            Vector2d dirTwo;
            Point2d pointCenter;
            Point2d pointOfIn;
            bool inverseDir = false;
            double radius = 0;
            // A positive clothoid parameter means travel goes from the straight end (FirstPoint)
            // to the radius end (EndPoint), using the end radius. A negative one means the
            // reverse, so the points and radius are swapped, both directions swapped and negated,
            // and inverseDirection is set.
            if (entity.ClothParam > 0)
            {
                radius = entity.RadiusEnd;
                pointOfIn = entity.FirstPoint;
                pointCenter = entity.EndPoint;
                inverseDir = false;
                dirOne = entity.DirectionFirst;
                dirTwo = entity.DirectionSecond;
            }
            else
            {
                radius = entity.RadiusBegining;
                pointOfIn = entity.EndPoint;
                pointCenter = entity.FirstPoint;
                inverseDir = true;
                dirOne = entity.DirectionSecond.Negate();
                dirTwo = entity.DirectionFirst.Negate();
            }

            radius = Math.Abs(radius);
            double param = Math.Abs(entity.ClothParam);
            // theta is the clothoid's tangent angle at the radius, L/(2R). Worked: L = 60 and R =
            // 300 give 0.1 rad.
            double theta = entity.Length / (2 * radius);
            // lineIn is a 100-unit helper line from the entry point backwards against the entry
            // direction, standing for the straight the clothoid leaves.
            var lineIn = new LineInfo(pointOfIn.ToPoint3d_Em(),
                (pointOfIn + dirOne.Negate() * 100).ToPoint3d_Em()); //smer prichadzajuci
            var dir = dirTwo.GetPerpendicularVector();
            Vector2d dirOuter;
            // Of the two perpendiculars to the end direction, the one pointing toward the entry
            // point is taken, and the circle centre lies one radius along it from the radius end.
            if (pointOfIn.GetDistanceTo(pointCenter + dir) < pointOfIn.GetDistanceTo(pointCenter + dir.Negate()))
            {
                dirOuter = dir;
            }
            else
            {
                dirOuter = dir.Negate();
            }

            dirOuter = dirOuter.GetNormal();
            Point2d circleCenter = pointCenter + dirOuter * radius;
            var circle = new CircleInfo(circleCenter.ToPoint3d_Em(), radius); //stred kruznice + polomer kruznice
            ClothoideInfo clothInfo = new ClothoideInfo(param, radius, entity.Length, theta,
                pointOfIn, pointCenter);
            ClothoideEntity clothEnt = new ClothoideEntity(clothInfo, lineIn, circle);
            clothEnt.inverseDirection = inverseDir;
            AddClothoidOnly(clothEnt);
        }
        else if (entType == EntityType.EggClothoide)
        {
            CircleEntity circle1;
            CircleEntity circle2;
            Point2d pointIn;
            Point2d pointOut;
            bool revDir = false;
            // For egg clothoids the parameter sign again sets the direction: positive keeps the
            // circle before as circle1 and the circle after as circle2, negative swaps them and
            // the entry and exit points, and the rotation passed on is flipped with it.
            if (entity.ClothParam > 0)
            {
                circle1 = CalcCirEntityFromImportData(befEntity.FirstPoint, befEntity.EndPoint,
                    befEntity.RadiusBegining, befEntity.DirectionFirst, befEntity.DirectionSecond);
                circle2 = CalcCirEntityFromImportData(aftEntity.FirstPoint, aftEntity.EndPoint,
                    aftEntity.RadiusBegining, aftEntity.DirectionFirst, aftEntity.DirectionSecond);
                revDir = false;
                pointIn = entity.FirstPoint;
                pointOut = entity.EndPoint;
            }
            else
            {
                circle2 = CalcCirEntityFromImportData(befEntity.FirstPoint, befEntity.EndPoint,
                    befEntity.RadiusBegining, befEntity.DirectionFirst, befEntity.DirectionSecond);
                circle1 = CalcCirEntityFromImportData(aftEntity.FirstPoint, aftEntity.EndPoint,
                    aftEntity.RadiusBegining, aftEntity.DirectionFirst, aftEntity.DirectionSecond);
                revDir = true;
                pointIn = entity.EndPoint;
                pointOut = entity.FirstPoint;
            }

            double parameter = Math.Abs(entity.ClothParam);
            var circleDir = circle1.isClockWise;
            if (revDir == true)
            {
                circleDir = !circleDir;
            }

            EggClothoideEntity egg =
                ClothoideOperations.CalculateEggClothoideForImport(circle1, circle2, parameter, pointIn, pointOut,
                    circleDir);
            egg.inverseDirection = revDir;
            AddEggOnly(egg);
        }
    }

    /// <summary>
    /// Writes the 040 fixed-width format, one line per node: prefix 040, axis number (2), station
    /// (10, 3 decimals), length of the element ending there (8), radius (12, 4 decimals), clothoid
    /// parameter (9, 3 decimals), bearing in gon (12, 7 decimals), X and Y (12 each, 3 decimals).
    /// The widths add up to 80 characters and match the offsets ReadFileToDataStructure reads, and
    /// invariant culture keeps a dot as separator.
    /// </summary>
    public void Export(string filePath)
    {
        using (var stream = new StreamWriter(filePath))
        {
            double rVx = 0;
            foreach (var node in nodesList)
            {
                string line = "040";
                line += addSpace(_axisNum.ToString(), 2);
                line += addSpace(Math.Round(node.length, 3).ToString("0.000", CultureInfo.InvariantCulture), 10);
                line += addSpace(Math.Round(node.lastLenght, 3).ToString("0.000", CultureInfo.InvariantCulture),
                    8);
                string vx;
                double valx;

                // The right-hand values, from the element starting at the node, are used; only the
                // last node, whose right side is empty, falls back to its left values.
                if (node.rightPar == "")
                {
                    vx = node.leftPar;
                    valx = node.leftVal;
                }
                else
                {
                    vx = node.rightPar;
                    valx = node.rightVal;
                }

                // A circle starting at the node writes its radius, negative for counterclockwise,
                // and remembers it in rVx. Where a clothoid starts right after a circle ends, that
                // remembered value is written again: inverseDirection at that node was last set
                // from the clothoid, so deriving the sign from leftVal could give the circle's
                // radius the clothoid's sign.
                if (vx == "R" && valx != 0)
                {
                    if (node.inverseDirection)
                    {
                        valx *= -1;
                    }

                    rVx = valx;
                    line += addSpace(Math.Round(valx, 4).ToString("0.0000", CultureInfo.InvariantCulture),
                        12);
                }
                else if (vx == "A" && node.leftPar == "R" && node.leftVal != 0)
                {
                    line += addSpace(Math.Round(rVx, 4).ToString("0.0000", CultureInfo.InvariantCulture),
                        12);
                }
                else
                {
                    line += addSpace("0", 12);
                }

                // The parameter column carries the clothoid's A, negative when the clothoid is
                // travelled from its circle end.
                if (vx == "A")
                {
                    if (node.inverseDirection)
                    {
                        valx *= -1;
                    }

                    line += addSpace(Math.Round(valx, 3).ToString("0.000", CultureInfo.InvariantCulture),
                        9);
                }
                else
                {
                    line += addSpace("0", 9);
                }

                // The bearing turns the tangent angle into gon clockwise from +Y, the inverse of
                // FormatDirectionToVector. Worked: a tangent along +X gives 100 gon.
                var tgVec = node.direction.GetPerpendicularVector();
                double angle = (tgVec.Angle) - Vector2d.YAxis.Angle;
                if (angle < 0)
                {
                    angle += Helper.DegreeToRad(360);
                }

                angle = Helper.DegreeToRad(360) - angle;
                angle = angle.RadToGon();
                line += addSpace(Math.Round(angle, 7).ToString("0.0000000", CultureInfo.InvariantCulture),
                    12);

                line += addSpace(Math.Round(node._point.X, 3).ToString("0.000", CultureInfo.InvariantCulture),
                    12);
                line += addSpace(Math.Round(node._point.Y, 3).ToString("0.000", CultureInfo.InvariantCulture),
                    12);

                stream.WriteLine(line);
            }
        }
    }

    /// <summary>
    /// Right-aligns text in a field of fixed width. A zero written with decimals, such as "0.000",
    /// becomes "0"; shorter text is padded with leading spaces and longer text is cut to its first
    /// lenght characters. Worked: addSpace("12.5", 6) gives "  12.5".
    /// </summary>
    private string addSpace(string text, int lenght)
    {
        if (text.StartsWith("0.") && text.TrimEnd('0') == "0.")
        {
            text = "0";
        }

        if (text.Length == lenght)
        {
            return text;
        }
        else if (text.Length < lenght)
        {
            int count = lenght - text.Length;
            string spaces = "";
            for (int i = 0; i < count; i++)
            {
                spaces += " ";
            }

            return spaces + text;
        }
        else if (text.Length > lenght)
        {
            return text.Substring(0, lenght);
        }

        return " ";
    }

    /// <summary>
    /// Parses a 040 file into one record per element. Each field is cut at a fixed offset, its
    /// comma or dot removed and the integer divided by its fixed decimal scale, so "  1234.567"
    /// becomes 1234567 / 1000 = 1234.567; long.Parse accepts the padding spaces and a leading
    /// minus. A row describes the element that starts at its node, so each record is emitted when
    /// the next row supplies the end point, and the last row only closes the element before it.
    /// </summary>
    private List<ImportDataStructure> ReadFileToDataStructure(string filePath)
    {
        List<ImportDataStructure> importList = new();
        var stream = new StreamReader(filePath);
        String line;
        int rowCnt = 0;
        // EggClothoide only serves as a starting value; the first row never emits a record, and
        // the classification below replaces it.
        EntityType lastEntity = EntityType.EggClothoide;
        double star = 0;
        double star2 = 0;
        double r = 0;
        Point2d lastPoint = new Point2d();
        while ((line = stream.ReadLine()) != null)
        {
            if (line == "")
            {
                continue;
            }

            // startAzimuth holds the radius column, four decimals, and radiusLastPoint the
            // clothoid parameter column, three decimals, as Export writes them.
            double startPoint = long.Parse(line.Substring(5, 10).Replace(",", ".").Replace(".", "")) / 1000d;
            double spaceToPrevious =
                long.Parse(line.Substring(15, 8).Replace(",", ".").Replace(".", "")) / 1000d;
            double startAzimuth = long.Parse(line.Substring(23, 12).Replace(",", ".").Replace(".", "")) / 10000d;
            double radiusLastPoint = long.Parse(line.Substring(35, 9).Replace(",", ".").Replace(".", "")) / 1000d;
            // startAngle is the bearing in gon with seven decimals.
            double startAngle = long.Parse(line.Substring(44, 12).Replace(",", ".").Replace(".", "")) / 10000000d;
            double xCoord = long.Parse(line.Substring(56, 12).Replace(",", ".").Replace(".", "")) / 1000d;
            double yCoord = long.Parse(line.Substring(68, 12).Replace(",", ".").Replace(".", "")) / 1000d;
            // The first row sets the start station and the axis number from the file.
            if (rowCnt == 0)
            {
                //first entity set its station
                _legthStartPoint = startPoint;
                _axisNum = int.Parse(line.Substring(3, 2));
            }
            else
            {
                // The stored values belong to the row that started the element (its point,
                // bearing, radius or parameter); the current row adds the end point, the end
                // bearing and, for a clothoid, the radius at its end.
                if (lastEntity == EntityType.Line)
                {
                    var ent = new ImportDataStructure();
                    ent.Type = lastEntity;
                    ent.RadiusBegining = 0;
                    ent.RadiusEnd = 0;
                    ent.ClothParam = 0;
                    ent.DirectionFirst = FormatDirectionToVector(star2);
                    ent.DirectionSecond = FormatDirectionToVector(startAngle);
                    // The length comes from the column holding the length of the element that ends
                    // at this row.
                    ent.Length = spaceToPrevious;
                    ent.FirstPoint = lastPoint;
                    ent.EndPoint = new Point2d(xCoord, yCoord);
                    importList.Add(ent);
                }
                else if (lastEntity == EntityType.Circle)
                {
                    var ent = new ImportDataStructure();
                    ent.Type = lastEntity;
                    ent.RadiusBegining = star;
                    ent.RadiusEnd = star;
                    ent.ClothParam = 0;
                    ent.DirectionFirst = FormatDirectionToVector(star2);
                    ent.DirectionSecond = FormatDirectionToVector(startAngle);
                    ent.Length = spaceToPrevious;
                    ent.FirstPoint = lastPoint;
                    ent.EndPoint = new Point2d(xCoord, yCoord);
                    importList.Add(ent);
                }
                else if (lastEntity == EntityType.Clothoide)
                {
                    var ent = new ImportDataStructure();
                    ent.Type = lastEntity;
                    ent.RadiusBegining = r;
                    ent.RadiusEnd = startAzimuth;
                    ent.ClothParam = star;
                    ent.DirectionFirst = FormatDirectionToVector(star2);
                    ent.DirectionSecond = FormatDirectionToVector(startAngle);
                    ent.Length = spaceToPrevious;
                    ent.FirstPoint = lastPoint;
                    ent.EndPoint = new Point2d(xCoord, yCoord);
                    importList.Add(ent);
                }
            }

            // Classifies the element starting on this row: no radius and no parameter means a
            // line, a radius alone a circle, any parameter a clothoid. Worked: radius -250 with
            // parameter 0 gives a counterclockwise circle whose radius -250 is carried to the next
            // row.
            if (startAzimuth == 0 && radiusLastPoint == 0)
            {
                lastEntity = EntityType.Line;
                lastPoint = new Point2d(xCoord, yCoord);
            }

            if (startAzimuth != 0 && radiusLastPoint == 0)
            {
                lastEntity = EntityType.Circle;
                star = startAzimuth;
                star2 = startAngle;
                lastPoint = new Point2d(xCoord, yCoord);
            }

            if (radiusLastPoint != 0)
            {
                lastEntity = EntityType.Clothoide;
                star = radiusLastPoint;
                star2 = startAngle;
                r = startAzimuth;
                lastPoint = new Point2d(xCoord, yCoord);
            }

            rowCnt++;
        }

        return importList;
    }

    /// <summary>
    /// Prompts until a circle or arc is picked, and keeps only centre and radius. A result other
    /// than OK returns null.
    /// </summary>
    public CircularArc2d SelectCircle()
    {
        Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
        var db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

        CircularArc2d returnRes = null;

        while (true)
        {
            PromptEntityOptions options1 = new PromptEntityOptions("Kreis oder Bogen wählen: ");
            PromptEntityResult selectionResult = ed.GetEntity(options1);
            // Any result other than OK, Cancel included, returns null.
            if (selectionResult.Status != PromptStatus.OK) return null;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                Circle circle = trans.GetObject(selectionResult.ObjectId, OpenMode.ForRead) as Circle;
                if (circle != null)
                {
                    returnRes = new CircularArc2d(circle.Center.ToPoint2d_Em(), circle.Radius);
                    break;
                }

                // A Circle cast yields null for an Arc, so the same object is read again as an
                // Arc.
                Arc arc = (trans.GetObject(selectionResult.ObjectId, OpenMode.ForRead) as Arc);
                if (arc != null)
                {
                    returnRes = new CircularArc2d(arc.Center.ToPoint2d_Em(), arc.Radius);
                    break;
                }
            }

            ed.WriteMessage("\nSelected entity is not a circle or arc!");
        }

        return returnRes;
    }

    /// <summary>
    /// Prompts until a circle, arc or line is picked and wraps it as an element: a full circle
    /// keeps centre and radius, an arc also keeps its start and end angles, and a line keeps its
    /// points. Other objects bring a message and a new prompt; any result other than OK returns
    /// null.
    /// </summary>
    public Entity SelectCircleOrLine()
    {
        Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
        var db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

        Entity? returnRes = null;

        while (true)
        {
            PromptEntityOptions options1 = new PromptEntityOptions("Linie, Kreis oder Bogen wählen: ");
            PromptEntityResult selectionResult = ed.GetEntity(options1);
            if (selectionResult.Status != PromptStatus.OK) return null;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                Circle circle = trans.GetObject(selectionResult.ObjectId, OpenMode.ForRead) as Circle;
                if (circle != null)
                {
                    returnRes = new CircleEntity(new CircularArc2d(circle.Center.ToPoint2d_Em(), circle.Radius));
                    break;
                }

                Arc arc = (trans.GetObject(selectionResult.ObjectId, OpenMode.ForRead) as Arc);
                if (arc != null)
                {
                    returnRes = new CircleEntity(new CircularArc2d(arc.Center.ToPoint2d_Em(), arc.Radius, arc.StartAngle,
                        arc.EndAngle, Vector2d.XAxis, false));
                    break;
                }

                Line line = trans.GetObject(selectionResult.ObjectId, OpenMode.ForRead) as Line;
                if (line != null)
                {
                    returnRes = new LineEntity(new LineInfo(line.StartPoint, line.EndPoint));
                    break;
                }
            }

            ed.WriteMessage("\nSelected entity is not a circle or arc!");
        }

        return returnRes;
    }

    /// <summary>
    /// Asks again until the answer is "+", returned as true, or "-", returned as false.
    /// </summary>
    public bool SelectOrientation()
    {
        while (true)
        {
            PromptStringOptions result = new PromptStringOptions("\nOrientation: ");
            result.AllowSpaces = true;
            PromptResult res = Helper.editor.GetString(result);

            if (res.StringResult == "+")
            {
                return true;
            }

            if (res.StringResult == "-")
            {
                return false;
            }

            Helper.editor.WriteMessage("\nOrientation must be \"+\" or \"-\"!");
        }
    }

    /// <summary>
    /// Imports one axis from a LandXML file. With several axes the user picks one by number,
    /// bounded by the first and last axis numbers and defaulting to the first; a cancelled prompt
    /// or a number with no axis leaves the axis unchanged. The chosen axis sets start station and
    /// number, its items are rebuilt like any import, and the view is centred on the result.
    /// </summary>
    public void ImportLandXML(string filePath)
    {
        int chosenNumber;
        var axis = LoadLandXML.ReadFileToDataStructureLandXML(filePath);

        var count = axis.Count;
        if (count == 0)
        {
            return;
        }

        //vyselectuj spravny item
        chosenNumber = axis.First().AxisNumber;
        // With a single axis no prompt is shown and its number is used.
        if (axis.Count > 1)
        {
            Helper.editor.WriteMessage("Found following axes: \n");
            axis.ForEach(x => Helper.editor.WriteMessage($"{x.AxisNumber} - {x.AxisName} ({x.Length}m) \n"));
            var options = new PromptIntegerOptions("Select axis number to draw: ");
            options.AllowNegative = false;
            options.AllowNone = false;
            options.LowerLimit = axis[0].AxisNumber;
            options.UpperLimit = axis.Last().AxisNumber;
            options.DefaultValue = chosenNumber;

            PromptIntegerResult pKeywordsRes = Helper.editor.GetInteger(options);
            if (pKeywordsRes.Status != PromptStatus.OK)
            {
                return;
            }

            chosenNumber = pKeywordsRes.Value;
        }

        var selectedAxis = axis.FirstOrDefault(x => x.AxisNumber == chosenNumber);
        if (selectedAxis == null) return;

        // The station and number are set before the rebuild so the new elements belong to the
        // chosen axis.
        _legthStartPoint = selectedAxis.StationStart;
        _axisNum = selectedAxis.AxisNumber;

        ImportEntitiesFromDataStructures(selectedAxis.Items);

        var diagnostics = false;

        if (diagnostics) LandXMLDiagnosticDrawer.Draw(Helper.editor.Document, selectedAxis);

        // The view is centred on the first node, with a width of the straight first-to-last
        // distance or 30 when that is zero.
        ViewTableRecord FindCurView = (ViewTableRecord)Bricscad.ApplicationServices.Application
            .DocumentManager.MdiActiveDocument.Editor.GetCurrentView().Clone();
        FindCurView.CenterPoint = nodesList[0]._point;
        double length = nodesList[0]._point.GetDistanceTo(nodesList.Last()._point);
        FindCurView.Width = (length) > 0 ? length : 30;

        Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetCurrentView(FindCurView);
    }

    /// <summary>
    /// Writes a LandXML 1.2 file: the root element, the header with units, project and alignment,
    /// then the CoordGeom geometry.
    /// </summary>
    public void ExportLandXml(string filePath)
    {
        XmlWriterSettings settings = new XmlWriterSettings
        {
            NewLineOnAttributes = true,
            Indent = true,
            IndentChars = "\t"
        };

        var outStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
        XmlWriter writer = XmlWriter.Create(outStream, settings);

        writer.WriteStartElement("LandXML", "http://www.landxml.org/schema/LandXML-1.2");

        writeHeaderLandXml(writer);
        writeElementsDataLandXml(writer);

        // Alignment and Alignments, opened in the header, hold the CoordGeom.
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();

        writer.Flush();
        outStream.Close();
    }

    /// <summary>
    /// Writes root attributes with the current local date and time, metric units, project and
    /// application elements, then starts Alignments and Alignment with the axis name and its start
    /// station.
    /// </summary>
    private void writeHeaderLandXml(XmlWriter writer)
    {
        writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
        writer.WriteAttributeString("xsi", "schemaLocation", null,
            "http://www.landxml.org/schema/LandXML-1.2 http://www.landxml.org/schema/LandXML-1.2/LandXML-1.2.xsd");
        writer.WriteAttributeString("version", null, "1.2");
        writer.WriteAttributeString("date", null, DateTime.Now.ToString("yyyy-MM-dd"));
        writer.WriteAttributeString("time", null, DateTime.Now.ToString("HH:mm:ss"));
        writer.WriteAttributeString("readOnly", null, "false");
        writer.WriteAttributeString("language", null, "english");
        writer.WriteStartElement("Units", null);
        writer.WriteStartElement("Metric", null);
        writer.WriteAttributeString("areaUnit", null, "squareMeter");
        writer.WriteAttributeString("linearUnit", null, "meter");
        writer.WriteAttributeString("volumeUnit", null, "cubicMeter");
        writer.WriteAttributeString("temperatureUnit", null, "celsius");
        writer.WriteAttributeString("pressureUnit", null, "HPA");
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteStartElement("Project", null);
        writer.WriteAttributeString("name", null, name);
        writer.WriteAttributeString("desc", null, name);
        writer.WriteEndElement();
        writer.WriteStartElement("Application", null);
        writer.WriteAttributeString("name", null, "TALNORIO");
        writer.WriteAttributeString("manufacturer", null, "TALNORIO");
        writer.WriteAttributeString("version", null, "5");
        writer.WriteAttributeString("manufacturerURL", null, "talnorio.example");
        writer.WriteEndElement();
        writer.WriteStartElement("Alignments", null);
        writer.WriteAttributeString("name", null, name);
        writer.WriteStartElement("Alignment", null);
        writer.WriteAttributeString("name", null, "A400N");
        // The alignment length is the last node's station minus the start station.
        writer.WriteAttributeString("length", null, (nodesList.Last().length - _legthStartPoint).ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("staStart", null,
            _legthStartPoint.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("desc", null, name);
    }

    /// <summary>
    /// Writes one CoordGeom child per line, circle or clothoid element, with the element's length,
    /// start station and points given Y before X. Directions are radians: the tangent angle minus
    /// π/2, wrapped into 0..2π.
    /// </summary>
    private void writeElementsDataLandXml(XmlWriter writer)
    {
        writer.WriteStartElement("CoordGeom", null);
        for (int i = 0; i < nodesList.Count - 1; i++)
        {
            string spc = nodesList[i].length.ToString(CultureInfo.InvariantCulture);

            string start = (nodesList[i].length / 1000).ToString(CultureInfo.InvariantCulture);
            string length = nodesList[i + 1].lastLenght.ToString(CultureInfo.InvariantCulture);
            Vector2d nodeVec = nodesList[i].direction.GetPerpendicularVector();
            double angle = (nodeVec.Angle) - Vector2d.YAxis.Angle;
            if (angle < 0)
            {
                angle += Helper.DegreeToRad(360);
            }

            angle = Helper.DegreeToRad(360) - angle;
            angle = angle.RadToGon();
            string norm = angle.ToString(CultureInfo.InvariantCulture);

            string achsID = "";
            string typ = "";
            string param1 = "0";
            string param3 = "0";
            string param4 = "0";
            if (entityList[i].entityType == EntityType.Line)
            {
                // A line runs from EndPoint to StartPoint, so its direction uses StartPoint minus
                // EndPoint and its Start element holds the EndPoint.
                double angle2 = (((LineEntity)entityList[i]).line.StartPoint2D -
                                 ((LineEntity)entityList[i]).line.EndPoint2D).Angle;
                angle2 -= Helper.DegreeToRad(90);
                if (angle2 < 0)
                {
                    angle2 += Helper.DegreeToRad(360);
                }

                writer.WriteStartElement("Line", null);
                writer.WriteAttributeString("dir", null, angle2.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("length", null, length);
                writer.WriteAttributeString("staStart", null, spc);
                writer.WriteElementString("Start", null,
                    ((LineEntity)entityList[i]).line.EndPoint.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    ((LineEntity)entityList[i]).line.EndPoint.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("End", null,
                    ((LineEntity)entityList[i]).line.StartPoint.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    ((LineEntity)entityList[i]).line.StartPoint.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            else if (entityList[i].entityType == EntityType.Circle)
            {
                CircleEntity ent = (CircleEntity)entityList[i];
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.2";
                double rad = ent.circle.Radius;
                if (!ent.isClockWise)
                {
                    rad = rad * -1;
                }

                param3 = rad.ToString(CultureInfo.InvariantCulture);
                param4 = rad.ToString(CultureInfo.InvariantCulture);
                double angle2 = nodesList[i].direction.GetPerpendicularVector().Angle;
                angle2 -= Helper.DegreeToRad(90);
                if (angle2 < 0)
                {
                    angle2 += Helper.DegreeToRad(360);
                }

                double angle3 = nodesList[i + 1].direction.GetPerpendicularVector().Angle;
                angle3 -= Helper.DegreeToRad(90);
                if (angle3 < 0)
                {
                    angle3 += Helper.DegreeToRad(360);
                }

                writer.WriteStartElement("Curve", null);
                // Rotation, chord between the arc ends, signed radius and centre all come from the
                // circle, and the start and end directions from the nodes on either side.
                writer.WriteAttributeString("rot", null, ent.isClockWise ? "cw" : "ccw");
                writer.WriteAttributeString("chord", null,
                    ent.startPoint.GetDistanceTo(ent.endPoint).ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("crvType", null, "arc");
                writer.WriteAttributeString("dirEnd", null, angle3.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("dirStart", null, angle2.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("radius", null, param3);
                writer.WriteAttributeString("length", null, length);
                writer.WriteAttributeString("staStart", null, spc);
                writer.WriteElementString("Start", null,
                    ent.startPoint.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    ent.startPoint.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("Center", null,
                    ent.circle.CenterPoint.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    ent.circle.CenterPoint.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("End", null,
                    ent.endPoint.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    ent.endPoint.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            else if (entityList[i].entityType == EntityType.Clothoide)
            {
                ClothoideEntity ent = (ClothoideEntity)entityList[i];
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.12";
                param1 = ent.clothoide.A.ToString(CultureInfo.InvariantCulture);
                if (ent.inverseDirection)
                {
                    param3 = ent.clothoide.R.ToString(CultureInfo.InvariantCulture);
                    if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circ = (CircleEntity)entityList[i - 1];
                        if (!circ.isClockWise)
                        {
                            param3 = (circ.circle.Radius * -1).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                else
                {
                    param4 = ent.clothoide.R.ToString(CultureInfo.InvariantCulture);
                    if (i != entityList.Count - 1 && entityList[i + 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circ = (CircleEntity)entityList[i + 1];
                        if (!circ.isClockWise)
                        {
                            param4 = (circ.circle.Radius * -1).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }

                // A zero radius means a straight end and is written as INF.
                if (param3 == "0")
                {
                    param3 = "INF";
                }

                if (param4 == "0")
                {
                    param4 = "INF";
                }

                double angle2 = nodesList[i].direction.GetPerpendicularVector().Angle;
                angle2 -= Helper.DegreeToRad(90);
                if (angle2 < 0)
                {
                    angle2 += Helper.DegreeToRad(360);
                }

                double angle3 = nodesList[i + 1].direction.GetPerpendicularVector().Angle;
                angle3 -= Helper.DegreeToRad(90);
                if (angle3 < 0)
                {
                    angle3 += Helper.DegreeToRad(360);
                }

                // normalStartVec comes from the next node for an inverted clothoid and from this
                // node otherwise. A line through the clothoid start along it and a line through
                // the clothoid end at right angles to it meet in points[0], and the distances from
                // there to the two ends give tangLong and tangShort.
                Vector2d normalStartVec = default;
                if (ent.inverseDirection)
                {
                    normalStartVec = nodesList[i + 1].direction.GetPerpendicularVector();
                }
                else
                {
                    normalStartVec = nodesList[i].direction.GetPerpendicularVector();
                }

                Vector2d normalEndVec = normalStartVec.GetPerpendicularVector();

                Point2d[] points = new Line2d(ent.clothoide.startPoint,
                    normalStartVec).IntersectWith(
                    new Line2d(ent.clothoide.endPoint, normalEndVec));

                double tangLong = points[0].GetDistanceTo(ent.clothoide.startPoint);
                double tangShort = points[0].GetDistanceTo(ent.clothoide.endPoint);

                // tanLong is tangLong minus tangShort times cot(Tau) and tanShort is tangShort
                // divided by sin(Tau); the PI point lies tanLong along normalStartVec from the
                // clothoid start, backwards for an inverted clothoid.
                double tangLong1 = tangLong -
                                   tangShort * (Math.Cos(ent.clothoide.Tau) /
                                                Math.Sin(ent.clothoide.Tau));

                double tangShort1 = tangShort / Math.Sin(ent.clothoide.Tau);

                double totalX = tangLong -
                                ent.clothoide.R * Math.Sin(ent.clothoide.Tau);

                double totalY = tangShort + ent.clothoide.R * Math.Cos(ent.clothoide.Tau);

                int inDir = 1;
                if (ent.inverseDirection)
                {
                    inDir = -1;
                }

                Point2d PI = ent.clothoide.startPoint +
                             normalStartVec.GetNormal() * (tangLong1 * inDir);

                // Start and End are written in travel order, so an inverted clothoid swaps its two
                // points.
                Point2d startPoints = ent.clothoide.startPoint;
                Point2d endPoints = ent.clothoide.endPoint;
                if (ent.inverseDirection)
                {
                    startPoints = ent.clothoide.endPoint;
                    endPoints = ent.clothoide.startPoint;
                }

                writer.WriteStartElement("Spiral", null);
                writer.WriteAttributeString("rot", null, ent.inverseDirection ? "ccw" : "cw");
                writer.WriteAttributeString("radiusEnd", null, param4);
                writer.WriteAttributeString("radiusStart", null, param3);
                writer.WriteAttributeString("constant", null,
                    ent.clothoide.A.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("theta", null,
                    ent.clothoide.Tau.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("totalY", null, tangShort.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("totalX", null, tangLong.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("tanLong", null, tangLong1.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("tanShort", null,
                    tangShort1.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("crvType", null, "clothoid");
                writer.WriteAttributeString("dirEnd", null, angle3.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("dirStart", null, angle2.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("length", null, length);
                writer.WriteAttributeString("staStart", null, spc);
                writer.WriteElementString("Start", null,
                    startPoints.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    startPoints.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("PI", null,
                    PI.Y.ToString(CultureInfo.InvariantCulture) + " " + PI.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("End", null,
                    endPoints.Y.ToString(CultureInfo.InvariantCulture) + " " +
                    endPoints.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            else if (entityList[i].entityType == EntityType.EggClothoide)
            {
                EggClothoideEntity ent = (EggClothoideEntity)entityList[i];
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.12";
                param1 = ent.clothoide.A.ToString(CultureInfo.InvariantCulture);
                if (ent.inverseDirection)
                {
                    param3 = ent.clothoide.R2.ToString(CultureInfo.InvariantCulture);
                    param4 = ent.clothoide.R1.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    param3 = ent.clothoide.R1.ToString(CultureInfo.InvariantCulture);
                    param4 = ent.clothoide.R2.ToString(CultureInfo.InvariantCulture);
                }

                if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                {
                    CircleEntity circ = (CircleEntity)entityList[i - 1];
                    if (!circ.isClockWise)
                    {
                        param3 = (circ.circle.Radius * -1).ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (i != entityList.Count - 1 && entityList[i + 1].entityType == EntityType.Circle)
                {
                    CircleEntity circ = (CircleEntity)entityList[i + 1];
                    if (!circ.isClockWise)
                    {
                        param4 = (circ.circle.Radius * -1).ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Imports an S40 fixed-width file in the same way as Import and centres the view on the
    /// result.
    /// </summary>
    public void ImportS40(string filePath)
    {
        var importList = ReadFileToDataStructureS40(filePath);
        ImportEntitiesFromDataStructures(importList);
        ViewTableRecord FindCurView = (ViewTableRecord)Bricscad.ApplicationServices.Application
            .DocumentManager.MdiActiveDocument.Editor.GetCurrentView().Clone();
        FindCurView.CenterPoint = nodesList[0]._point;
        double length = nodesList[0]._point.GetDistanceTo(nodesList.Last()._point);
        FindCurView.Width = (length) > 0 ? length : 30;

        Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetCurrentView(FindCurView);
    }

    /// <summary>
    /// Writes the S40 fixed-width format, one line per node: prefix 240, axis number (5), station
    /// (12, 4 decimals), radius (12), clothoid parameter (13), bearing in radians (13, 11
    /// decimals), X and Y (14 each, 6 decimals) and two zero fields of 4. Radius and parameter
    /// follow the same rules as Export. The current culture formats the numbers, and the reader
    /// strips both comma and dot, so either separator reads back.
    /// </summary>
    public void ExportS40(string filePath)
    {
        using (var stream = new StreamWriter(filePath))
        {
            double rVx = 0;
            foreach (var node in nodesList)
            {
                string line = "240";
                line += addSpaceS40(_axisNum.ToString(), 5);
                line += addSpaceS40(Math.Round(node.length, 4).ToString("0.0000"), 12);
                string vx;
                double valx;

                if (node.rightPar == "")
                {
                    vx = node.leftPar;
                    valx = node.leftVal;
                }
                else
                {
                    vx = node.rightPar;
                    valx = node.rightVal;
                }

                if (vx == "R" && valx != 0)
                {
                    if (node.inverseDirection)
                    {
                        valx *= -1;
                    }

                    rVx = valx;
                    line += addSpaceS40(Math.Round(valx, 4).ToString("0.0000"), 12);
                }
                else if (vx == "A" && node.leftPar == "R" && node.leftVal != 0)
                {
                    line += addSpaceS40(Math.Round(rVx, 4).ToString("0.0000"), 12);
                }
                else
                {
                    line += addSpaceS40("0", 12);
                }

                if (vx == "A")
                {
                    if (node.inverseDirection)
                    {
                        valx *= -1;
                    }

                    line += addSpaceS40(Math.Round(valx, 4).ToString("0.0000"), 13);
                }
                else
                {
                    line += addSpaceS40("0", 13);
                }

                var tgVec = node.direction.GetPerpendicularVector();
                double angle = (tgVec.Angle) - Vector2d.YAxis.Angle;
                if (angle < 0)
                {
                    angle += Helper.DegreeToRad(360);
                }

                angle = Helper.DegreeToRad(360) - angle;
                // Unlike Export, the bearing stays in radians; FormatDirectionToVectorS40 reads it
                // back without a gon conversion.
                line += addSpaceS40(Math.Round(angle, 11).ToString("0.00000000000"), 13);

                line += addSpaceS40(Math.Round(node._point.X, 6).ToString("0.000000"), 14);
                line += addSpaceS40(Math.Round(node._point.Y, 6).ToString("0.000000"), 14);
                line += addSpaceS40("0", 4);
                line += addSpaceS40("0", 4);

                stream.WriteLine(line);
            }
        }
    }

    /// <summary>
    /// Same as FormatDirectionToVector but takes radians. Worked: π/2 gives 3π/2 + π/2 = 2π, the +X
    /// direction.
    /// </summary>
    private Vector2d FormatDirectionToVectorS40(double direct)
    {
        direct = ((double)360).DegreeToRad() - direct;
        double direction = direct + Vector2d.YAxis.Angle;
        if (direction > ((double)360).DegreeToRad())
        {
            direction = direction - ((double)360).DegreeToRad();
        }

        Vector2d vec = Vector2d.XAxis.RotateBy(direction);
        vec = vec.GetNormal();
        return vec;
    }

    /// <summary>
    /// Parses an S40 file like ReadFileToDataStructure, with the wider S40 offsets and decimal
    /// scales. There is no length column, so each element's length is the station on its end row
    /// minus the station on its start row. Worked: stations 100.0000 and 162.5000 give an element
    /// 62.5 long.
    /// </summary>
    private List<ImportDataStructure> ReadFileToDataStructureS40(string filePath)
    {
        List<ImportDataStructure> importList = new();
        var stream = new StreamReader(filePath);
        String line;
        int rowCnt = 0;
        EntityType lastEntity = EntityType.EggClothoide;
        double star = 0;
        double star2 = 0;
        double r = 0;
        Point2d lastPoint = new Point2d();
        double lengthOfPreviousEntity = 0;
        while ((line = stream.ReadLine()) != null)
        {
            if (line == "")
            {
                continue;
            }

            // Scales: station, radius and parameter have four decimals, the bearing eleven, the
            // coordinates six.
            double startPoint = long.Parse(line.Substring(8, 12).Replace(",", ".").Replace(".", "")) / 10000d;
            double startAzimuth = long.Parse(line.Substring(20, 12).Replace(",", ".").Replace(".", "")) / 10000d;
            double radiusLastPoint = long.Parse(line.Substring(32, 13).Replace(",", ".").Replace(".", "")) / 10000d;
            double startAngle = long.Parse(line.Substring(45, 13).Replace(",", ".").Replace(".", "")) / 100000000000d;
            double xCoord = long.Parse(line.Substring(58, 14).Replace(",", ".").Replace(".", "")) / 1000000d;
            double yCoord = long.Parse(line.Substring(72, 14).Replace(",", ".").Replace(".", "")) / 1000000d;
            if (rowCnt == 0)
            {
                //first entity set its station
                _legthStartPoint = startPoint;
                _axisNum = int.Parse(line.Substring(3, 5));
            }
            else
            {
                if (lastEntity == EntityType.Line)
                {
                    var ent = new ImportDataStructure();
                    ent.Type = lastEntity;
                    ent.RadiusBegining = 0;
                    ent.RadiusEnd = 0;
                    ent.ClothParam = 0;
                    ent.DirectionFirst = FormatDirectionToVectorS40(star2);
                    ent.DirectionSecond = FormatDirectionToVectorS40(startAngle);
                    ent.Length = startPoint - lengthOfPreviousEntity;
                    ent.FirstPoint = lastPoint;
                    ent.EndPoint = new Point2d(xCoord, yCoord);
                    importList.Add(ent);
                }
                else if (lastEntity == EntityType.Circle)
                {
                    var ent = new ImportDataStructure();
                    ent.Type = lastEntity;
                    ent.RadiusBegining = star;
                    ent.RadiusEnd = star;
                    ent.ClothParam = 0;
                    ent.DirectionFirst = FormatDirectionToVectorS40(star2);
                    ent.DirectionSecond = FormatDirectionToVectorS40(startAngle);
                    ent.Length = startPoint - lengthOfPreviousEntity;
                    ent.FirstPoint = lastPoint;
                    ent.EndPoint = new Point2d(xCoord, yCoord);
                    importList.Add(ent);
                }
                else if (lastEntity == EntityType.Clothoide)
                {
                    var ent = new ImportDataStructure();
                    ent.Type = lastEntity;
                    ent.RadiusBegining = r;
                    ent.RadiusEnd = startAzimuth;
                    ent.ClothParam = star;
                    ent.DirectionFirst = FormatDirectionToVectorS40(star2);
                    ent.DirectionSecond = FormatDirectionToVectorS40(startAngle);
                    ent.Length = startPoint - lengthOfPreviousEntity;
                    ent.FirstPoint = lastPoint;
                    ent.EndPoint = new Point2d(xCoord, yCoord);
                    importList.Add(ent);
                }
            }

            if (startAzimuth == 0 && radiusLastPoint == 0)
            {
                lastEntity = EntityType.Line;
                lastPoint = new Point2d(xCoord, yCoord);
            }

            if (startAzimuth != 0 && radiusLastPoint == 0)
            {
                lastEntity = EntityType.Circle;
                star = startAzimuth;
                star2 = startAngle;
                lastPoint = new Point2d(xCoord, yCoord);
            }

            if (radiusLastPoint != 0)
            {
                lastEntity = EntityType.Clothoide;
                star = radiusLastPoint;
                star2 = startAngle;
                r = startAzimuth;
                lastPoint = new Point2d(xCoord, yCoord);
            }

            // Keeps this row's station for the next element's length.
            lengthOfPreviousEntity = startPoint;
            rowCnt++;
        }

        return importList;
    }

    /// <summary>
    /// Same padding, zero collapsing and truncation as addSpace, used for the S40 fields.
    /// </summary>
    private string addSpaceS40(string text, int lenght)
    {
        if (text.StartsWith("0.") && text.TrimEnd('0') == "0.")
        {
            text = "0";
        }

        if (text.Length == lenght)
        {
            return text;
        }
        else if (text.Length < lenght)
        {
            int count = lenght - text.Length;
            string spaces = "";
            for (int i = 0; i < count; i++)
            {
                spaces += " ";
            }

            return spaces + text;
        }
        else if (text.Length > lenght)
        {
            return text.Substring(0, lenght);
        }

        return " ";
    }

    /// <summary>
    /// Writes an OKSTRA object set: a header with metadata, envelope and the axis object, then one
    /// element object per element, one main point per node and the type tables the elements refer
    /// to.
    /// </summary>
    public void ExportXml(string filePath)
    {
        XmlWriterSettings settings = new XmlWriterSettings
        {
            NewLineOnAttributes = true,
            Indent = true,
            IndentChars = "\t"
        };

        var outStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
        XmlWriter writer = XmlWriter.Create(outStream, settings);

        writer.WriteStartElement("okstra", "OKSTRAObjektmenge", "http://schema.okstra.de/1014/okstra");

        writeHeaderXml(writer);
        writeElementsDataXml(writer);
        writePointsXml(writer);
        writeTypesXml(writer);

        writer.WriteEndElement();

        writer.Flush();
        outStream.Close();
    }

    /// <summary>
    /// Writes element i as Achselement.(i+2), starting at main point 10+i and ending at 10+i+1,
    /// with station, kilometre station, length, start bearing in gon, parameter and the radius at
    /// start and end, negative next to a counterclockwise circle. Worked: the first element is
    /// Achselement.2 from Achshauptpunkt.10 to Achshauptpunkt.11. The type references
    /// #Achselementtyp.1, .2 and .12 point at the tables that writeTypesXml writes.
    /// </summary>
    private void writeElementsDataXml(XmlWriter writer)
    {
        for (int i = 0; i < nodesList.Count - 1; i++)
        {
            string spc = nodesList[i].length.ToString();
            string start = (nodesList[i].length / 1000).ToString();
            string length = nodesList[i + 1].lastLenght.ToString();
            Vector2d nodeVec = nodesList[i].direction.GetPerpendicularVector();
            double angle = (nodeVec.Angle) - Vector2d.YAxis.Angle;
            if (angle < 0)
            {
                angle += Helper.DegreeToRad(360);
            }

            angle = Helper.DegreeToRad(360) - angle;
            angle = angle.RadToGon();
            string norm = angle.ToString();

            string typ = "";
            string achsID = "";
            string param1 = "0";
            string param3 = "0";
            string param4 = "0";
            if (entityList[i].entityType == EntityType.Line)
            {
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.1";
            }
            else if (entityList[i].entityType == EntityType.Circle)
            {
                CircleEntity ent = (CircleEntity)entityList[i];
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.2";
                double rad = ent.circle.Radius;
                if (!ent.isClockWise)
                {
                    rad = rad * -1;
                }

                param3 = rad.ToString();
                param4 = rad.ToString();
            }
            else if (entityList[i].entityType == EntityType.Clothoide)
            {
                ClothoideEntity ent = (ClothoideEntity)entityList[i];
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.12";
                param1 = ent.clothoide.A.ToString();
                if (ent.inverseDirection)
                {
                    param3 = ent.clothoide.R.ToString();
                    if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circ = (CircleEntity)entityList[i - 1];
                        if (!circ.isClockWise)
                        {
                            param3 = (circ.circle.Radius * -1).ToString();
                        }
                    }
                }
                else
                {
                    param4 = ent.clothoide.R.ToString();
                    if (i != entityList.Count - 1 && entityList[i + 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circ = (CircleEntity)entityList[i + 1];
                        if (!circ.isClockWise)
                        {
                            param4 = (circ.circle.Radius * -1).ToString();
                        }
                    }
                }
            }
            else if (entityList[i].entityType == EntityType.EggClothoide)
            {
                EggClothoideEntity ent = (EggClothoideEntity)entityList[i];
                achsID = "Achselement." + (i + 2);
                typ = "#Achselementtyp.12";
                param1 = ent.clothoide.A.ToString();
                if (ent.inverseDirection)
                {
                    param3 = ent.clothoide.R2.ToString();
                    param4 = ent.clothoide.R1.ToString();
                }
                else
                {
                    param3 = ent.clothoide.R1.ToString();
                    param4 = ent.clothoide.R2.ToString();
                }

                if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                {
                    CircleEntity circ = (CircleEntity)entityList[i - 1];
                    if (!circ.isClockWise)
                    {
                        param3 = (circ.circle.Radius * -1).ToString();
                    }
                }

                if (i != entityList.Count - 1 && entityList[i + 1].entityType == EntityType.Circle)
                {
                    CircleEntity circ = (CircleEntity)entityList[i + 1];
                    if (!circ.isClockWise)
                    {
                        param4 = (circ.circle.Radius * -1).ToString();
                    }
                }
            }

            string EntKirchP = "#Achshauptpunkt." + (10 + i);
            string EndKirchP = "#Achshauptpunkt." + (10 + i + 1);
            writer.WriteStartElement("okstra", "okstraObjekt", null);
            //protoze je to objekt v objektu
            writer.WriteStartElement("okstra", "Achselement", null);
            //protoze je to objekt v objektu
            writer.WriteAttributeString("gml", "id", null, achsID);
            writer.WriteElementString("gml", "name", null, achsID);
            writer.WriteStartElement("okstra", "Elementtyp", null);
            //protoze je to objekt v objektu
            writer.WriteAttributeString("xlink", "href", null, typ);
            writer.WriteEndElement();
            writer.WriteElementString("okstra", "Anfangsstation_rechnerisch", null, spc);
            writer.WriteElementString("okstra", "Verwaltungsstation_Betriebskm", null, start);
            writer.WriteElementString("okstra", "Laenge", null, length);
            writer.WriteElementString("okstra", "Richtung", null, norm);
            writer.WriteElementString("okstra", "Parameter", null, param1);
            writer.WriteElementString("okstra", "Radius_zu_Beginn", null, param3);
            writer.WriteElementString("okstra", "Radius_am_Ende", null, param4);
            writer.WriteStartElement("okstra", "beginnt_bei_Achshauptpunkt", null);
            writer.WriteAttributeString(null, "Objektklasse", null, "Achshauptpunkt");
            writer.WriteAttributeString("xlink", "href", null, EntKirchP);
            writer.WriteEndElement();
            writer.WriteStartElement("okstra", "endet_bei_Achshauptpunkt", null);
            writer.WriteAttributeString(null, "Objektklasse", null, "Achshauptpunkt");
            writer.WriteAttributeString("xlink", "href", null, EndKirchP);
            writer.WriteEndElement();
            writer.WriteEndElement(); //Koniec objektu v objekte
            writer.WriteEndElement(); //Koniec objektu v objekte
        }

        //koniec dat
    }

    /// <summary>
    /// Writes each node as Achshauptpunkt.(10+i) with its X and Y; this numbering must match the
    /// begin and end references in writeElementsDataXml.
    /// </summary>
    private void writePointsXml(XmlWriter writer)
    {
        for (int i = 0; i < nodesList.Count; i++)
        {
            string achsPointID = "Achshauptpunkt." + (10 + i);
            writer.WriteStartElement("okstra", "okstraObjekt", null);
            writer.WriteStartElement("okstra", "Achshauptpunkt", null);
            writer.WriteAttributeString("gml", "id", null, achsPointID);
            writer.WriteElementString("gml", "name", null, achsPointID);
            writer.WriteStartElement("okstra", "dargestellt_von_Punkt", null);
            writer.WriteStartElement("gml", "Point", null);
            writer.WriteStartElement("gml", "pos", null);
            writer.WriteAttributeString(null, "srsDimension", null, "2");
            writer.WriteString($"{nodesList[i]._point.X.ToString()} {nodesList[i]._point.Y.ToString()}");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        //koniec dat
    }

    /// <summary>
    /// Writes the route object and the key-value tables that the axis and elements refer to by id:
    /// element types 1, 2 and 12 labelled as straight, tangential arc and clothoid, then the axis
    /// kind and the status.
    /// </summary>
    private void writeTypesXml(XmlWriter writer)
    {
        writer.WriteStartElement("okstra", "okstraObjekt", null);
        writer.WriteStartElement("okstra", "Trasse", null);
        //protoze je to objekt v objektu
        writer.WriteAttributeString("gml", "id", null, "Trasse.24");
        writer.WriteElementString("gml", "name", null, "Trasse.24");
        writer.WriteElementString("okstra", "Bezeichnung", null, "RIB-TRASSE");
        writer.WriteStartElement("okstra", "hat_Achse", null);
        writer.WriteAttributeString(null, "Objektklasse", null, "Achse");
        writer.WriteAttributeString("xlink", "href", null, "#Achse.1");
        writer.WriteEndElement();
        writer.WriteEndElement(); //Koniec objektu v objekte
        writer.WriteEndElement(); //Koniec objektu v objekte

        //tabulka 1
        writer.WriteStartElement("okstra", "okstraKeyValue", null);
        writer.WriteStartElement("okstra", "Achselementtyp", null);
        writer.WriteAttributeString(null, "id", null, "Achselementtyp.1");
        writer.WriteElementString("okstra", "Kennung", null, "1");
        writer.WriteElementString("okstra", "Langtext", null, "Gerade");
        writer.WriteEndElement();
        writer.WriteEndElement(); //Koniec objektu v objekte

        //tabulka2
        writer.WriteStartElement("okstra", "okstraKeyValue", null);
        writer.WriteStartElement("okstra", "Achselementtyp", null);
        writer.WriteAttributeString(null, "id", null, "Achselementtyp.2");
        writer.WriteElementString("okstra", "Kennung", null, "2");
        writer.WriteElementString("okstra", "Langtext", null, "Kreisbogen, tangential");
        writer.WriteEndElement();
        writer.WriteEndElement(); //Koniec objektu v objekte

        //tabulka3
        writer.WriteStartElement("okstra", "okstraKeyValue", null);
        writer.WriteStartElement("okstra", "Achselementtyp", null);
        writer.WriteAttributeString(null, "id", null, "Achselementtyp.12");
        writer.WriteElementString("okstra", "Kennung", null, "12");
        writer.WriteElementString("okstra", "Langtext", null, "Klothoide");
        writer.WriteEndElement();
        writer.WriteEndElement(); //Koniec objektu v objekte

        //tabulka4
        writer.WriteStartElement("okstra", "okstraKeyValue", null);
        writer.WriteStartElement("okstra", "Art_Achse", null);
        writer.WriteAttributeString(null, "id", null, "Art_Achse.1");
        writer.WriteElementString("okstra", "Kennung", null, "1");
        writer.WriteElementString("okstra", "Langtext", null, "Hauptachse");
        writer.WriteEndElement();
        writer.WriteEndElement();

        //tabulka5
        writer.WriteStartElement("okstra", "okstraKeyValue", null);
        writer.WriteStartElement("okstra", "Bestandsstatus", null);
        writer.WriteAttributeString(null, "id", null, "Bestandsstatus.6");
        writer.WriteElementString("okstra", "Kennung", null, "6");
        writer.WriteElementString("okstra", "Langtext", null, "unbekannt");
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes namespaces, fixed metadata, an envelope from the first and last node coordinates and
    /// the axis object, which lists every element by the same Achselement.(i+2) id that
    /// writeElementsDataXml uses.
    /// </summary>
    private void writeHeaderXml(XmlWriter writer)
    {
        writer.WriteAttributeString("xmlns", "gml", null, "http://www.opengis.net/gml");
        writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
        writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
        writer.WriteAttributeString("xsi", "schemaLocation", null,
            "http://schema.okstra.de/1014/okstra http://www.okstra.de/schema/1014/okstra.xsd");
        writer.WriteStartElement("gml", "metaDataProperty", null);
        writer.WriteStartElement("okstra", "OKSTRAMetaDaten", null);

        writer.WriteElementString("okstra", "implementation_level", null, "1");
        writer.WriteElementString("okstra", "name", null,
            "U:\\Straße und Verkehr\\OKSTRA Pflege\\sync\\028\\Testdaten-1014-Winter-neu\\2014-01-20_BY_OKSTRA_Testdaten\\07_Entwurf_S_Achse-1_OKSTRA_V1014\\Entwurf_S_Achse-1_1014.xml");
        writer.WriteElementString("okstra", "time_stamp", null, "2014-01-20T15:43:56");
        writer.WriteElementString("okstra", "preprocessor_version", null, "OKLABI 1.2.46, VS 2005, 64 Bit");
        writer.WriteElementString("okstra", "originating_system", null, "OKSTRA-Werkzeug");
        writer.WriteElementString("okstra", "schema_identifiers", null, "Fachbedeutungen Bayern 2.2");
        writer.WriteElementString("okstra", "schema_identifiers", null, "OKSTRA 1.014");
        writer.WriteElementString("okstra", "relRep", null, "einseitig");
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteStartElement("gml", "boundedBy", null);
        writer.WriteStartElement("gml", "Envelope", null);
        //prvni souradnice je smer rovnobezny s osou X !!!
        writer.WriteElementString("gml", "coordinates", null,
            $"{nodesList.First()._point.X.ToString()},{nodesList.First()._point.Y.ToString()} {nodesList.Last()._point.X.ToString()},{nodesList.Last()._point.Y.ToString()}");
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteStartElement("okstra", "okstraObjekt", null);
        writer.WriteStartElement("okstra", "Achse", null);
        writer.WriteAttributeString("gml", "id", null, name /*nazov osy*/);
        writer.WriteStartElement("okstra", "Bestandsstatus", null);
        writer.WriteAttributeString("xlink", "href", null, "#Bestandsstatus.6");
        writer.WriteEndElement();
        writer.WriteElementString("okstra", "Bezeichnung", null, "");
        writer.WriteStartElement("okstra", "Art_Achse", null);
        writer.WriteAttributeString("xlink", "href", null, "#Art_Achse.1");
        writer.WriteEndElement();

        for (int i = 0; i < nodesList.Count - 1; i++)
        {
            writer.WriteStartElement("okstra", "hat_Achselement", null);
            writer.WriteAttributeString(null, "Objektklasse", null, "Achselement");
            writer.WriteAttributeString("xlink", "href", null, "#Achselement." + (i + 2) /*id achselement*/);
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
        writer.WriteEndElement();
    }
}
