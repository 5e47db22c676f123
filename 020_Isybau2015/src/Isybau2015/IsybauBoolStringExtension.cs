/*
 * Extension that turns a bool into "1" or "0", the same digits as GlobalData.BoolToDigit.
 */
namespace Isybau2015
{
    public static class IsybauBoolStringExtension
    {
        public static string ToIsybauString(this bool b)
        {
            if (b == true)
                return "1";
            else
                return "0";
        }
    }
}
