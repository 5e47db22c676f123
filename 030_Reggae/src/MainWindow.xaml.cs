/*
 * Code-behind for the main window: it builds the files menu and the settings tree from the model
 * and turns UI events into changes on the model. The model is the DataContext set by the XAML, so
 * it exists only after InitializeComponent; the menu is filled in the constructor and the tree on
 * Loaded. Selecting a tree node or pressing on a property sets the model's selection, and a change
 * of CurrentHelpFilePath makes the browser navigate. Refresh and exit ask for confirmation when
 * there are unsaved changes, and refresh starts a new process after closing.
 */
using Reggae.Models;
using Reggae.Models.ImportExports;
using Reggae.Views;
using Reggae.Views.Commands;
using Reggae.Views.ColorPaletteModels;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Clipboard=System.Windows.Clipboard;
using MessageBox=System.Windows.MessageBox;

namespace Reggae
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow:Window
	{
		private MainWindowModel model;
		public MainWindow()
		{
			InitializeComponent();
			// The cast depends on the XAML DataContext being a MainWindowModel; any other type
			// throws InvalidCastException here.
			model= (MainWindowModel)DataContext;
			Loaded+= MainWindow_Loaded;
			model.PropertyChanged+= Model_PropertyChanged;

			initializeFiles();
		}
		private void initializeFiles()
		{
			menu_Files.BeginInit();
			foreach(var file in model.AllFiles)
			{
				Control control;
				// A null entry in AllFiles stands for a separator, as the model's menu list
				// inserts one between default and document files.
				if(file is null)
				{
					control= new Separator();
				}
				else
				{
					var menu = new MenuItem { Header=file.Name, DataContext=file };
					menu.Click+=menuFile_Click;

					// Reset and registry entries are built with an empty path, so their Name is
					// empty; fixed headers and tooltips replace it here.
					if(file is MenuFileReset)
					{
						menu.Header="[Reset Defaults]";
						menu.ToolTip="Reset all values to Default";
					}
					else if(file is MenuFileRegistry)
					{
						menu.Header="[Reset Registry]";
						menu.ToolTip="Reset all values to Registry";
					}
					control= menu;
					control.CommandBindings.Add(new CommandBinding(model.FileClickCommand));
				}
				menu_Files.Items.Add(control);
			}
			menu_Files.EndInit();
		}
		private void Model_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName== "CurrentHelpFilePath")
			{
				var filePath = model.CurrentHelpFilePath;
				if(String.IsNullOrEmpty(filePath))
				{
					return;
				}
				// The joined path must form an absolute URI, otherwise the Uri constructor throws.
				browser.Source=new Uri(filePath);
			}

		}
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			tree.Items.Clear();

			foreach(var d in model.Data.Data)
			{
				var t = generateTree(d);
				if(t!=null)
				{
					tree.Items.Add(t);
				}
			}
		}
		private TreeViewItem? generateTree(Data d)
		{
			if(d is null)
				return null;
			// Leaves without any visible property are dropped, but a node with children is kept
			// even when every child is dropped, so it can show as an empty branch.
			if(d.Children.Count()==0)
			{
				//is there a visible property?
				var properties = d.Properties.Where(x => x.Visible);
				if(!properties.Any())
				{
					return null;
				}
			}
			var treeItem = new TreeViewItem { Header=d.Header };
			treeItem.HeaderTemplate=(DataTemplate)this.Resources["treeItemTemplate"];
			treeItem.DataContext=d;


			foreach(var child in d.Children)
			{
				var treeChild = generateTree(child);
				if(treeChild!=null)
				{
					treeItem.Items.Add(treeChild);
				}
			}
			return treeItem;
		}
		private void about_Click(object sender, RoutedEventArgs e)
		{
			var about = new About();
			about.ShowDialog();
		}
		private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Clearing the selection, or selecting something other than a TreeViewItem, sets
			// SelectedData to null, and the model then clears its path and property list.
			model.SelectedData=(e.NewValue as TreeViewItem)?.DataContext as Data;
		}
		private void property_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			model.SelectedProperty=((Control)sender).DataContext as SingleProperty;
		}
		private async void htmlPath_MouseUp(object sender, MouseButtonEventArgs e)
		{
			TextBlock textBlock = (TextBlock)sender;
			// Copies the help directory joined to the relative file name that the text block
			// shows.
			Clipboard.SetText(IOSettings.HtmlPagesDirectory+textBlock.Text);

			Popup popup = new Popup();
			popup.Child=new Label { Content="Path copied to Clipboard!", Background=Brushes.AliceBlue, BorderThickness=new Thickness(1), BorderBrush=Brushes.Gray };
			popup.PlacementTarget=textBlock;
			popup.IsOpen=true;
			// The popup closes itself after 1.5 seconds without blocking the UI thread.
			await Task.Delay(1500);
			popup.IsOpen=false;
		}

		private void htmlPath_ToolTip(object sender, System.Windows.Controls.ToolTipEventArgs e)
		{
			var toolTip = "Full path "+IOSettings.HtmlPagesDirectory+model.SelectedData?.HelpFile+" \nClick to copy";
			((FrameworkElement)sender).ToolTip=toolTip;
		}
		private void menuFile_Click(object sender, RoutedEventArgs e)
		{
			var control = (Control)sender;
			var file = control.DataContext;
			model.FileClickCommand.Execute(file);
		}

		private void reset_Click(object sender, RoutedEventArgs e)
		{
			// Relies on a property having been picked through property_PreviewMouseDown; with no
			// selection the null-forgiving access throws.
			model.SelectedProperty!.Value=model.SelectedProperty!.DefaultValue;
		}
		private void registry_Click(object sender, RoutedEventArgs e)
		{
			model.SelectedProperty!.Value=model.SelectedProperty!.RegistryValue;
		}
		private void refresh_Click(object sender, RoutedEventArgs e)
		{
			if(model.Data.HasChanges)
			{
				var message = "There are unsaved changes. Proceed (and lose them)?";
				message="Geänderte Parameter sind nicht gespeichert!";

				var current = System.Threading.Thread.CurrentThread.CurrentCulture;
				try
				{
					// The culture is switched to German only while the dialog is open and is
					// restored in finally, also on the early return.
					System.Threading.Thread.CurrentThread.CurrentCulture=new CultureInfo("de-DE");
					if(MessageBox.Show(message, "Bitte beachten!", MessageBoxButton.YesNo, MessageBoxImage.Warning)!=MessageBoxResult.Yes)
					{
						return;
					}
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture=current;
				}
			}
			Close();
			// Closes first, then starts the same executable again, using the main module path and
			// falling back to the assembly location when there is none.
			Process.Start(Process.GetCurrentProcess().MainModule?.FileName ?? Assembly.GetExecutingAssembly().Location);
		}
		private void openDocuments_Click(object sender, RoutedEventArgs e)
		{
			string folder = IOSettings.DocumentsDirectory;
			Process.Start("explorer.exe", folder);
		}
		private void exit_Click(object sender, RoutedEventArgs e)
		{
			if(model.Data.HasChanges)
			{
				var message = "Geänderte Parameter sind nicht gespeichert!";
				// Asks the same question as refresh, but without switching the culture.
				if(MessageBox.Show(message, "Bitte beachten!", MessageBoxButton.YesNo, MessageBoxImage.Warning)!=MessageBoxResult.Yes)
				{
					return;
				}
			}
			Close();
		}
	}
}
