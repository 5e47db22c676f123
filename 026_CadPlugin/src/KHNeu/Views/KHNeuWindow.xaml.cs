/*
 * Binds the window to a KHNeuModel and routes its buttons to the model's steps. Steps that pick in
 * the drawing hide the window first and show it again as a dialog afterwards. Finish closes it
 * only when the model finishes. Cancel erases what the planning drew, then closes.
 */
using System;
using System.Windows;
using CadPlugin.KHNeu.Views.KHNeuModels;

namespace CadPlugin.KHNeu.Views
{
    /// <summary>
    /// The main window of the house connection planning; picking in the drawing hides it.
    /// </summary>
    public partial class KHNeuWindow : Window
    {
        readonly KHNeuModel model;

        public KHNeuWindow(KHNeuModel model)
        {
            InitializeComponent();
            this.model = model;
            DataContext = model;
        }

        /// <summary>
        /// The finally reopens the window even when the step throws or the pick is cancelled; the
        /// step's bool result is ignored.
        /// </summary>
        void InDrawing(Action a)
        {
            Hide();
            try { a(); }
            finally { ShowDialog(); }
        }

        private void buttonStart_Click(object sender, RoutedEventArgs e) => InDrawing(() => model.SelectStartShaft());
        private void buttonNext_Click(object sender, RoutedEventArgs e) => InDrawing(() => model.SelectNextPoint());
        private void buttonCreate_Click(object sender, RoutedEventArgs e) => model.Create();

        private void buttonFinish_Click(object sender, RoutedEventArgs e)
        {
            if (model.Finish()) Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            model.Cancel();
            Close();
        }
    }
}
