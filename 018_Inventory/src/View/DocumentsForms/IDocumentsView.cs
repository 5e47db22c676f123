/*
 * Documents form view: it raises events to change the directory and to add or remove documents,
 * and exposes its grid, a read-write documents path and write-only object data.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View.DocumentsForms;

internal interface IDocumentsView
{
    event Action ChangeDocumentsDirectory;
    event Action AddDocuments;
    event Action RemoveDocuments;
    DataGridView DGVMain { get; }
    string DocumentsPath { get; set; }
    string ObjectData { set; }
}
