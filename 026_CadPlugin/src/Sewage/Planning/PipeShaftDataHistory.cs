/*
 * Holds a list of PipeShaftData records, created empty; only the list reference is fixed after
 * construction.
 */
using CadPlugin.Sewage.Create.Settings;
using System.Collections.Generic;

namespace CadPlugin.Sewage.Planning
{
    class PipeShaftDataHistory
    {
        public IList<PipeShaftData> Data { get; private set; }
        
        public PipeShaftDataHistory()
        {
            Data = new List<PipeShaftData>();
        }
    }
}
