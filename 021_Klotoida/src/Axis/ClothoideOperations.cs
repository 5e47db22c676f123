/*
 * Static entry points that turn line and circle entities into computed curve entities. Each method
 * reads radii and distances from its inputs and passes them to a calculation object, either
 * ClothoidCalculationNew or EggCalculationNew. It runs that object's solving calls in a fixed
 * order and then packs the object's fields into an info object and a new entity.
 */
using Utility;
using System.Runtime.ConstrainedExecution;
using Teigha.Geometry;

namespace Klotoida.Axis
{
    public class ClothoideOperations
    {

         

        public static ClothoideEntity CalculateClothoide(LineEntity lineEntity, CircleEntity circleEntity)
        {
            double R = circleEntity.circle.Radius;
            // D is the gap between line and circle: for a centre 50 from the line and R = 40, D =
            // 10.
            double D = lineEntity.line.GetLine2d().GetDistanceTo(circleEntity.circle.CenterPoint2D) - circleEntity.circle.Radius;

            var clothCalc = new ClothoidCalculationNew(R, D, lineEntity.line, circleEntity.circle.GetCircularArc2d());

            var cl = clothCalc.ClothoidParametar();
            clothCalc.CalculateClotPoints();
            // Tau and the start and end points are read from the calculator only after both
            // solving calls above have run.
            var clInfo = new ClothoideInfo(clothCalc.A, clothCalc.R, clothCalc.L, clothCalc._Tau, clothCalc.startPoint, clothCalc.endPoint);
            var resEntity = new ClothoideEntity(clInfo, lineEntity.line, circleEntity.circle);
            
            return resEntity;


        }

        public static EggClothoideEntity CalculateEggClothoide(CircleEntity circle1, CircleEntity circle2)
        {
            // D is R1 minus R2 minus the centre distance: R1 = 100, R2 = 40 and centres 30 apart
            // give D = 30.
            var D = circle1.circle.Radius - circle2.circle.Radius - circle1.circle.CenterPoint2D.GetDistanceTo(circle2.circle.CenterPoint2D);


            var clothCalc = new EggCalculationNew(circle1.circle.Radius, circle2.circle.Radius, D, circle1.circle.GetCircularArc2d(),
                circle2.circle.GetCircularArc2d(),circle1.isClockWise);
            var parA = clothCalc.ClothoidParametar();
            clothCalc.CalcPoints();         

            var clInfo = new EggClothoideInfo(clothCalc.R1, clothCalc.R2, clothCalc.L1, clothCalc.L2, clothCalc.A, clothCalc.D, clothCalc.firstInterPoint, clothCalc.secondInterPoint, clothCalc._startClotPoint);
            var resEntity = new EggClothoideEntity(clInfo, circle1.circle, circle2.circle, clothCalc.axisLine);

            return resEntity;
        }

        /// <summary>
        /// Import variant: the parameter A and the two intersection points come from the caller
        /// instead of being solved. The axis line is derived from A, while D and the calculator
        /// setup match CalculateEggClothoide.
        /// </summary>
        public static EggClothoideEntity CalculateEggClothoideForImport(CircleEntity circle1, CircleEntity circle2, double parA, Point2d firstP, Point2d secondP, bool isClockWise)
        {
            var D = circle1.circle.Radius - circle2.circle.Radius - circle1.circle.CenterPoint2D.GetDistanceTo(circle2.circle.CenterPoint2D);


            var clothCalc = new EggCalculationNew(circle1.circle.Radius, circle2.circle.Radius, D, circle1.circle.GetCircularArc2d(),
                circle2.circle.GetCircularArc2d(), isClockWise);
            var line = clothCalc.CalcLineInfoFromClothParameter(parA);

            var clInfo = new EggClothoideInfo(clothCalc.R1, clothCalc.R2, clothCalc.L1, clothCalc.L2, parA, clothCalc.D, firstP, secondP, clothCalc._startClotPoint);
            var resEntity = new EggClothoideEntity(clInfo, circle1.circle, circle2.circle, line);

            return resEntity;
        }


    }



}
