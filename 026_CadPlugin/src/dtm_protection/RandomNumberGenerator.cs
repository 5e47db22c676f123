namespace CadPlugin.dtm_protection
{
    /// <summary>RandomNumberGenerator.GetInt32 of newer frameworks, which net48 lacks: a cryptographic random integer in [from, to).</summary>
    internal static class RandomNumberGenerator
    {
        public static int GetInt32(int fromInclusive, int toExclusive)
        {
            var bytes = new byte[4];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return fromInclusive + (int)(System.BitConverter.ToUInt32(bytes, 0) % (uint)(toExclusive - fromInclusive));
        }
    }
}
