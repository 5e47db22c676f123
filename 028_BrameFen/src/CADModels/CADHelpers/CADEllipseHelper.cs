/*
 * Builds a full ellipse entity through the transaction wrapper from a centre, width and height;
 * the short overload uses the Z axis as normal.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.CADHelpers
{
    public static class CADEllipseHelper
    {
        public static Ellipse CreateSimpleEllipse(TransactionWrapper tw, Point3d position, double width, double height) =>
            CreateSimpleEllipse(tw, position, width, height, Vector3d.ZAxis);

        public static Ellipse CreateSimpleEllipse(TransactionWrapper tw, Point3d center, double width, double height, Vector3d normal)
        {
            double ratio = width;
            double ratio_ell = height / width;

            Vector3d direction = Vector3d.XAxis;
            // Ellipse.Set takes the major axis and a minor-to-major ratio no greater than 1. Width
            // 2 and height 4 give 2, which becomes 0.5 with the major axis along Y.
            if (ratio_ell > 1)
            {
                ratio_ell = 1 / ratio_ell;
                direction = Vector3d.YAxis;
                ratio = height;
            }

            // The axis vector is half the larger size, so a height of 4 gives a vector of length
            // 2.
            direction = direction * (ratio / 2);

            Ellipse ell = tw.CreateEntity<Ellipse>();
            ell.Set(
                center,
                normal,
                direction,
                ratio_ell,
                0,
                2 * System.Math.PI
                );
            return ell;

        }

    }
}
