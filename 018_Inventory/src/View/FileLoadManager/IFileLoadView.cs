using Isybau2015;
using System;
using System.Windows.Forms;

namespace Inventory.View.FileLoadManager;

/// <summary>
/// View for picking and loading a data file.
/// </summary>
public interface IFileLoadView
{
    /// <summary>
    /// Пользователь нажал для загрузки новых данных
    /// </summary>
    event Action LoadNewFile;

    /// <summary>
    /// Пользователь выбрал для загрузки файл
    /// </summary>
    event Action LoadSelectedFile;

    /// <summary>
    /// The files to choose from.
    /// </summary>
    ListBox ListBoxFiles { get; }
    /// <summary>
    /// Shows the content of the chosen file.
    /// </summary>
    DataGridView DGVFileData { get; }
}
