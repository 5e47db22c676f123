/*
 * Wraps a Shaft as a view model. Edits to diameter, DMP and SMP heights, depth, and pipe in and
 * out heights each go through ChangeManager with a handler type for that value. Each setter
 * announces its own property and the values tied to it, such as Depth after a height change.
 * Setting SMP_Z can also move RAP_In and RAP_Out, depending on ViewSettings. Each value has its
 * own problem object for validation display.
 */
using BrameFen.Calculations.ValueChanges.Handlers.Shafts;
using BrameFen.SewageElements;
using BrameFen.Views.KSoptModels;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers
{
    public class ShaftWrapper : SewageElementWrapper
    {

        public Shaft Shaft { get; }

        public double Diameter
        {
            get => Shaft.Diameter;
            set
            {
                this.ApplyChange<ShaftChange_Diameter>(value);
                OnPropertyChanged(nameof(Diameter));
            }
        }

        public double DMP_Z
        {
            get => Shaft.CenterDMP.Z;
            set
            {
                // Depth is announced as well, so views reread TotalDepth after the DMP height
                // moves.
                this.ApplyChange<ShaftChange_DMP_Z>(value);
                OnPropertyChanged(nameof(DMP_Z));
                OnPropertyChanged(nameof(Depth));
            }
        }

        public double SMP_Z
        {
            get => Shaft.CenterSMP.Z;
            set
            {
                // The SMP handler runs before the optional RAP handlers, which receive the same
                // value.
                this.ApplyChange<ShaftChange_SMP_Z>(value);
                OnPropertyChanged(nameof(SMP_Z));
                OnPropertyChanged(nameof(Depth));

                // With the view options on, pipe in and out heights follow the new SMP height.
                // Their own properties are re-raised here.
                var vs = ViewSettings.Instance;
                if (vs.RapInApply)
                {
                    // For example, SMP_Z 98.2 also sets RAP_In to 98.2 when RapInApply is on.
                    this.ApplyChange<ShaftChange_RAP_In>(value);
                    OnPropertyChanged(nameof(RAP_In));
                }
                if (vs.RapOutApply)
                {
                    this.ApplyChange<ShaftChange_RAP_Out>(value);
                    OnPropertyChanged(nameof(RAP_Out));
                }
            }
        }

        /// <summary>
        /// Virtual so ShaftConnectionWrapper can extend the setter, which also moves RAP_Out after
        /// the depth change.
        /// </summary>
        public virtual double Depth
        {
            get => Shaft.TotalDepth;
            set
            {
                this.ApplyChange<ShaftChange_Depth>(value);
                OnPropertyChanged(nameof(Depth));
                // SMP_Z is announced as well, so a bound SMP field rereads the shaft after the
                // depth change.
                OnPropertyChanged(nameof(SMP_Z));
            }
        }

        public double RAP_In
        {
            get => Shaft.PipeInHeight;
            set
            {
                this.ApplyChange<ShaftChange_RAP_In>(value);
                OnPropertyChanged(nameof(RAP_In));
            }
        }

        /// <summary>
        /// Virtual so ShaftConnectionWrapper can also set SMP_Z to the same value.
        /// </summary>
        public virtual double RAP_Out
        {
            get => Shaft.PipeOutHeight;
            set
            {
                this.ApplyChange<ShaftChange_RAP_Out>(value);
                OnPropertyChanged(nameof(RAP_Out));
            }
        }

        /// <summary>
        /// Since we cannot bind to "PipeDiameter" we need to write both of these
        /// </summary>

        public SewageElementValueProblem DiameterProblem { get; } = new SewageElementValueProblem();
        public SewageElementValueProblem DepthProblem { get; } = new SewageElementValueProblem();
        public SewageElementValueProblem DMPProblem { get; } = new SewageElementValueProblem();
        public SewageElementValueProblem SMPProblem { get; } = new SewageElementValueProblem();
        public SewageElementValueProblem RAP_InProblem { get; } = new SewageElementValueProblem();
        public SewageElementValueProblem RAP_OutProblem { get; } = new SewageElementValueProblem();

        public ShaftWrapper(Shaft shaft) : base(shaft)
        {
            this.Shaft = shaft;
        }


        /// <summary>
        /// Name is re-announced first, then the heights, depth and RAP values; Diameter is not
        /// among them.
        /// </summary>
        public override void RefreshProperties()
        {
            base.RefreshProperties();
            OnPropertyChanged(nameof(DMP_Z));
            OnPropertyChanged(nameof(SMP_Z));
            OnPropertyChanged(nameof(Depth));
            OnPropertyChanged(nameof(RAP_In));
            OnPropertyChanged(nameof(RAP_Out));
        }

        protected override bool IsNewNameAllowed(string oldName, string newName)
        {
            // An empty name is rejected, and the Name setter keeps the old one.
            return !string.IsNullOrEmpty(newName);
        }
    }
}
