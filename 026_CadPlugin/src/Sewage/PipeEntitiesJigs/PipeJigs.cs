using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.PipeEntitiesJigs
{
    /// <summary>
    /// The points of the jigged pipe: the cursor goes out through UpdateData, a listener may put
    /// the calculated points back before the preview is redrawn.
    /// </summary>
    public class JigDataProvider
    {
        public event Action<Point3d> UpdateData;

        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Point3d LineStartPoint { get; set; }
        public Point3d LineEndPoint { get; set; }

        internal void OnUpdateData(Point3d cursor) => UpdateData?.Invoke(cursor);
    }

    /// <summary>
    /// Result of one pipe calculation handed to the preview entities.
    /// </summary>
    public class CalculatedData
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
    }

    /// <summary>
    /// Turns the cursor into the pipe's points. Without a listener the cursor itself is the
    /// variable point; the direction says which end that is.
    /// </summary>
    public abstract class JiggerCalculation
    {
        public JigDataProvider Data { get; } = new JigDataProvider();
        public Point3d BasePoint { get; }
        public double StartRadius { get; }
        public double EndRadius { get; }
        public double Slope { get; }
        public double SegmentLength { get; }

        protected JiggerCalculation(Point3d basePoint, double startRadius, double endRadius, double slope, double segmentLength)
        {
            BasePoint = basePoint;
            StartRadius = startRadius;
            EndRadius = endRadius;
            Slope = slope;
            SegmentLength = segmentLength;
            Data.StartPoint = Data.EndPoint = Data.LineStartPoint = Data.LineEndPoint = basePoint;
        }

        protected abstract void SetCursor(Point3d cursor);

        public void Update(Point3d cursor)
        {
            SetCursor(cursor);
            Data.OnUpdateData(cursor);
        }
    }

    /// <summary>Fixed start, the cursor is the end.</summary>
    public class OffsetJiggerDownstream : JiggerCalculation
    {
        public OffsetJiggerDownstream(Point3d start, double startRadius, double endRadius, double slope, double segmentLength)
            : base(start, startRadius, endRadius, slope, segmentLength) { }

        protected override void SetCursor(Point3d cursor) => Data.EndPoint = Data.LineEndPoint = cursor;
    }

    /// <summary>Fixed end, the cursor is the start.</summary>
    public class OffsetJiggerUpstream : JiggerCalculation
    {
        public OffsetJiggerUpstream(Point3d end, double startRadius, double endRadius, double slope, double segmentLength)
            : base(end, startRadius, endRadius, slope, segmentLength) { }

        protected override void SetCursor(Point3d cursor) => Data.StartPoint = Data.LineStartPoint = cursor;
    }

    /// <summary>
    /// Drags the pipe line between the calculated points; the other entities (moving shaft,
    /// labels) follow the cursor. A keyword ends the drag and is kept.
    /// </summary>
    public class LineWithEntitiesJigger : EntityJig
    {
        readonly Line line;
        readonly List<Entity> entities;
        readonly JiggerCalculation calculation;
        readonly Matrix3d ucs;
        string message = "\nSelect point";
        string keywords = "";
        Point3d cursor;

        public bool JigKeywordEntered { get; private set; }
        public string EnteredKeyword { get; private set; }

        public LineWithEntitiesJigger(Line line, IEnumerable<Entity> entities, JiggerCalculation calculation, Matrix3d ucs)
            : base(line)
        {
            this.line = line;
            this.entities = entities.ToList();
            this.calculation = calculation;
            this.ucs = ucs;
            cursor = calculation.BasePoint;
        }

        public void SetMessage(string message, string keywords)
        {
            this.message = message;
            this.keywords = keywords;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var opt = new JigPromptPointOptions();
            opt.SetMessageAndKeywords(message + (keywords.Length > 0 ? " [" + keywords.Replace(' ', '/') + "]" : "") + ": ", keywords);
            opt.UserInputControls = UserInputControls.Accept3dCoordinates;
            var res = prompts.AcquirePoint(opt);
            if (res.Status == PromptStatus.Keyword)
            {
                JigKeywordEntered = true;
                EnteredKeyword = res.StringResult;
                return SamplerStatus.OK;
            }
            if (res.Status != PromptStatus.OK) return SamplerStatus.Cancel;
            var point = res.Value;
            if (point.IsEqualTo(cursor)) return SamplerStatus.NoChange;
            var move = Matrix3d.Displacement(cursor.GetVectorTo(point));
            cursor = point;
            calculation.Update(point);
            foreach (var e in entities) e.TransformBy(move);
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            line.StartPoint = calculation.Data.LineStartPoint;
            line.EndPoint = calculation.Data.LineEndPoint;
            return true;
        }
    }
}
