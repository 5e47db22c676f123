/*
 * Base for label value strategies: subclasses produce the value string and may hide a text through
 * TextExists. TypeName is the runtime class name, which is the key passed to the factory when an
 * entry's options are replaced.
 */
using MyLog;
using MyUtilities.Geometry;
using SharedUtilities;
using System.Linq;

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    public abstract class TextOptions
    {
        /// <returns>text value (decimal with dot) from TextDisplaySourceData</returns>
        public abstract string GetValue(TextDisplaySourceData data);
        public string TypeName => this.GetType().Name;


        public string Description { get; set; }
        public int Digits { get; set; } = 2;
        public string DefaultPrefix { get; set; } = "";

        public virtual bool HasDigits { get => false; }
        public virtual bool HasScale { get => false; }
        public DisplayScale Scale { get; set; } = DisplayScale.Percent;


        public virtual bool TextExists(TextDisplaySourceData data) => true;
        /// <summary>
        /// Copies only Digits and Scale; Description and DefaultPrefix stay those of this instance.
        /// </summary>
        public void AssignFrom(TextOptions t)
        {
            Digits = t.Digits;
            Scale = t.Scale;
        }
    }
}
