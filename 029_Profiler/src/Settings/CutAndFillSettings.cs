/*
 * Builds fixed cut/fill definitions once in the static constructor: a first point x1 tied to
 * points L and R, with slope and length values chosen by whether condition BANKETTE holds; a
 * second point x2 at length 2 and angle 0 on each side; and two conditions naming point pairs per
 * side. All names come from BasicObjectsNames, and the three plain classes below only carry
 * values.
 */
using Format066Holder;

namespace Profiler.Settings
{
    class CutAndFillSettings
    {
        internal static PointFirst FirstPoint;
        internal static PointSecond SecondPoint;
        internal static CutFillCondition ConditionP1;
        internal static CutFillCondition Condition;

        static CutAndFillSettings()
        {
            // Both sides use the same values: length 1 and slope -12 when the condition is false,
            // length 6/12 = 0.5 and slope -6 when it is true.
            FirstPoint = new PointFirst()
            {
                Name = BasicObjectsNames.CutAndFillPoint1,
                Condition = BasicObjectsNames.CutAndFillConditionForP1,
                LeftFromPoint = BasicObjectsNames.PointL,
                RightFromPoint = BasicObjectsNames.PointR,
                LeftSlopeConditionFalseLenght = 1.0,
                LeftSlopeConditionTrueLenght = 6.0 / 12.0,
                LeftSlopeConditionFalseSlope = -12.0,
                LeftSlopeConditionTrueSlope = -6.0,
                RightSlopeConditionFalseLenght = 1.0,
                RightSlopeConditionTrueLenght = 6.0 / 12.0,
                RightSlopeConditionFalseSlope = -12.0,
                RightSlopeConditionTrueSlope = -6.0,
            };

            SecondPoint = new PointSecond()
            {
                Name = BasicObjectsNames.CutAndFillPoint2,
                LeftAngle = 0.0,
                RightAngle = 0.0,
                LeftLenght = 2.00,
                RightLenght = 2.00,
            };

            // BANKETTE pairs L with A on the left and R with A on the right.
            ConditionP1 = new CutFillCondition()
            {
                Name = BasicObjectsNames.CutAndFillConditionForP1,         
                Point1Left = BasicObjectsNames.PointL,
                Point2Left = BasicObjectsNames.PointA,
                Point1Right = BasicObjectsNames.PointR,
                Point2Right = BasicObjectsNames.PointA
            };

            // CUT/FILL pairs x2 with the ground levelline on both sides, so it refers to the x2
            // point defined above.
            Condition = new CutFillCondition()
            {
                Name = BasicObjectsNames.CutAndFillCondition,
                Point1Left = BasicObjectsNames.CutAndFillPoint2,
                Point2Left = BasicObjectsNames.GroundLevel,
                Point1Right = BasicObjectsNames.CutAndFillPoint2,
                Point2Right = BasicObjectsNames.GroundLevel
            };
        }
    }

    /// <summary>
    /// Per-side slope and length pairs, one for each outcome of Condition.
    /// </summary>
    class PointFirst
    {
        internal string Name { get; set; }
        internal string Condition { get; set; }
        internal string LeftFromPoint { get; set; }
        internal string RightFromPoint { get; set; }
        internal double LeftSlopeConditionTrueSlope { get; set; }
        internal double LeftSlopeConditionFalseSlope { get; set; }
        internal double LeftSlopeConditionTrueLenght { get; set; }
        internal double LeftSlopeConditionFalseLenght { get; set; }
        internal double RightSlopeConditionTrueSlope { get; set; }
        internal double RightSlopeConditionFalseSlope { get; set; }
        internal double RightSlopeConditionTrueLenght { get; set; }
        internal double RightSlopeConditionFalseLenght { get; set; }
    }

    class PointSecond
    {
        internal string Name { get; set; }
        internal double LeftAngle { get; set; }
        internal double RightAngle { get; set; }
        internal double LeftLenght { get; set; }
        internal double RightLenght { get; set; } 
    }

    /// <summary>
    /// Holds the names of two points for each side of a condition.
    /// </summary>
    class CutFillCondition
    {
        internal string Name { get; set; }
        internal string Point1Left { get; set; }
        internal string Point2Left { get; set; }
        internal string Point1Right { get; set; }
        internal string Point2Right { get; set; }
    }
}
