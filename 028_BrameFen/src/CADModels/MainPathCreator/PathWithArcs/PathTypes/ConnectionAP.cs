/*
 * Sets the rules for a connection-pipe path: the last point is fixed as AP, interior points
 * default to LHP, and an unset first point becomes RAP. The constructor attaches neighbour-pair
 * rule sets to the LHP and KMP selection states. Initialize must set the masks before
 * CheckCurrentState or CanUserSelectPoint will accept work. ProcessPoints assigns missing masks,
 * validates them, and then builds the loaded points. These are a shaft object, real when the first
 * mask is RAP and fake otherwise, followed by one pipe object holding the extracted segments.
 */
using MyExceptions;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class ConnectionAP : PathTypeBase
    {
        public override SupportedPoint MainPointType => SupportedPoint.RAP;
        /// <summary>
        /// Matches the count check in Initialize and IsPointCountValid. All three require at least
        /// two points.
        /// </summary>
        public override int MinimumPointsCount => 2;

        public override string PointToSelect => "Connection";

        /// <summary>
        /// Writes into the allStates entries for LhpPoint and KmpPoint, so those entries must
        /// already exist when this constructor runs.
        /// </summary>
        public ConnectionAP()
        {
            this.InitializeLhpState();
            this.InitializeKmpState();
        }
        private void InitializeLhpState()
        {
            var pathRulesDict = new RuleManager();

            // for LHP

            // :0 LHP-> chceck LHP || RAP || KMP || AP
            // null is unneccessary since we have complete initial assignment
            // for tangent, first could be AP && tangent since we are in LHP selection
            var rules = new PathRules();
            // Each AddRule pairs two neighbouring point types, where null means unassigned, with
            // an allow flag. This set allows only pairs built from null and LHP. It rejects every
            // pair whose second type is AP and every pair whose first type is RAP.
            rules.AddRule(null, null, true);
            rules.AddRule(null, SupportedPoint.LHP, true);
            rules.AddRule(null, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, null, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            pathRulesDict.AddRule(SupportedPoint.LHP, rules);
            // UserRules is what CanUserSelectPoint consults for this state.
            this.allStates[PointSelectionState.LhpPoint].UserRules = pathRulesDict;

            // for tangent checks
            pathRulesDict = new RuleManager();

            // :0 LHP-> chceck LHP || RAP || KMP || AP
            // null is unneccessary since we have complete initial assignment
            // for tangent, first could be AP && tangent since we are in LHP selection
            rules = new PathRules();
            rules.AddRule(null, null, true);
            rules.AddRule(null, SupportedPoint.LHP, true);
            rules.AddRule(null, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, null, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            pathRulesDict.AddRule(SupportedPoint.LHP, rules);
            // Same pairs as the UserRules set, but a separate instance. CheckCurrentState reads it
            // through currentState.PathRules.
            this.allStates[PointSelectionState.LhpPoint].PathRules = pathRulesDict;
        }
        private void InitializeKmpState()
        {
            // for KMP
            this.allStates[PointSelectionState.KmpPoint].UserRules = new RuleManager();

            // for checks
            var pathRulesDict = new RuleManager();

            // :0 LHP -> check LHP || RAP || KMP || AP
            var rules = new PathRules();
            rules.AddRule(default, default, true);
            rules.AddRule(null, SupportedPoint.LHP, true);
            rules.AddRule(null, SupportedPoint.KMP, true);
            rules.AddRule(null, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.KMP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, null, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);
            rules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);
            // Extends the LHP pattern with KMP. KMP may follow null, LHP or KMP, while RAP-first
            // pairs and AP-second pairs are rejected.
            pathRulesDict.AddRule(SupportedPoint.LHP, rules);

            rules = new PathRules();
            rules.AddRule(null, null, true);
            rules.AddRule(null, SupportedPoint.LHP, true);
            rules.AddRule(null, SupportedPoint.KMP, true);
            rules.AddRule(null, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.KMP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.AP, false);
            rules.AddRule(SupportedPoint.RAP, null, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, false);
            rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, false);
            rules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);
            rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            // Keyed under KMP instead of LHP. It has the same pairs as the set above in a
            // different order, with null written in place of default for the first rule.
            pathRulesDict.AddRule(SupportedPoint.KMP, rules);

            this.allStates[PointSelectionState.KmpPoint].PathRules = pathRulesDict;
        }

        protected override IEnumerable<DefaultPoint> Initialize()
        {
            if (this.NumberOfPoints < 2)
            {
                // Uses the project's own NotSupportedException, not the System one thrown by
                // ProcessPoints.
                throw new MyExceptions.NotSupportedException("Connection pipe must have at least 2 points.", null);
            }
            var pathRules = new List<DefaultPoint>();

            // Only the last index gets a fixed type. Example: with 4 points, index 3 is masked AP
            // and indices 0 to 2 are left for AutoAssign and AssignRemaining.
            pathRules.Add(new DefaultPoint(this.NumberOfPoints - 1, SupportedPoint.AP));
            foreach (var pair in pathRules)
            {
                this.setMask(pair.Index, pair.Point);
            }
            this.PointChanged += this.ConnectionAP_PointChangedWrapper;
            return pathRules;
        }
        /// <summary>
        /// Unsubscribes itself while the inner handler runs, so point changes made inside it do not
        /// re-enter. The finally block restores the subscription even if the handler throws.
        /// </summary>
        private void ConnectionAP_PointChangedWrapper(PointTypeChangedEventArgs e)
        {
            try
            {
                this.PointChanged -= this.ConnectionAP_PointChangedWrapper;
                this.ConnectionAP_PointChanged(e);
            }
            finally
            {
                this.PointChanged += this.ConnectionAP_PointChangedWrapper;
            }
        }
        private void ConnectionAP_PointChanged(PointTypeChangedEventArgs obj)
        {
            if (!obj.NewValue.HasValue)
            {
                return;
            }
        }



        /// <summary>
        /// Returns null, not an empty list, when no problems are found. ProcessPoints relies on
        /// that null check.
        /// </summary>
        public override List<RuleCheckItem> CheckCurrentState()
        {
            if (!this.maskInitialized)
            {
                throw new InvalidOperationException("Not initialized!");
            }
            var len = this.NumberOfPoints;

            List<RuleCheckItem> messages = new List<RuleCheckItem>();
            // The end-point problem is reported under index 0, even though it concerns the last
            // index.
            if (!this.getMask(len - 1).HasValue || this.getMask(len - 1) != SupportedPoint.AP)
            {
                messages.Add(new RuleCheckItem
                {
                    Index = 0,
                    Message = "End point is not AP.",
                });
            }
            // Only interior indices are checked, against the rules of the current selection state.
            // Unassigned masks are skipped. Example: masks RAP, LHP, AP give a single check at i =
            // 1.
            for (int i = 1; i < len - 1; i++)
            {
                var value = this.getMask(i);
                if (!value.HasValue)
                {
                    continue;
                }
                if (!this.currentState.PathRules.CheckRule(value.Value, i, this.maskCollection))
                {
                    var message = $"{value.Value.ToString()} can't be selected between {this.getMask(i - 1)} and {((i + 1) < this.NumberOfPoints ? this.getMask(i + 1).ToString() : "-")}";
                    messages.Add(new RuleCheckItem(i, message));
                }
            }
            return messages.Any() ? messages : null;
        }

        /// <summary>
        /// Allows indices from 1 up to and including the last one. Example: with 4 points, indices
        /// 1 to 3 pass the range test, and the state's UserRules then decide. Index 0 is always
        /// refused.
        /// </summary>
        public override bool CanUserSelectPoint(int index, SupportedPoint pt)
        {
            bool result = true;
            if (!(index >= 1 && this.NumberOfPoints - 1 >= index)
                || !this.maskInitialized)
            {
                result = false;
            }
            else
            {
                result = this.currentState.UserRules.CheckRule(pt, index, this.maskCollection);
            }
            return result;
        }
        public override bool CanUserUnselectPoint(int index)
        {
            // Narrower than selection: only indices 1 to count minus 2, so the first and last
            // points can never be unselected.
            return 1 <= index && index < (this.NumberOfPoints - 1);
        }


        /// <summary>
        /// Any masks still unset are filled on the first call: InitializePoints then AutoAssign.
        /// The result is then validated, and any failure is thrown as System.NotSupportedException
        /// listing each index and message.
        /// </summary>
        public override IEnumerable<ILoadedPoints> ProcessPoints()
        {
            if (!this.maskInitialized)
            {
                ((IPointsRuleCheck)this).InitializePoints(this.mainPoints);
                this.AutoAssign();
            }
            var points = this.mainPoints;
            var invalidPoints = this.CheckCurrentState();
            if (invalidPoints != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Points are not in valid state:");
                foreach (var item in invalidPoints)
                {
                    var str = $"{item.Index} : {item.Message}";
                    sb.AppendLine(str);
                }
                throw new System.NotSupportedException(sb.ToString());
            }
            var result = new List<ILoadedPoints>();

            // Mask indices line up with points, so masks[i] describes points[i].
            var masks = this.maskCollection.ToList();

            // shaft control
            if (masks[0] != SupportedPoint.RAP)
            {
                // should not be ap
                result.Add(new FakeShaftLoadedPoints
                {
                    OutRAP = points[0],
                });
            }
            else
            {
                // is rap
                // create SMP . 1/2 * OKR
                var shaftLoaded = new ShaftLoadedPoints();
                shaftLoaded.OutRAP = points[0];

                // The shaft extends outward beyond the first point, away from the second one.
                // Example: points[0] = (0,0,0) and points[1] = (10,0,0) give tangent (-1,0,0),
                // step (-0.5,0,0), SMP at (-0.5,0,0) and InRAP at (-1,0,0).
                var length = 1.0d; // OKR in meters
                // Safe to index because validation guarantees at least two points.
                var p2 = points[1];
                var tangent = p2.GetVectorTo(points[0]);
                tangent = tangent.GetNormal();
                var vectorSMP = tangent.MultiplyBy(length / 2);
                shaftLoaded.SMP = points[0].Add(vectorSMP);
                shaftLoaded.InRAP = shaftLoaded.SMP.Value.Add(vectorSMP);

                result.Add(shaftLoaded);
            }

            // this is not aligned with serveral usages such as
            // saddlepoint, startpoint, CheckCurrentState etc
            var pipePoints = points.Select(x => new PipePoint { Point = x }).ToArray();

            // Value throws InvalidOperationException on a null mask. Every mask from index 1 on
            // must be set by now, and CheckCurrentState skips unset interior masks rather than
            // rejecting them.
            for (int i = 1; i < pipePoints.Length; i++)
            {
                pipePoints[i].PointType = masks[i].Value;
            }

            // call implicit rap
            pipePoints[0].PointType = SupportedPoint.RAP;
            pipePoints[pipePoints.Length - 1].PointType = SupportedPoint.RAP;
            // ExtractSegments sees RAP at both ends. Right after this call the last point is set
            // back to AP.
            var segments = ExtractSegments(pipePoints);

            // this is required since saddle rap automatically goes to end
            // while meanwhile supporting path goes to ap
            pipePoints[pipePoints.Length - 1].PointType = SupportedPoint.AP;

            // pipe point creation
            var pipePointLoaded = new PipeLoadedPoints();
            // The result order is fixed: the shaft object first, then this pipe object.
            pipePointLoaded.Segments.AddRange(segments);
            result.Add(pipePointLoaded);

            return result;
        }



        public override bool IsPointCountValid(int pointCount)
        {
            bool finalResult = pointCount >= 2;
            return finalResult;
        }
        public override void AutoAssign()
        {
            if (!this.IsPointCountValid(this.NumberOfPoints))
            {
                // The count rule is only pointCount >= 2, even though the message wording says 2 +
                // n.
                throw new MyExceptions.NotSupportedException($"Invalid number of points for ConnectionAP .\n{this.NumberOfPoints} does not match (2 + n) ", null);
            }

            // Every interior point defaults to LHP, starting at index 1. Example: 5 points
            // give LHP at 1, 2 and 3, and the last index is never touched
            // because the loop stops before it.
            for (int i = 1; i < this.NumberOfPoints - 1; i++)
            {
                // Every interior point defaults to LHP, starting at index 1. Example: 5 points
                // give LHP at 1, 2 and 3, and the last index is never touched because the loop
                // stops before it.
                this.setMask(i, SupportedPoint.LHP);
            }
        }
        public override void AssignRemaining(SupportedPoint defaultPoint)
        {
            if (!this.getMask(0).HasValue)
            {
                // An unset first point becomes RAP before the base fills the rest. That is what
                // makes ProcessPoints take the real-shaft branch.
                this.setMask(0, SupportedPoint.RAP);
            }
            base.AssignRemaining(defaultPoint);
        }

        protected override List<Tuple<int, int>> ExtractShafts(double parameter)
        {
            // Always throws, for any parameter.
            throw new NotImplementedException("This is not used!");
        }
    }
}
