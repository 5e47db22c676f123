using Teigha.Geometry;
using Teigha.DatabaseServices;

using Utility;
using Teigha.Colors;
using DTM.DTM;
using DTM.Save;

namespace DTM.Draw
{
    /// <summary>
    /// Class that draws nothing
    /// </summary>
	public class NoneDraw : DrawBase
	{
        #region DrawBase implementations
        /// <summary>
        /// Draws nothing
        /// </summary>
        /// <param name="dtmObject"></param>
		public override void Draw(DtmObject dtmObject)
		{
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <param name="dtmObject"></param>
        /// <param name="clickPoint"></param>
        /// <param name="handle"></param>
		public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
		{
        }

        /// <summary>
        /// Saves memento
        /// </summary>
        /// <param name="memento"></param>
        public override void GetMemento(MementoDtmObject memento)
        {
        }

        /// <summary>
        /// Sets memento
        /// </summary>
        /// <param name="memento"></param>
        public override void SetMemento(MementoDtmObject memento)
        {
        }
        #endregion
    }
}
