/*
 * Holds element counts and the total 2D length of a sewage network for display. Refresh recomputes
 * everything from SewageNetwork queries and then raises PropertyChanged for each value, because
 * the private setters raise nothing.
 */
using BrameFen.SewageElements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BrameFen.Networks;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public class NetworkStatistics : INotifyPropertyChanged
    {
        public int TotalElements { get;private set; }
        public int TotalPipes { get; private set; }
        public int TotalShafts { get; private set; }
        public double TotalLength2d { get; private set; }
        public int TotalConnections { get; private set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// net must be non-null. Values stay stale until this is called again.
        /// </summary>
        public void Refresh(SewageNetwork net)
        {
            TotalElements = net.GetMainPathElements().Count();
            // Connection pipes and input pipes are added together, so 3 and 2 give 5.
            TotalConnections = net.GetAllConnectionPipes().Count() + net.GetAllInputPipes().Count();
            TotalPipes = net.GetMainPathPipes().Count();
            TotalShafts = net.GetMainPathShafts().Count();
            // This is the sum of the 2D lengths of main-path pipes; a path with no pipes gives 0.
            TotalLength2d = net.GetMainPathPipes().Sum(x => x.Length2d);

            OnPropertyChanged(nameof(TotalElements));
            OnPropertyChanged(nameof(TotalPipes));
            OnPropertyChanged(nameof(TotalShafts));
            OnPropertyChanged(nameof(TotalLength2d));
            OnPropertyChanged(nameof(TotalConnections));

        }

        private void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
