/*
 * Dialog in which the user picks the angle at which a connection pipe joins a main pipe or shaft.
 * A CanvasDrawManager draws on Canvas1 and reports angle changes, which are copied into the text
 * box, AngleDeg and the view model. Angles typed into the text box or set through the view model's
 * slider angle go back to the manager through SetAngle. OK and Cancel set DialogResult, so a
 * caller using ShowDialog knows whether to read AngleDeg.
 */
using BrameFen.Views.ConnectionPositionsViews;
using BrameFen.Views.ConnectionPositionsViews.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrameFen.Views
{
    public partial class ConnectionPositionView : Window
    {
        public enum ElementType
        {
            Pipe,
            Shaft
        }
        private ConnectionPositionViewModel model;
        /// <summary>
        /// The manager has to exist before the final Mgr_AngleChanged call, which copies the
        /// manager's starting angle, built from data.InitialAngleDeg, into the text box, AngleDeg
        /// and the model.
        /// </summary>
        public ConnectionPositionView(CirclePositionCalculator calc, InputData data, ElementType mainElementType)
        {
            InitializeComponent();
            model = new ConnectionPositionViewModel();
            model.PropertyChanged += Model_PropertyChanged;
            this.DataContext = model;
            this.textAngle.Text = "0";
            this.SetGerman(mainElementType);
            mainName.Content = data.MainElementName;
            connectionPipeName.Content = data.ConnectionPipeName;
            // Diameters are multiplied by 1000 and cast to int, which drops any fraction: 0.6
            // shows as "600 mm", and 0.6005 also shows as "600 mm".
            mainDiameter.Content = ((int)(data.MainDiameter * 1000)).ToString() + " mm";
            connectionDiameter.Content = ((int)(data.ConnectionPipeDiameter * 1000)).ToString() + " mm";

            mgr = new CanvasDrawManager(this.Canvas1, calc, data.InitialAngleDeg);

            mgr.AngleChanged += this.Mgr_AngleChanged;
            Canvas1.MouseMove += (a, e) =>
            {
                var point = e.GetPosition((IInputElement)a);
            };


            mgr.StartedDragging += this.PointCursor;
            mgr.StoppedDragging += this.NormalCursor;
            // Hovering over the angle line shows the same hand cursor used while dragging; leaving
            // the line restores the arrow.
            mgr.AngleLineHoverChanged += (bool b) =>
            {
                if (b) PointCursor();
                else NormalCursor();
            };

            Mgr_AngleChanged();
        }

        /// <summary>
        /// Only the SliderAngleDeg notification moves the drawing; other property names, such as
        /// AngleDeg set in Mgr_AngleChanged, are ignored here.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ConnectionPositionViewModel.SliderAngleDeg))
            {
                SetAngle(model.SliderAngleDeg);
            }
        }

        /// <summary>
        /// Sets the German captions; only the main element word depends on the type, with Haltung
        /// for a pipe and Schacht for a shaft.
        /// </summary>
        private void SetGerman(ElementType mainElementType)
        {
            this.Title = "Position Anschlusspunkt";
            var str = mainElementType == ElementType.Pipe ? "Haltung" : "Schacht";
            labelMainDescription.Content = "Name " + str + ":";
            labelConnectionDescription.Content = "Name Leitung:";

            labelMainDiameter.Content = "Durchmesser " + str + ":";
            labelConnectionDiameter.Content = "Durchmesser Leitung:";
            labelAngle.Content = "Winkel";
            buttonCancel.Content = "Abbruch";
        }

        public double AngleDeg { get; set; }

        CanvasDrawManager mgr { get; set; }
        /// <summary>
        /// Set while a typed angle is being applied, so that text_KeyDown ignores keys that arrive
        /// in the meantime.
        /// </summary>
        bool updatingAngle = false;

        private void NormalCursor()
        {
            Cursor = Cursors.Arrow;
        }

        private void PointCursor()
        {
            Cursor = Cursors.Hand;

        }

        private void Mgr_AngleChanged()
        {
            // The custom format gives one decimal followed by a space and the degree sign, so
            // 12.34 is shown as "12.3 °"; the decimal separator follows the current culture.
            textAngle.Text = mgr.CurrentAngle.ToString("0.0 °");
            this.AngleDeg = mgr.CurrentAngle;
            model.AngleDeg = AngleDeg;
        }

        /// <summary>
        /// Shared by typed input and the slider: writes the formatted angle to the text box, then
        /// passes it to the manager.
        /// </summary>
        private void SetAngle(double angle)
        {
            textAngle.Text = angle.ToString("0.0 °");
            mgr.SetNewAngle(angle);
        }

        /// <summary>
        /// Only Enter commits. An empty box counts as 0, and the degree sign is replaced by a space
        /// before parsing so the displayed form can be entered again. Text that does not parse
        /// restores the manager's current angle.
        /// </summary>
        private void text_KeyDown(object sender, KeyEventArgs e)
        {

            if (updatingAngle) return;

            var text = textAngle.Text;

            if (e.Key == Key.Enter)
            {
                if (string.IsNullOrEmpty(text)) text = "0";

                text = text.Replace('°', ' ');

                if (!DoubleHelper.TryParseDoubleInvariant(text, out double angle))
                {
                    Mgr_AngleChanged(); //revert back
                    return;
                }

                updatingAngle = true;
                SetAngle(angle);
                updatingAngle = false;
            }
        }

        /// <summary>
        /// Key filter: digits, minus, period, Enter, Backspace, Delete and the left and right
        /// arrows pass through. Every other key is marked handled and does not reach the box, so
        /// letters or a comma cannot be typed.
        /// </summary>
        private void text_AngleChangePreview(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Back:
                case Key.Enter:
                case Key.Left:
                case Key.Right:
                case Key.Delete:

                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:

                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:

                case Key.Subtract:
                case Key.OemMinus:
                case Key.OemPeriod:
                    break;

                default:
                    e.Handled = true;
                    break;
            }
        }


        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult tells the ShowDialog caller to read AngleDeg; Cancel sets false
            // instead.
            this.DialogResult = true;
            this.Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void connectToCenter_Click(object sender, RoutedEventArgs e)
        {
            mgr.SetAngleCenter();
        }
    }
}
