namespace ZustandsDataLoad.Model
{
    /// <summary>
    /// Condition classes of one finding per requirement (0 very severe … 5 no damage); null where the
    /// code does not rate that requirement.
    /// </summary>
    public class DamageClasses
    {
        public int? Dichtheit { get; set; }
        public int? Standsicherheit { get; set; }
        public int? Betriebssicherheit { get; set; }

        /// <summary> Governing (most severe) class; 5 when no requirement is rated. </summary>
        public int Max => new[] { Dichtheit, Standsicherheit, Betriebssicherheit }.Where(x => x != null).Select(x => x.Value).DefaultIfEmpty(5).Min();
    }
}
