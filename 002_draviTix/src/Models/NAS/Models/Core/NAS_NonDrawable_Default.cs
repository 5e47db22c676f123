namespace _draviTix.Models.NAS.Models.Core
{
    /// <summary>
    /// For not in here specified entries
    /// </summary>
    public class NAS_NonDrawable_Default : NonDrawable
    {
        /// <summary>
        /// Placeholder created by ApplyConnections for a referenced Id with no parsed item. It
        /// carries only the Id.
        /// </summary>
        public NAS_NonDrawable_Default(string id)
        {
            Id = id;
        }
    }
}
