/*
 * A shared instance answers the IPipeProfileCreator calls for a single trapezoid channel by
 * passing the diameter to TrapezProfil. The width is 1.2 × diameter and the centre offset is the
 * radius.
 */
using CadPlugin.Common;
using CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileTrapez : IPipeProfileCreator
    {
        private static PipeProfileTrapez _Instance = null;
        public static PipeProfileTrapez Instance
        {
            get
            {
                // The instance is created on the first read of Instance and reused afterwards.
                if (_Instance == null)
                    _Instance = new();

                return _Instance;
            }
        }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            return TrapezProfil.GetOuterDiameter(pipeParameters.Diameter);
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profil = TrapezProfil.CreateProfile(pipeParameters.Diameter);
            // The profile is wrapped and added only when one was built, and the returned flag
            // tells the caller whether that happened.
            if (profil != null)
                entities.Add(new ComplexSolidProfileManager(profil));

            return (profil != null);
        }

        public double CenterOffset(PipeParameters parameters)
        {
            return TrapezProfil.GetBottom(parameters.Diameter);
        }
    }
}
