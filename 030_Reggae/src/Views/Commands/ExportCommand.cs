/*
 * Saves the whole property set to an XML file chosen in a save dialog, using ReggaeXml, and shows
 * failures in a warning box; the command is always enabled.
 */
using Microsoft.Win32;
using Reggae.Models;
using Reggae.Models.ImportExports;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Reggae.Views.Commands
{
	public class ExportCommand : ICommand
	{
		public event EventHandler? CanExecuteChanged;

		private MainWindowModel model;
		public ExportCommand(MainWindowModel m)
		{
			// ToList takes a snapshot, so only the items present at construction are watched.
			m.Data.Data.ToList().ForEach(x => x.PropertyChanged += D_PropertyChanged);
			this.model = m;
		}

		private void D_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// Raising CanExecuteChanged makes bound controls query CanExecute again.
			if (e.PropertyName == nameof(Data.HasChangedProperties))
				CanExecuteChanged?.Invoke(this, new EventArgs());
		}

		public bool CanExecute(object? parameter) => true;

		public void Execute(object? parameter)
		{
			var saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
			// ShowDialog returns null or false on cancel, so a file is written only after an
			// explicit OK.
			if (saveFileDialog.ShowDialog() == true)
			{
				try
				{
					var importExport = new ReggaeXml();
					importExport.Save(model.Data, saveFileDialog.FileName);
				}
				catch (Exception e)
				{
					MessageBox.Show("Unable to export reggae file!\n" + e.Message, "Saving failed", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}
	}
}
