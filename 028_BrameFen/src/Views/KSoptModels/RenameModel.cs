/*
 * Holds the rename options for pipes, shafts and connections.
 */
namespace BrameFen.Views.KSoptModels
{
    public class RenameModel
    {
        /// <summary>
        /// The backing fields are static, so every RenameModel instance shares the same choices for
        /// the life of the process.
        /// </summary>
        private static bool _renamePipes = true;
        public bool RenamePipes
        {
            get => _renamePipes;
            set => _renamePipes = value;
        }
        private static bool _renameShafts = true;
        public bool RenameShafts
        {
            get => _renameShafts;
            set => _renameShafts = value;
        }
        private static bool _renameConnections = false;
        public bool RenameConnections
        {
            get => _renameConnections;
            set => _renameConnections = value;
        }
    }
}
