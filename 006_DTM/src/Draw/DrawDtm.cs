/*
 * Chooses the renderer for a DTM from its draw type and forwards drawing, edge flips, memento
 * calls and isoline marking to it. Renderers live in two slots: the _draw property stores an
 * IsolinesDraw in _isolinesDraw and every other renderer in backingField. It picks the slot from
 * the current _drawType, so DrawTypeValue has to be set before _draw is assigned. Keeping isolines
 * apart lets MarkIsoline and the memento still reach the isolines renderer after the DTM has been
 * drawn another way.
 */
using DTM.DTM;
using DTM.Save;
using System.Security.Policy;
using Utility;

namespace DTM.Draw
{
    public class DrawDtm
    {
        /// <summary>
        /// Starts at the enum's default value; the constructors set the type before they assign
        /// _draw.
        /// </summary>
        private DrawType _drawType = new DrawType();
        /// <summary>
        /// For Isolines, the getter reads and the setter writes _isolinesDraw, and the setter
        /// clears backingField; the value must be an IsolinesDraw or the cast throws. For any other
        /// type, backingField is used and _isolinesDraw is left alone.
        /// </summary>
        private DrawBase _draw
        {
            get
            {
                if(_drawType == DrawType.Isolines)
                {
                    return _isolinesDraw;
                }
                return backingField;
            }
            set
            {
                if(_drawType == DrawType.Isolines)
                {
                    _isolinesDraw = (IsolinesDraw)value;
                    backingField = null;
                    return;
                }
                else
                {
                    backingField = value;
                }
            }
        }

        /// <summary>
        /// Defaults to the polyface mesh view; the type is set first so that the setter stores the
        /// renderer in backingField.
        /// </summary>
        public DrawDtm()
        {
            DrawTypeValue = DrawType.PolyFaceMesh;
            _draw = new PolyFaceDraw();
        }

        public DrawDtm(DrawType drawType, DtmObject dtmObject)
        {
            DrawTypeValue = drawType;
            switch (DrawTypeValue)
            {
                case DrawType.None:
                    _draw = new NoneDraw();
                    break;

                case DrawType.Lines:
                    _draw = new LinesDraw();
                    break;

                case DrawType.Faces:
                    _draw = new FacesDraw();
                    break;

                case DrawType.PolyFaceMesh:
                    // Above 32000 vertices the polyface mesh is replaced by single faces, and
                    // DrawTypeValue records the type actually used.
                    if(dtmObject.Vertices.Count > 32000)
                    {
                        _draw = new FacesDraw();
                        DrawTypeValue = DrawType.Faces;
                        break;
                    }
                    _draw = new PolyFaceDraw();
                    break;

                case DrawType.SubDMesh:
                    _draw = new DMeshDraw();
                    break;

                case DrawType.ConvexHull:
                    _draw = new ConvexHullDraw();
                    break;

                case DrawType.Grid:
                    _draw = new GridDraw();
                    break;

                case DrawType.Isolines:
                    _draw = new IsolinesDraw();
                    break;

                // A type without a case leaves _draw unchanged, which for a new object means
                // unset.
                default:
                    break;
            }
        }

        private DrawBase backingField;
        private IsolinesDraw _isolinesDraw;

        public DrawType DrawTypeValue
        {
            get { return _drawType; }
            set
            {
                _drawType = value;
            }
        }

        public void Draw(DtmObject dtmObject)
        {
            // The type stored on the DTM overrides the one given to the constructor. Each call
            // builds a fresh renderer, so its stored handles start empty before drawing.
            DrawTypeValue = dtmObject._drawType;
            switch (DrawTypeValue)
            {
                case DrawType.None:
                    _draw = new NoneDraw();
                    break;

                case DrawType.Lines:
                    _draw = new LinesDraw();
                    break;

                case DrawType.Faces:
                    _draw = new FacesDraw();
                    break;

                case DrawType.PolyFaceMesh:
                    if (dtmObject.Vertices.Count > 32000)
                    {
                        _draw = new FacesDraw();
                        DrawTypeValue = DrawType.Faces;
                        break;
                    }
                    _draw = new PolyFaceDraw();
                    break;

                case DrawType.SubDMesh:
                    _draw = new DMeshDraw();
                    break;

                case DrawType.ConvexHull:
                    _draw = new ConvexHullDraw();
                    break;

                case DrawType.Grid:
                    _draw = new GridDraw();
                    break;

                case DrawType.Isolines:
                    _draw = new IsolinesDraw();
                    break;

                default:
                    break;
            }
            _draw.Draw(dtmObject);
        }

        /// <summary>
        /// Forwards to the renderer of the current type; the convex hull and grid renderers do
        /// nothing here.
        /// </summary>
        public void FlipEdge(DtmObject dtmObject, Teigha.Geometry.Point2d clickPoint, long handle)
        {
            _draw.FlipEdge(dtmObject, clickPoint, handle);
        }

        /// <summary>
        /// Both slots may write into the same memento, and the isolines renderer writes last.
        /// </summary>
        public void GetMemento(MementoDtmObject memento)
        {
            if(backingField != null)
            backingField.GetMemento(memento);

            if (_isolinesDraw != null)
                _isolinesDraw.GetMemento(memento);

        }

        public void SetMemento(MementoDtmObject memento)
        {
            if(backingField != null)
            backingField.SetMemento(memento);

            // A temporary IsolinesDraw checks whether the memento holds isoline state. Only then
            // does it become _isolinesDraw; otherwise the current isolines renderer is kept.
            IsolinesDraw isolinesHelp = new IsolinesDraw();

            if (isolinesHelp.HasMemento(memento))
            {
                _isolinesDraw = isolinesHelp;
                _isolinesDraw.SetMemento(memento);
            }
        }

        public void MarkIsoline(LineInfo lineInfo)
        {
            if (_isolinesDraw != null)
            {
                bool deleted = true;
                // Repeats the call as long as it returns true and stops at the first false.
                while (deleted)
                {
                    deleted = _isolinesDraw.MarkIsoline(lineInfo);
                }
            }
        }

        /// <summary>
        /// Does nothing when no isolines renderer has been created or restored.
        /// </summary>
        public void MarkIsoline(Teigha.Geometry.Point2d clickPoint, long handle)
        {
            if (_isolinesDraw != null)
            {
                _isolinesDraw.MarkIsoline(clickPoint, handle);
            }
        }
    }
}
