/*
 * Writes changed values to the registry and is enabled only while at least one item reports
 * changed properties; each item's HasChangedProperties notification makes bound controls query
 * CanExecute again.
 */
using Reggae.Models;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Reggae.Views.Commands
{
	public class SaveCommand : ICommand
	{
		public event EventHandler? CanExecuteChanged;

		private MainWindowModel model;
		public SaveCommand(MainWindowModel m)
		{
			// ToList takes a snapshot, so only the items present now enable or disable the
			// command.
			m.Data.Data.ToList().ForEach(x => x.PropertyChanged += D_PropertyChanged);
			this.model = m;
		}

		private void D_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Data.HasChangedProperties))
				CanExecuteChanged?.Invoke(this, new EventArgs());
		}

		public bool CanExecute(object? parameter)
		{ 
			return model.Data.Data.Any(x => x.HasChangedProperties);
		}

		public void Execute(object? parameter)
		{
			App.RegistryManager.SaveChangedValuesToRegistry(this.model.Data);
		}
	}
}
