/*
 * Lets the user pick an existing XML file, loads it through ReggaeXml and applies it to the
 * model's data, and shows a warning instead if loading or applying throws.
 */
using Microsoft.Win32;
using Reggae.Models.ImportExports;
using System;
using System.Windows;
using System.Windows.Input;

namespace Reggae.Views.Commands
{
	public class SelectFileClickCommand : ICommand
	{
		private MainWindowModel model;

		public event EventHandler? CanExecuteChanged;

		public SelectFileClickCommand(MainWindowModel m)
		{
			this.model = m;
		}
		public bool CanExecute(object? parameter)
		{
			return true;
		}

		public void Execute(object? parameter)
		{
			var saveFileDialog = new OpenFileDialog();
			saveFileDialog.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
			// CheckFileExists makes the dialog reject the names of missing files before it
			// returns.
			saveFileDialog.CheckFileExists = true;

			if (saveFileDialog.ShowDialog() == true)
			{
				try
				{
					var xml = new ReggaeXml();
					// Load and ApplyFrom share one try block, so a failure in either one reaches
					// the same warning.
					var file = xml.Load(saveFileDialog.FileName);
					model.Data.ApplyFrom(file);
				}
				catch (Exception e)
				{
					MessageBox.Show("Select file is not Reggae file!\n" + e.Message, "Loading failed", MessageBoxButton.OK, MessageBoxImage.Warning);
				}

			}
		}
	}
}
