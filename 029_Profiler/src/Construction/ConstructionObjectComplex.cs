/*
 * Base for composite construction objects, which list the simple objects they are built from in
 * usedObjects and keep draw and label flags; it adds no behaviour.
 */
using System.Collections.Generic;

namespace Profiler.Construction
{
    public abstract class ConstructionObjectComplex : ConstructionObject
    {
        protected bool draw { get; set; }
        protected bool label { get; set; }
        public virtual List<ConstructionObjectSimple> usedObjects { get; set; }

        protected  ConstructionObjectComplex()
        {

        }
    }
}
