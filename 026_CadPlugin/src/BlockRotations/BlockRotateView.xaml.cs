/*
 * A modal WPF dialog whose buttons and bindings drive a view model, which forwards each setting
 * change to a BlockRotationManager that recomputes the block's rotation. ShowWindow is the only
 * way to build the view model; it shows the window modally and disposes the manager afterwards,
 * even if showing throws. Alignment picks go through an AlignmentSource that measures from the
 * manager's reference point.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using System.Configuration.Internal;
using System.Windows;
using Window = System.Windows.Window;
using System.Windows.Controls;

namespace CadPlugin.BlockRotations
{
    /// <summary>
    /// Interaction logic for BlockRotateView.xaml
    /// </summary>
    public partial class BlockRotateView : Window
    {
        private BlockRotateViewModel model;

        public BlockRotateView( BlockRotateViewModel model)
        {
            InitializeComponent();

            this.model = model;
            this.DataContext = model;
        }

        private void resetClick(object sender, RoutedEventArgs e)
        {
            model.ResetRotation();
        }

        private void closeClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult before Close marks the modal window as accepted.
            this.DialogResult = true;
            this.Close();
        }

        private void selectEntity_Click(object sender, RoutedEventArgs e)
        {
            model.SelectAlignmentEntity();
        }
    }


    public class BlockRotateViewModel : Notify
    {
        private double _angleDeg;
        private BlockRotationManager mgr;
        private bool _isSymbolRotated;
        private bool _isAttributeRotated;
        private bool _isAlignedTo;

        public double AngleDeg
        {
            get => _angleDeg;
            // Wraps the value into -180..180 before storing it: 190 becomes -170 and -190 becomes
            // 170, while 180 and -180 are kept as they are.
            set
            {
                while (value < -180) value += 360;
                while (180 < value) value -= 360;

                OnPropertyChanged(() => _angleDeg = value, "AngleDeg");
            }
        }

        public bool IsSymbolRotated
        {
            get => _isSymbolRotated;
            set => OnPropertyChanged(() => _isSymbolRotated = value, "IsSymbolRotated");
        }

        public bool IsAttributeRotated
        {
            get => _isAttributeRotated;
            set => OnPropertyChanged(() => _isAttributeRotated = value, "IsAttributeRotated");
        }

        public bool IsAlignedTo
        {
            get => _isAlignedTo;
            set
            {
                OnPropertyChanged(() => _isAlignedTo = value, "IsAlignedTo");
                mgr.UpdateAngle();
            }
        }

        public AlignmentSource AlignmentSource { get; }


        public static void ShowWindow(Document doc, ObjectId bId)
        {
            var viewModel = new BlockRotateViewModel(doc, bId);
            var view = new BlockRotateView(viewModel);
            try
            {
                Bricscad.ApplicationServices.Application.ShowModalWindow(view);
            }
            finally
            {
                // Runs once the modal window has closed, on normal exit or after an exception.
                viewModel.mgr.Dispose();
            }
        }

        private BlockRotateViewModel(Document doc, ObjectId blockId)
        {
            // The manager receives this view model while AlignmentSource is still null, because
            // that property is assigned on the next line.
            mgr = new BlockRotationManager(doc, blockId, this);
            this.AlignmentSource = new AlignmentSource(doc);

            

            // The backing fields are set directly, before the handler is attached, so these
            // defaults cause no UpdateAngle call during construction.
            _isSymbolRotated = true;
            _isAttributeRotated = true;

            // Every PropertyChanged event from this view model, whatever the property, makes the
            // manager recompute the angle.
            this.PropertyChanged += BlockRotateViewModel_PropertyChanged;
        }

        private void BlockRotateViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            mgr.UpdateAngle();
        }

        public void ResetRotation()
        {
            mgr.ResetRotation();
        }

        public void SelectAlignmentEntity()
        {
            // After the pick, the angle is recomputed explicitly, because a new alignment
            // direction changes no bound property here.
            AlignmentSource.SelectObject( mgr.ReferencePoint);
            mgr.UpdateAngle();
        }
    }
}
