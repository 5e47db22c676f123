/*
 * File list view that raises load-selected, add-new and owners-file events and exposes its grid
 * and an AutosaveLoaded flag.
 */
using System.Windows.Forms;

namespace Inventory.View.FileControl;

internal interface IFileView
{
    event System.Action LoadSelectedFilesEvent;
    event System.Action AddNewFilesEvent;
    event System.Action LoadOwnersFileEvent;
    DataGridView DGVFiles { get; }
    bool AutosaveLoaded { get; set; }
}
