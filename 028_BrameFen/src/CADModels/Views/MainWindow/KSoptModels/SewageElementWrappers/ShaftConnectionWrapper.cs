using BrameFen.Calculations.ValueChanges.Handlers.Shafts;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using System;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers
{
    /// <summary>
    /// Connection shaft probably will need to have controls more custom. So it has special class for it.
    /// </summary>
    public class ShaftConnectionWrapper : ShaftWrapper
    {
        private ConnectionPosition position;

        /// <summary>
        /// Writing RAP_Out also writes SMP_Z. That may push the value back into RAP_In and RAP_Out
        /// when the view options are on.
        /// </summary>
        public override double RAP_Out
        {
            get => base.RAP_Out;
            set
            {
                base.RAP_Out = value;
                //Connecion shatf can not be lower than rap out, so we set it also on smp level.
                SMP_Z = value;
            }
        }

        public override double Depth
        {
            get => base.Depth;
            set
            {
                // Chain: the new depth moves SMP, RAP_Out takes that SMP, and that writes SMP_Z
                // once more with the same value.
                base.Depth = value;
                //set depth -> shaft smp lowered -> lower rap out
                RAP_Out = SMP_Z;
            }
        }

        public ConnectionInputPath Parent { get; private set; }

        public ShaftConnectionWrapper(Shaft shaft) : base(shaft)
        {
        }

        public ShaftConnectionWrapper(ConnectionInputPath parent, Shaft shaft, ConnectionPosition position) : this(shaft)
        {
            throw new NotImplementedException("Check case with connection start shaft.");
        }

        /// <summary>
        /// Any name, including empty, is accepted.
        /// </summary>
        protected override bool IsNewNameAllowed(string oldName, string newName) => true;
    }
}
