/*
 * Builds fixed sample data that needs no real network: a shaft, a pipe named "Pipe 1" with
 * diameter 1.2, and a second shaft, in that order. The first shaft is selected.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.SewageElements;
using System.Collections.Generic;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public class DesignViewModel
    {
        public DesignElements MainElements { get; }
        public DesignViewModel()
        {
            MainElements = new DesignElements();

            var shaft1 = new Shaft();
            var wrappedShaft1 = new ShaftWrapper(shaft1);

            var pipe = new Pipe("Pipe 1");
            pipe.Diameter = 1.2;
            var wrappedPipe = new PipeWrapper(pipe);

            var shaft2 = new Shaft();
            var wrappedshaft2 = new ShaftWrapper(shaft2);

            MainElements.Elements.Add(wrappedShaft1);
            MainElements.Elements.Add(wrappedPipe);
            MainElements.Elements.Add(wrappedshaft2);

            MainElements.SelectedElement = wrappedShaft1;
        }

        /// <summary>
        /// A plain holder with no change notification, so edits made after construction are not
        /// announced to bindings.
        /// </summary>
        public class DesignElements
        {
            public SewageElementWrapper SelectedElement { get; set; }
            public List<SewageElementWrapper> Elements { get; set; } = new List<SewageElementWrapper>();
        }
    }
}
