using System.Drawing;

namespace ZustandsDataLoad
{
    /// <summary>
    /// Colours of the condition classes (DWA-M 149-3): class 0 needs action at once (red), class 5
    /// shows no damage (blue); no class set is grey.
    /// </summary>
    public static class DamageClassColors
    {
        public static Color DamageClassNotSet { get; } = Color.Gray;
        public static Color DamageClass0 { get; } = Color.Red;
        public static Color DamageClass1 { get; } = Color.Orange;
        public static Color DamageClass2 { get; } = Color.Yellow;
        public static Color DamageClass3 { get; } = Color.YellowGreen;
        public static Color DamageClass4 { get; } = Color.Green;
        public static Color DamageClass5 { get; } = Color.Blue;
    }
}
