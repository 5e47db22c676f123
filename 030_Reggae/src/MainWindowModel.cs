/*
 * View model for the main window: it loads the settings data, overlays the stored registry values,
 * assembles the file menu list and creates the commands. Setting SelectedData recomputes the
 * breadcrumb path, the help file path and the visible property list, and raises a change for each
 * so the window can react. If loading registry values fails, a message is shown and the exception
 * is rethrown, so construction fails.
 */
using Reggae.Models.ImportExports;
using Reggae.Views.Commands;
using Reggae.Views.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Reggae {
	public class MainWindowModel:Notify
	{
		public ICommand SaveCommand { get; }
		public ICommand ExportCommand { get; }
		public ICommand FileClickCommand { get; }
		public ICommand LoadFileClickCommand { get; }
		public Models.FileData Data { get; set; }
		private Models.Data? _selectedData = null;
		public Models.Data? SelectedData {
			get => _selectedData;
			set {
				// Stores the value and raises the change for SelectedData itself before the
				// derived properties are updated.
				OnPropertyChanged(() => _selectedData = value);
				CurrentPath=value?.GetNamePath(" \\ ");
				OnPropertyChanged(nameof(CurrentPath));
				// Empty when nothing is selected; the window ignores an empty path and leaves the
				// browser on its current page.
				CurrentHelpFilePath=_selectedData is null ? "" : IOSettings.HtmlPagesDirectory+_selectedData.HelpFile;
				OnPropertyChanged(nameof(CurrentHelpFilePath));
				if(_selectedData is not null)
				{
					SelectedProperties=_selectedData.Properties.Where(x => x.Visible).ToList();
				}
				else
				{
					SelectedProperties=null;
				}
				OnPropertyChanged(nameof(SelectedProperties));
			}
		}
		public IEnumerable<Models.SingleProperty>? SelectedProperties { get; private set; }

		private Models.SingleProperty? _selectedProperty = null;
		public Models.SingleProperty? SelectedProperty {
			get => _selectedProperty;
			set => OnPropertyChanged(() => _selectedProperty = value);
		}
		public string? CurrentPath { get; private set; }
		public string? CurrentHelpFilePath { get; private set; }
		public IEnumerable<MenuFile?> AllFiles { get; private set; }

		public MainWindowModel()
		{
			Data=new ReggaeXml().Load(null);
			try
			{
				App.RegistryManager.LoadValuesFromRegistry(Data);
			}
			catch(Exception)
			{
				MessageBox.Show("Registry error. Please run C123Defs.exe\n\n", "Reggae error", MessageBoxButton.OK, MessageBoxImage.Error);
				throw;
			}
			initializeFiles();
			// Publishes the loaded line types through a shared static collection, so it has to run
			// after Data is loaded.
			SharedCollections.Linetypes=Data.Linetypes;
			SaveCommand=new SaveCommand(this);
			ExportCommand=new ExportCommand(this);
			FileClickCommand = new FileClickCommand(this);
			LoadFileClickCommand=new SelectFileClickCommand(this);
		}
		private void initializeFiles()
		{
			// Default files come first, then a null separator, then document files; the separator
			// is added even when either list is empty.
			List<MenuFile?> all = new		();
			all.AddRange(FileManager.LoadDefaultFiles().Select(x => new MenuFile(x)));
			all.Add(null); //null means separator
			all.AddRange(FileManager.LoadDocumentFiles().Select(x => new MenuFile(x)));
			AllFiles=all;
		}
	}
    public class MenuFile {
		public string Name { get; }
		public string FullPath { get; }
		public MenuFile(string filePath) {
			Name=System.IO.Path.GetFileName(filePath);
			FullPath=filePath;
		}
    }
	/// <summary>
	/// Both special entries pass an empty path, so Name and FullPath are empty strings and the
	/// window tells them apart by type.
	/// </summary>
	public class MenuFileReset :MenuFile {
		public static MenuFile CreateInstance { get => new MenuFileReset(); }
		public MenuFileReset() : base("") {}
	}
	public class MenuFileRegistry :MenuFile {
		public MenuFileRegistry() : base("") {}
	}
}
