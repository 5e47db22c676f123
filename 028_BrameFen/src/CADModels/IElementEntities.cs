/*
 * Exposes an element's drawing object ids, split into texts and other entities.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels
{
    interface IElementEntities
    {
        IEnumerable<ObjectId> Texts { get; }
        IEnumerable<ObjectId> Entities { get; }
    }
}
