/*
 * Holds one named path through a sewage network: the network, the element it ends at, and the
 * wrapped elements along it. Setting Name raises a change notification, so bound views update when
 * RefreshName rewrites it.
 */
using System.Collections.Generic;
using System.Linq;
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.Networks;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public class ConnectionInputPath : Notify
    {
        public SewageNetwork Network { get; }
        public SewageElement EndElement { get; set; }
        string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public IEnumerable<SewageElementWrapper> Elements { get; set; }

        public ConnectionInputPath(SewageNetwork network,
                                   SewageElement end,
                                   string name,
                                   IEnumerable<SewageElementWrapper> elements = null)
        {
            Network = network;
            EndElement = end;
            Name = name;
            Elements = elements;
        }

        public void RefreshName()
        {
            if (Elements == null) return;
            // Only the first PipeConnectionWrapper counts; if there is none, Name becomes null,
            // while a null Elements leaves Name unchanged.
            var start = Elements.FirstOrDefault(x => x is PipeConnectionWrapper);

            Name = start?.Name;
        }
    }
}
