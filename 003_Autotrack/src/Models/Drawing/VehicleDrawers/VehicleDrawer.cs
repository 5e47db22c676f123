/*
 * Draws a vehicle as CAD entities and keeps them in step with the vehicle's position between
 * calls. Entities are created once and their IDs kept: a closed chassis outline with an optional
 * hatch, optional attach markers, and axles that draw their own wheels. CurrentPosition and
 * CurrentDirection record where the drawn geometry sits, so AlignToNewPosition applies only the
 * rotation and shift from that pose to the new one. Delete erases the entities and resets IDs and
 * pose, so the next draw builds everything afresh.
 */
using Autotrack.Models.Drawing.VehicleDrawers.Parts;
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using MyUtilities.Geometry;
using Matrix3d = Teigha.Geometry.Matrix3d;
using Vector3d = Teigha.Geometry.Vector3d;

namespace Autotrack.Models.Drawing.VehicleDrawers {
    public abstract class VehicleDrawer : Drawer {
        protected VehicleDrawer(Vehicle vehicle, bool drawRearAttachPoint = false)
            : base(vehicle) {
            DrawRearAttachPoint = drawRearAttachPoint;
        }

        /// <summary>
        /// Pose the drawn entities currently sit at; it starts at the origin facing the Y axis, so
        /// freshly created geometry is treated as lying in that frame, and it is updated after
        /// every alignment.
        /// </summary>
        public Teigha.Geometry.Point2d CurrentPosition { get; protected set; }
        public Teigha.Geometry.Vector2d CurrentDirection { get; protected set; } = Teigha.Geometry.Vector2d.YAxis;

        public bool DrawRearAttachPoint { get; }

        /// <summary>
        /// Each ID stays null until its entity is created; a null ID is what tells InitializeChasis
        /// and drawOrUpdateAttach to create rather than update, and Delete sets them back to null.
        /// </summary>
        protected ObjectId chasisId { get; set; }
        protected ObjectId rearAttachId { get; set; }
        protected ObjectId frontAttachId { get; set; }
        protected ObjectId rearAttachCircleId { get; set; }

        private ObjectId hatchId { get; set; }

        private List<Axle> FrontAxles { get; } = new List<Axle>();
        private List<Axle> RearAxles { get; } = new List<Axle>();

        /// <summary>
        /// Colours are read only when the chassis and hatch are created, so AssignColor must run
        /// before the first draw to take effect.
        /// </summary>
        private System.Drawing.Color hatchColor = System.Drawing.Color.LightGray;
        private System.Drawing.Color chasisColor = System.Drawing.Color.Black;

        public void AssignColor(VehicleColor color, int vehicleIndex, int totalVehicles) {
            hatchColor = color.GetForVehicleIndex(vehicleIndex, totalVehicles);
            chasisColor = color.ChasisColor;
        }

        /// <summary>
        /// Recolours an existing hatch in its own transaction that commits on dispose; does nothing
        /// when no hatch was made.
        /// </summary>
        public void SetChasisHatchColorIndex(Document doc, int index = 256) {
            if(hatchId.IsNull) return;
            using var scope = doc.StartTransaction(commitOnDispose: true);
            var hatch = scope.GetObjectWrite<Entity>(hatchId);
            hatch.ColorIndex = index;
        }

        protected void InitializeChasis(TransactionWrapper tw) {
            // Only the first call builds the chassis; later calls leave it where it is for
            // AlignToNewPosition to move.
            if(!chasisId.IsNull) {
                return;
            }
            IEnumerable<MyUtilities.Geometry.Point2d> leftPolyPoints = Vehicle.Geometry.GetPoints(Side.Left);
            // Reversing the right side makes the outline run down one side and back up the other:
            // left L1,L2,L3 and right R1,R2,R3 give L1,L2,L3,R3,R2,R1 instead of a crossed shape.
            IEnumerable<MyUtilities.Geometry.Point2d> rightPolyPoints = Vehicle.Geometry.GetPoints(Side.Right).Reverse();
            var poly = tw.CreateEntity<Polyline>(getSettings().Layers.Vehicle, priority: 100);
            poly.Closed = true;
            IEnumerable<MyUtilities.Geometry.Point2d> points = leftPolyPoints.Concat(rightPolyPoints);
            poly.AddPoints(points.Select(x => CADGraphicsConverter.ToCADPoint(x)).ToArray());
            poly.Color = Teigha.Colors.Color.FromColor(chasisColor);
            chasisId = poly.ObjectId;
            // The hatch loop is bound to the outline's ID, so this must run after the polyline has
            // been created.
            CreateHatch(tw, poly);
            // Sending the hatch to the bottom of the model-space draw order keeps the fill from
            // covering the outline and the other vehicle entities.
            if(!hatchId.IsNull) {
                var table = tw.GetObjectWrite<DrawOrderTable>(tw.ModelSpace.DrawOrderTableId);
                var coll = new ObjectIdCollection(new[] { hatchId });
                table.MoveToBottom(coll);
            }
        }

        protected void CreateHatch(TransactionWrapper tw, Polyline chasis) {
            GlobalSettings settings = myPlugin.DI.Get<GlobalSettings>();
            // With FillType None no hatch is made and hatchId stays null, which the null checks
            // elsewhere rely on.
            if(settings.FillType != VehicleFillType.None) {
                var hatch = tw.CreateEntity<Hatch>(settings.Layers.Vehicle);
                switch(settings.FillType) {
                    // User-defined pattern: doubled, crossing lines at 45 degrees, spaced 0.5
                    // apart.
                    case VehicleFillType.CustomHatch:
                        hatch.SetHatchPattern(HatchPatternType.UserDefined, "_U");
                        hatch.PatternAngle = Math.PI / 4;
                        hatch.PatternScale = 1;
                        hatch.PatternDouble = true;
                        hatch.PatternSpace = 0.5;
                        break;
                    case VehicleFillType.SolidHatch:
                        hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                        break;
                }
                // The hatch is associative, with the outline polyline as its boundary loop;
                // EvaluateHatch then computes the fill from that loop.
                hatch.Associative = true;
                hatch.AppendLoop(HatchLoopTypes.Default, new ObjectIdCollection(new[] { chasis.Id }));
                hatch.Color = Teigha.Colors.Color.FromColor(hatchColor);
                hatch.EvaluateHatch(true);
                hatchId = hatch.Id;
            }
        }

        /// <summary>
        /// Front axles are drawn before rear ones; each subclass decides whether this happens
        /// before or after the chassis is aligned.
        /// </summary>
        public void DrawWheels(TransactionWrapper tw) {
            foreach(Axle front in FrontAxles)
                front.Draw(tw);
            foreach(Axle rear in RearAxles)
                rear.Draw(tw);
        }

        public override IEnumerable<ObjectId> GetObjectIds() {
            // Attach and chassis IDs may still be null when those parts were never drawn; the
            // filter at the end drops them, along with any null axle IDs.
            List<ObjectId> ids = new List<ObjectId>() { rearAttachId, rearAttachCircleId, chasisId };
            if(!hatchId.IsNull) {
                ids.Add(hatchId);
            }
            if(!frontAttachId.IsNull) {
                ids.Add(frontAttachId);
            }
            foreach(Axle axle in FrontAxles) {
                ids.AddRange(axle.GetObjectIds());
            }
            foreach(Axle axle in RearAxles) {
                ids.AddRange(axle.GetObjectIds());
            }
            List<ObjectId> result = ids.Where(x => !x.IsNull).ToList();
            return result;
        }

        public void AddFrontAxle(double frontDistance) {
            Axle axle = new Axle(Vehicle, AxleWheelSetup.FrontSingleSteer, frontDistance);
            FrontAxles.Add(axle);
        }

        /// <summary>
        /// Drops the axle objects without erasing what they drew, so those entities are no longer
        /// reached by GetObjectIds or Delete; call Delete first if they are already drawn.
        /// </summary>
        public void ClearFrontAxles() {
            FrontAxles.Clear();
        }

        public void AddRearAxleSteerable(double rearDistance) {
            Axle axle = new Axle(Vehicle, AxleWheelSetup.RearSingleSteer, rearDistance);
            RearAxles.Add(axle);
        }

        public void AddRearAxle(double rearDistance, bool doubleWheels = false) {
            Axle axle;
            if(doubleWheels) {
                axle = new Axle(Vehicle, AxleWheelSetup.RearDouble, rearDistance);
            } else {
                axle = new Axle(Vehicle, AxleWheelSetup.RearSingle, rearDistance);
            }
            RearAxles.Add(axle);
        }

        public void ClearRearAxles() {
            RearAxles.Clear();
        }

        /// <summary>
        /// Rotates the given entities, plus the hatch, about CurrentPosition by the angle between
        /// the old and new directions, then shifts them onto the front point. Example: pose (0,0)
        /// facing Y with the vehicle front at (10,5), still facing Y, gives no rotation and a shift
        /// of (10,5). Each call applies only the change since the last one.
        /// </summary>
        public void AlignToNewPosition(TransactionWrapper tw, params ObjectId[] ids) {
            double angleCW = CADGraphicsConverter.FromCADVector(CurrentDirection)
                .GetAngleRad(Vehicle.Position.Direction);
            Matrix3d mat = Matrix3d.Rotation(angleCW, Vector3d.ZAxis, CurrentPosition.GetAs3d(0));
            // PreMultiplyBy puts the displacement on the left, so points are rotated first and
            // then shifted.
            mat = mat.PreMultiplyBy(Matrix3d.Displacement(CurrentPosition.GetVectorTo(CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint)).To3d(0)));

            List<ObjectId> transformedIds = new List<ObjectId>(ids);
            if(!hatchId.IsNull) {
                transformedIds.Add(hatchId);
            }
            foreach(ObjectId id in transformedIds) {
                var obj = tw.GetObjectWrite<Entity>(id);
                obj.TransformBy(mat);
            }

            // Storing the new pose makes the next call incremental; an ID left out of any call
            // stays behind and is off by that step from then on.
            CurrentPosition = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint);
            CurrentDirection = CADGraphicsConverter.ToCADVector(Vehicle.Position.Direction);
        }

        protected virtual void drawOrUpdateAttach(TransactionWrapper tw) {
            // With the flag off, no attach markers are drawn or updated, neither front nor rear.
            if(!DrawRearAttachPoint) {
                return;
            }
            MyUtilities.Geometry.Point2d position = Vehicle.Position.RearPoint;
            // The rear line and its circle are created only once, and the circle's 0.15 diameter
            // is set only here; both are repositioned on every call below.
            if(rearAttachId.IsNull) {
                var line = tw.CreateEntity<Line>(getSettings().Layers.Vehicle, priority: 1000);
                line.StartPoint = CADGraphicsConverter.ToCADPoint(position).To3d();
                line.EndPoint = CADGraphicsConverter.ToCADPoint(position).GetAs3d(0.1);
                rearAttachId = line.ObjectId;
                var circle = tw.CreateEntity<Circle>(getSettings().Layers.Vehicle, priority: 1001);
                circle.Center = line.StartPoint;
                circle.Diameter = 0.15;
                rearAttachCircleId = circle.Id;
            }
            // A negative front length gets a front attach line at the vehicle's front point; both
            // ends are set there on every call, so the endpoints given at creation are overwritten
            // at once.
            if(Vehicle.Dimensions.FrontLength < 0) {
                Line? line = null;
                if(frontAttachId.IsNull) {
                    line = tw.CreateEntity<Line>(getSettings().Layers.Vehicle, priority: 1000);
                    line.StartPoint = new Teigha.Geometry.Point3d();
                    line.EndPoint = new Teigha.Geometry.Point3d(1, 0, 0);
                    frontAttachId = line.Id;
                } else {
                    line = tw.GetObjectWrite<Line>(frontAttachId);
                }
                line.StartPoint = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint.GetAsPoint3d());
                line.EndPoint = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint.GetAsPoint3d());
            }
            var ln = tw.GetObjectWrite<Line>(rearAttachId);
            ln.StartPoint = CADGraphicsConverter.ToCADPoint(position).To3d();
            // The rear line runs from the rear point along the direction for RearAttachDistance:
            // rear (0,0), direction (0,2) and distance 3 give an end at (0,3), where the circle is
            // then centred.
            MyUtilities.Geometry.Vector2d unitVect = Vehicle.Position.Direction.GetUnitVector() * Vehicle.Dimensions.RearAttachDistance;
            ln.EndPoint = CADGraphicsConverter.ToCADPoint(position.Add(unitVect)).To3d(0.1);
            var cir = tw.GetObjectWrite<Circle>(rearAttachCircleId);
            cir.Center = ln.EndPoint;
        }

        public override void Delete(Document doc) {
            // IDs are cleared below so the next Draw rebuilds everything, and the pose is reset so
            // new geometry is again taken to be at the origin facing Y.
            doc.Erase(rearAttachId, rearAttachCircleId, chasisId, hatchId, frontAttachId);
            rearAttachId = ObjectId.Null;
            rearAttachCircleId = ObjectId.Null;
            hatchId = ObjectId.Null;
            chasisId = ObjectId.Null;
            frontAttachId = ObjectId.Null;
            CurrentPosition = new Teigha.Geometry.Point2d();
            CurrentDirection = Teigha.Geometry.Vector2d.YAxis;
            // Axles erase their own entities but stay in the lists, so the next DrawWheels calls
            // Draw on them again.
            foreach(Axle front in FrontAxles) {
                front.Delete(doc);
            }
            foreach(Axle rear in RearAxles) {
                rear.Delete(doc);
            }
        }

        /// <summary>
        /// Nothing is released here; entities are removed only through Delete.
        /// </summary>
        public override void Dispose() { }
    }
}
