/*
 * Wraps a struct value with its field name, a Formatted string and an IsSet flag, using the
 * supplied IPropertyFormatter to rebuild the text on each assignment.
 */
using Isybau2015;

namespace Isybau2015.Isybau2015.IdeaOnly
{
    public class IsybauProperty<T> where T : struct
    {
        private T _Value = default(T);
        private IPropertyFormatter formatter;

        public IsybauProperty(string name, IPropertyFormatter formatter)
        {
            FieldName = name;
            this.formatter = formatter;
        }

        public bool IsSet { get; set; } = false;
        public string FieldName { get; set; }
        public string Formatted { get; set; } = "";
        public T Value
        {
            get 
            {
                return _Value;
            }
            set 
            {
                // Formatted starts empty and IsSet false until the first assignment.
                _Value = value;
                Formatted = formatter.Format(value);
                IsSet = true;
            }
        }
    }

}
