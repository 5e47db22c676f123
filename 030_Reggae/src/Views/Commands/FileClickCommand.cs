/*
 * Handles a click on a file menu entry, where the entry's type picks one action: reset to
 * defaults, reset to registry values, or load an XML file and apply its values to the model.
 */
using Reggae.Models.ImportExports;
using System;
using System.Windows.Input;

namespace Reggae.Views.Commands
{
	public class FileClickCommand : ICommand
	{
		private MainWindowModel model;

		public event EventHandler? CanExecuteChanged;

		public FileClickCommand(MainWindowModel m)
		{
			this.model = m;
		}
		public bool CanExecute(object? parameter)
		{
			return true;
		}

		public void Execute(object? parameter)
		{
			// The two subtype checks come first, and any other MenuFile is treated as a path to
			// load.
			var param = (MenuFile)parameter;
			if (param is MenuFileReset)
				model.Data.ResetToDefaults();
			else if (param is MenuFileRegistry)
				model.Data.ResetToRegistry();
			else
			{
				var xml = new ReggaeXml();
				try
				{
					var file = xml.Load(param.FullPath);
					model.Data.ApplyFrom(file);
				}
				catch (Exception ex)
				{
					System.Windows.MessageBox.Show(ex.Message);
				}
			}
		}
	}
}
