/*
 * Builds an attribute-edit manager for the document and shows its main form modally, so Start
 * returns only after the dialog closes.
 */
using Bricscad.ApplicationServices;
using CadPlugin.BlockAttributeEdit.Data;
using CadPlugin.BlockAttributeEdit.Mapping;
using CadPlugin.BlockAttributeEdit.View.MainForm;
using CadPlugin.ReplaceUI;

namespace CadPlugin.Commands
{
    internal class Attr
    {
        public static void Start(Document doc)
        {
            Manager manager = new Manager(doc);
            MainFormView mView = new MainFormView(manager);
            mView.ShowDialog();
        }
    }
}
