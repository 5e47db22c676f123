/*
 * A progress dialog whose bar runs from zero to totalSteps. AddStep can be called from worker
 * threads because it posts the increment to the UI dispatcher, and Stop raises StopExecution for
 * the owner to act on.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views
{
    public partial class ProgressWindow : Window
    {
        public event Action StopExecution;
        public ProgressWindow(int totalSteps)
        {
            InitializeComponent();

            progress.Maximum = totalSteps;
        }

        public void AddStep(int count = 1)
        {
            Dispatcher.BeginInvoke(() =>
            {
                progress.Value += count;
            });
        }

        private void stop_Click(object sender, RoutedEventArgs e)
        {
            StopExecution?.Invoke();
        }
    }
}
