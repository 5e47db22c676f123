/*
 * Modal options dialog holding Export and Diagnose flags, with Diagnose true by default; the start
 * handler sets DialogResult true and closes.
 */
using System.Windows;

namespace Autotrack.debugging.Diagnostics
{
	public partial class StartDiagnosticsWindow : Window
	{
        public bool Export { get; set; }
        public bool Diagnose { get; set; } = true;
		public StartDiagnosticsWindow()
		{
			InitializeComponent();

			// Setting the window as its own DataContext lets the XAML bind directly to Export and
			// Diagnose.
			DataContext = this;
		}

		private void export_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void start_Clicked(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}
	}
}
