/*
 * Places two identical trapezoid channels from TrapezProfil side by side for the
 * IPipeProfileCreator calls. The centre offset is the same as for a single channel.
 */
using CadPlugin.Common;
using CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileTrapezDouble : IPipeProfileCreator
    {
        private static PipeProfileTrapezDouble _Instance = null;
        public static PipeProfileTrapezDouble Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new();

                return _Instance;
            }
        }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            var diameter = TrapezProfil.GetOuterDiameter(pipeParameters.Diameter);
            // The total is two single widths plus 20 % of one. For diameter 1 a single width is
            // 1.2, so the total is 1.2 + 1.2 + 0.24 = 2.64.
            diameter = diameter + diameter + diameter * 0.1 * 2;
            return diameter;
        }

        public double CenterOffset(PipeParameters parameters)
        {
            return TrapezProfil.GetBottom(parameters.Diameter);
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            bool retVal = true;
            var profil = TrapezProfil.CreateProfile(pipeParameters.Diameter);
            retVal = (profil != null);
            // Without a first profile nothing is added to the collection.
            if (!retVal)
                return false;

            Extents3d extends = profil.BaseProfileEntity.GeometricExtents;

            // The width is measured on the built outline and then used to move the two copies
            // apart.
            var deltaWidth = extends.MaxPoint.X - extends.MinPoint.X;

            // The first copy moves left by 0.55 of the measured width and the second moves right
            // by the same amount, putting their centres 1.1 widths apart. For an outline centred
            // on x = 0 this leaves a gap of 0.1 width.
            var matrix = Matrix3d.Displacement(new Vector3d(-(deltaWidth / 2) * 1.1, 0, 0));
            profil?.BaseProfileEntity.TransformBy(matrix);

            if (retVal)
            {
                entities.Add(new ComplexSolidProfileManager(profil));

                profil = TrapezProfil.CreateProfile(pipeParameters.Diameter);
                matrix = Matrix3d.Displacement(new Vector3d((deltaWidth / 2) * 1.1, 0, 0));
                profil?.BaseProfileEntity.TransformBy(matrix);

                if (profil != null)
                    entities.Add(new ComplexSolidProfileManager(profil));

                // If the second profile is null, the first has already been added, yet the method
                // still returns false.
                retVal = (profil != null);
            }

            return retVal;
        }
    }
}
