/*
 * Opens the inventory toolbar form unless it is already open; once the form reports its data and
 * is then closed, the inventory command starts on the given document with that data.
 */
using CadPlugin.Inventories.CadToInventories.MainToolbars;
using Bricscad.ApplicationServices;
using Inventory.CAD.CadToInventories.Datas;

namespace CadPlugin.Commands
{
    class CadToInventory
    {
        public static void Invoke(Document doc)
        {
            MainToolbar toolbar = MainToolbar.GetForm();
            if (toolbar.FormAlreadyOpened) return;
            toolbar.Show(Application.MainWindow);
            toolbar.DataReady += (DataManager d) => toolbar.FormClosed += (_, __) =>
            {
                InventoryCommands.StartCommand(doc, d);
            };
        }
    }
}
