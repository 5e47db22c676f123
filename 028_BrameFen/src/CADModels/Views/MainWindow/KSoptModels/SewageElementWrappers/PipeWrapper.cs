/*
 * Wraps a Pipe as a view model. Diameter, Profile, Entwaesserungsart and PipeType write straight
 * to the pipe, without ChangeManager. Slope is read from the pipe, while the three lengths are
 * stored values that change only through SetLengths. RefreshProperties re-announces Slope and the
 * lengths, and a new name is accepted only when not null or empty.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Sewage.Pipe3dProfiles;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using MyLog;
using BrameFen.Calculations.ValueChanges;
using BrameFen.Calculations.ValueChanges.Handlers.Pipes;
using BrameFen.SewageElements;
using BrameFen.Views.KSoptModels;
using System.ComponentModel;
using SewageUtilities.Pipes;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers
{
    public class PipeWrapper : SewageElementWrapper, INotifyPropertyChanged
    {
        public Pipe Pipe { get; }

        public double Diameter
        {
            get => Pipe.Diameter;
            set
            {
                Pipe.Diameter = value;
                OnPropertyChanged(nameof(Diameter));
            }
        }

        public PipeProfile Profile
        {
            get => Pipe.Profile;
            set
            {
                Pipe.Profile = value;

                OnPropertyChanged(nameof(Profile));
            }
        }

        public PipeWaterType Entwaesserungsart
        {
            get => Pipe.Entwaesserungsart;
            set
            {
                Pipe.Entwaesserungsart = value;
                OnPropertyChanged(nameof(Entwaesserungsart));
            }
        }

        public G200_Kantentyp PipeType
        {
            get => Pipe.PipeType;
            set
            {
                Pipe.PipeType = value;
                // Rinne or Gerinne also sets Profile to TROUGH through its property, so that
                // change is announced; other types leave the profile as it is.
                switch (value)
                {
                    case G200_Kantentyp.Rinne:
                    case G200_Kantentyp.Gerinne:
                        Profile = PipeProfile.TROUGH;
                        break;
                    default:
                        break;
                }
            }
        }

        public double Slope => Pipe.Slope;

        /// <summary>
        /// Set only by SetLengths, which raises nothing; call RefreshProperties afterwards so views
        /// show the new lengths.
        /// </summary>
        public double DMP_Length2d { get; private set; }
        public double SMP_Length3d { get; private set; }
        public double RAP_Length2d { get; private set; }
        /// <summary>
        /// Since we cannot bind to "PipeDiameter" we need to write both of these
        /// </summary>
        public SewageElementValueProblem DiameterProblem { get; } = new SewageElementValueProblem();
        public SewageElementValueProblem SlopeProblem { get; } = new SewageElementValueProblem();

        public PipeWrapper(Pipe pipe) : base(pipe)
        {
            this.Pipe = pipe;
        }

        /// <summary>
        /// The arguments are, in order, the DMP 2D, SMP 3D and RAP 2D lengths.
        /// </summary>
        public void SetLengths(double dmp2d, double smp3d, double rap2d)
        {
            DMP_Length2d = dmp2d;
            SMP_Length3d = smp3d;
            RAP_Length2d = rap2d;
        }

        public override void RefreshProperties()
        {
            base.RefreshProperties();
            OnPropertyChanged(nameof(Slope));
            OnPropertyChanged(nameof(DMP_Length2d));
            OnPropertyChanged(nameof(SMP_Length3d));
            OnPropertyChanged(nameof(RAP_Length2d));
        }

        protected override bool IsNewNameAllowed(string oldName, string newName)
        {
            // Returning false makes the Name setter keep the old name.
            return !string.IsNullOrEmpty(newName);
        }
    }
}
