/*
 * Formats boxed int values to text through GlobalData.ToString with a fixed length, and caches one
 * formatter per length so Get hands back the same instance for a repeated length.
 */
using System.Collections.Generic;

namespace Isybau2015.Isybau2015.IdeaOnly
{
    public class FormatterInt : IPropertyFormatter
    {
        static Dictionary<int, FormatterInt> instances = new Dictionary<int, FormatterInt>();

        public static IPropertyFormatter Get(int stringLength)
        {
            FormatterInt ret = null;
            if (instances.ContainsKey(stringLength))
                ret = instances[stringLength];
            if (ret == null)
            {
                ret = new FormatterInt(stringLength);
                instances[stringLength] = ret;
            }
            return ret;
        }
        public FormatterInt(int stringLength)
        {
            this.StringLength = stringLength;
        }

        private int StringLength = 1;

        public string Format(object o)
        {
            // The cast requires a boxed int; any other boxed type throws InvalidCastException.
            var ii = (int)o;
            var ss = GlobalData.ToString(ii, StringLength, true);
            return ss;
        }
    }
}
