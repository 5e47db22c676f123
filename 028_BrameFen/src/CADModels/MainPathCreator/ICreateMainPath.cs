using BrameFen.SewageElements;
using System.Collections.Generic;

#nullable enable
namespace BrameFen.CADModels.MainPathCreator
{
    /// <summary>
    /// Builds the network main path from selected points.
    /// </summary>
    public interface ICreateMainPath
    {
        IEnumerable<SewageElement> MainElements { get; }

        void LoadMainPathElements();

        /// <summary>
        /// Called from "Add connections", that uses existing network terrain, and only
        /// updates connection parameters
        /// </summary>
        /// <param name="network"></param>
        void UseExistingMainPath(Networks.SewageNetwork network);


        /// <summary>
        /// House connection pipes made from the selected data.
        /// </summary>
        IEnumerable<ConnectionPipeData> GetConnectionPipes();
    }
}
