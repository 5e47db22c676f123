/*
 * Stores a layout's pipe and shaft entities in the named objects dictionary: saving, loading and
 * deleting them, listing stored ids and removing the whole layout.
 */
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.SewageElements;
using System.Collections.Generic;

namespace BrameFen.CADModels.NamedObjectsDictionary
{
    interface INodLayout
    {
        void SavePipe(PipeEntity pipe);
        void SaveShaft(ShaftEntity shaft);
        void SavePipes(IEnumerable<PipeEntity> pipes);
        void SaveShafts(IEnumerable<ShaftEntity> shafts);

        void LoadPipe(PipeEntity pipe);
        void LoadShaft(ShaftEntity shaft);

        /// <summary>
        /// The params arrays let callers pass one entity or many.
        /// </summary>
        void DeletePipes(params PipeEntity[] pipes);
        void DeleteShafts(params ShaftEntity[] shafts);
        IEnumerable<int> GetAllPipeIds();
        IEnumerable<int> GetAllShaftIds();

        void DeleteLayout();
    }
}
