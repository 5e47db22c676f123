/*
 * Keeps the ordered main-path wrappers, the wrapper the user selected, and the pipe lengths
 * derived from neighbouring shafts. SetMainElements replaces the list and subscribes to each new
 * wrapper. Any wrapper's PropertyChanged is forwarded as SelectedElementPropertyChanged, except
 * while RefreshData is running.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.SewageElements;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
	public class ModelElements: INotifyPropertyChanged
	{
		public ICollection<SewageElementWrapper> Elements => elements;

		private ObservableCollection<SewageElementWrapper> elements { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;
		public event Action<SewageElementWrapper, String> SelectedElementPropertyChanged;
		public event Action<SewageElement> SelectedMainChanged;

		private SewageElementWrapper _SelectedMainElement = null;

		public SewageElementWrapper SelectedElement
		{
			get => _SelectedMainElement;
			set { _SelectedMainElement = value;OnPropertyChanged();SelectedMainChanged?.Invoke(value?.Element);}
		}

		private bool refreshRunning = false;
		/// <summary>
		/// Old wrappers are unsubscribed first so that discarded wrappers no longer forward events.
		/// Pipes become PipeWrapper, shafts become ShaftWrapper, and any other element becomes a
		/// null entry.
		/// </summary>
		public void SetMainElements(IEnumerable<SewageElement> elems)
		{
			IEnumerable<SewageElementWrapper> wrappers;
			
			if (elements != null)
			{
				foreach (SewageElementWrapper elem in elements)
					elem.PropertyChanged -= OnSelectedElementPropertyChanged;
			}

			wrappers = elems.Select(x =>
			{
				SewageElementWrapper res = null;

				if (x is Pipe p)
					res = new PipeWrapper(p);
				else if (x is Shaft s)
					res = new ShaftWrapper(s);

				return res;
			});

			elements = new ObservableCollection<SewageElementWrapper>(wrappers);
			
			foreach (SewageElementWrapper elem in elements)
				elem.PropertyChanged += OnSelectedElementPropertyChanged;

			refreshValues();
			OnPropertyChanged("Elements");
		}

		private void refreshValues()
		{
			// Requires every pipe to have a shaft directly before and after it in the list; a pipe
			// at either end would index outside the list.
			for (Int32 i = 0; i < elements.Count; i++)
			{
				SewageElementWrapper wr = elements[i];
				if (wr is PipeWrapper pW)
				{
					Pipe p                                          = (Pipe)pW.Element;
					Shaft start                                     = (Shaft)elements[i - 1].Element;
					Shaft end                                       = (Shaft)elements[i + 1].Element;
					// Adds half of each neighbouring shaft's diameter to the pipe length. Example:
					// diameters 1.0 and 0.8 with Length2d 10 give 0.5 + 0.4 + 10 = 10.9. The third
					// value is Length3d alone.
					double length                                   = start.Diameter / 2 + end.Diameter / 2;
					double length3d                                 = length;
					length                                          += p.Length2d;
					length3d                                        += p.Length3d;
					double sohlength                                = p.Length3d;
					pW.SetLengths(length, length3d, sohlength);
				}
				if (wr is ShaftWrapper sW)
				{
				}
			}
		}

		public void RefreshData()
		{
			// While the flag is set, wrapper property changes are not forwarded, so refreshing
			// properties cannot start another recalculation through KSoptModel. Any exception is
			// swallowed and the flag is cleared afterwards.
			refreshRunning = true;
			try
			{
				refreshValues();
				foreach (SewageElementWrapper elemWr in elements)
					elemWr.RefreshProperties();
			}
			catch (Exception)
			{
			}
			refreshRunning = false;
		}

		private void OnSelectedElementPropertyChanged(Object o, PropertyChangedEventArgs a)
		{
			if (refreshRunning)
				return;
			SelectedElementPropertyChanged?.Invoke((SewageElementWrapper) o, a.PropertyName);
		}

		private void OnPropertyChanged([CallerMemberName] String name = null)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
