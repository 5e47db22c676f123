using System.Collections.Generic;

namespace Autotrack.Views.ExportModels
{
	/// <summary>
	/// View model for the one window that serves both import and export. MyType records which
	/// direction it was opened for.
	/// </summary>
	public class ExportModel : Notify
    {
        private IOType type;

        /// <summary>
		/// Indicates whether the window opened for Import or for Export
		/// </summary>
		public IOType MyType
        {
            get { return type; }
            set { type = value; OnPropertyChanged(nameof(MyType)); }
        }

        /// <summary>
        /// IEnumerable of <see cref="BuilderWrapper"/> for the ComboBox,
        /// contains all Complex Vehicles
        /// </summary>
        public IEnumerable<object> Builders
        { 
            get;
            set;
        }
        /// <summary>
        /// Builders always starts with a single placeholder wrapper, so the ComboBox is never
        /// empty.
        /// </summary>
        public ExportModel()
        {
            Builders =  new List<BuilderWrapper> 
            { new BuilderWrapper() { Name = "Car", Description = "descr", BuilderTypeName = "Template" }, };
        }

        /// <summary>
        /// Call this before showing the window so bindings on MyType see the right direction.
        /// </summary>
        public void InitializeExport() 
        { 
            MyType = IOType.Export;
        }
        public void InitializeImport()
        {
            MyType = IOType.Import;
        }
    }
}
