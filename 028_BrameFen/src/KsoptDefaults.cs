/*
 * Default sizes and name prefixes for new pipes and shafts, shared through the static Current
 * instance, which callers may replace as a whole.
 */
namespace BrameFen
{
    public class KsoptDefaults
    {
        public static KsoptDefaults Current { get; set; } = new KsoptDefaults();

        /// <summary>
        /// ShaftRadius stores nothing of its own: it reads and writes ShaftDiameter, so with the
        /// default diameter of 1 the radius is 0.5, and setting the radius to 0.75 makes the
        /// diameter 1.5.
        /// </summary>
        public double ShaftRadius
        {
            get => ShaftDiameter / 2;
            set => ShaftDiameter = value * 2;
        }

        public double PipeDiameter { get; set; } = 0.6;
        public double ConnectionPipeDiameter { get; set; } = 0.15;
        public string PipeNamePrefix { get; set; } = "Pipe ";
        public string PipeConnectionPrefix { get; set; } = "Pipe Conn";
        public double ShaftCoverDiameter { get; set; } = 0.6;
        public double ShaftDiameter { get; set; } = 1;
        public double ShaftTotalDepth { get; set; } = 2;
        public double ShaftConeDepth { get; set; } = 0.5;
        public string ShaftNamePrefix { get; set; } = "Shaft";
    }
}
