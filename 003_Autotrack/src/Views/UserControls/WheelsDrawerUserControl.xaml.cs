/*
 * Draws a top-down sketch of the wheels of whatever builder is bound to VBuilder and hosts a
 * WheelsDrawerModel as DataContext for the editing fields. A new VBuilder is handed to the model,
 * and the model's WheelsChanged and RedrawRequest events both lead to Model_WheelsChanged. That
 * method turns the model's rear rows into RearWheelType values and calls DrawWheels. DrawWheels
 * clears the canvas, asks WheelsCalculator for wheel positions and rotations, and maps them to
 * pixels through a VehicleCoordinateConverter before adding the outline, tires, steer line and
 * wheelbase marker.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MyUtilities.Geometry;
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.Views.UserControls.WheelDrawerModels;
using Autotrack.WheelCalculations;
using Line = System.Windows.Shapes.Line;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Autotrack.Views.UserControls;

public partial class WheelsDrawerUserControl : UserControl
{
    public static readonly DependencyProperty VBuilderProperty;

    public IVehicleBuilder VBuilder
    {
        get { return (IVehicleBuilder)GetValue(VBuilderProperty); }
        set { SetValue(VBuilderProperty, value); }
    }
    static WheelsDrawerUserControl()
    {
        // Registered with builderChanged as the change callback, so every new VBuilder value
        // reaches the model.
        VBuilderProperty = DependencyProperty.Register("VBuilder", typeof(IVehicleBuilder), typeof(WheelsDrawerUserControl), new PropertyMetadata(builderChanged));
    }
    private static void builderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        WheelsDrawerUserControl w = (WheelsDrawerUserControl)d;
        // The cast requires any bound IVehicleBuilder to derive from BuilderBase; a null value
        // passes through to the model.
        BuilderBase newBuilder = (BuilderBase?)e.NewValue;
        w.model.UpdateBuilder(newBuilder);
        // The max-steer label shows only for trucks, matching the model's SteerEnabled.
        w.labelMaxSteer.Visibility = (newBuilder is TruckBuilderBase) ? Visibility.Visible : Visibility.Hidden;
    }
    WheelsDrawerModel model { get; }
    public WheelsDrawerUserControl()
    {
        InitializeComponent();
        Loaded += WheelsDrawerUserControl_Loaded;
        model = new WheelsDrawerModel();
        DataContext = model;
        // Subscribed after the model's constructor has added its own WheelsChanged handler, so
        // this redraw runs after AxlesData has been refreshed.
        model.WheelsChanged += Model_WheelsChanged;
        model.RedrawRequest+= Model_Redraw;
    }

    private void Model_Redraw()
    {
        Model_WheelsChanged();
    }

    /// <summary>
    /// For callers that changed the builder's dimensions outside this control: re-reads them into
    /// the model, then redraws.
    /// </summary>
    public void Refresh()
    {
        model.RefreshDimensionsFromBuilder();
        Model_WheelsChanged();
    }
    private void Model_WheelsChanged()
    {
        // FrontAxleCount is the count minus one, so 1 is added back; with no builder this yields
        // 0.
        var frontAxles = model.FrontAxleCount + 1;
        List<Autotrack.WheelCalculations.RearWheelType> rearAxles=new List<Autotrack.WheelCalculations.RearWheelType>();
        foreach (var axle in model.RearAxles)
        {
            // Steerable takes precedence over Double, the same precedence the model uses when
            // writing the builder's rear axles.
            var ra = WheelCalculations.RearWheelType.Fixed;
            if (axle.Steerable)
                ra = WheelCalculations.RearWheelType.Steerable;
            else if (axle.Double)
                ra = WheelCalculations.RearWheelType.Double;
            rearAxles.Add(ra);
        }
        DrawWheels(frontAxles, rearAxles.ToArray());
    }

    private void WheelsDrawerUserControl_Loaded(object sender, RoutedEventArgs e)
    {
        draw();
    }


    private void draw()
    {
        canvas.Children.Clear();
        double angularLength = 50;
        Line line = new Line()
        {
            X1 = canvas.ActualWidth / 2,
            X2 = canvas.ActualWidth / 2,
            Y1 = 2,
            Y2 = 2 + angularLength
        };
        line.Stroke = Brushes.Black;
        line.StrokeThickness = 1;
        canvas.Children.Add(line);

        var frontAxles = 1;
        // Draws the axles configured in the model; nothing is drawn
        // while VBuilder is null.
        Model_WheelsChanged();
        canvas.UpdateLayout();
    }

    private void DrawWheels(int frontAxles, params WheelCalculations.RearWheelType[] rearAxles)
    {
        canvas.Children.Clear();
        // Without a builder the canvas is left empty.
        if (VBuilder == null)
            return;

        // Builders that are not trailers are treated as front-drawn.
        var isFrontDrawn = (VBuilder as TrailerBuilderBase)?.IsFrontDrawn ?? true;

        Dimensions d = ((BuilderBase)VBuilder).Dimensions;
        double width = d.MaxWidth;
        double totalLen = d.GetLength(false, false);

        // Canvas width follows the vehicle's aspect ratio plus a 20 px margin: a 10 long, 2.5 wide
        // vehicle gives ratio 4, so a 400 px tall canvas becomes 120 px wide.
        double ratio = totalLen / width;
        canvas.Width = canvas.Height / ratio + 20;

        double wheelLength = d.FrontTireLength;
        double wheelWidth = d.FrontTireWidth;

        // A negative FrontLength is treated as 0 for the origin offset.
        double frontOffset = d.FrontLength > 0 ? d.FrontLength : 0;
        var wheels = new Autotrack.WheelCalculations.WheelsCalculator()
                .GetWheels(model.MaxSteerDeg, d.FrontAxleWidth, d.RearAxleWidth, width, d.WheelBase, d.AckermannWheelbase, wheelLength, wheelWidth, frontAxles, isFrontDrawn, rearAxles);

        VehicleCoordinateConverter converter
            = new VehicleCoordinateConverter(canvas.Width, canvas.Height, d.MaxWidth, totalLen, new Point2d(0, frontOffset));
        // Pixels per vehicle unit; every shape size below is multiplied by it.
        var scale = converter.Scale;

        Rectangle rect = new Rectangle();
        rect.Stroke=Brushes.LightGray;
        rect.StrokeThickness = 1;
        // Dash lengths are multiples of the stroke thickness, which is 1 here, so each dash and
        // each gap spans 0.1 vehicle units.
        rect.StrokeDashArray = new DoubleCollection(new[] {.1 * scale, .1 * scale });
        rect.Width = d.MaxWidth * scale;
        rect.Height = d.GetTotalLength(false) * scale;

        // Top-left corner of the outline: the vehicle is centred on x = 0, so its left edge lies
        // at minus half the width.
        var point = new Point2d(-d.MaxWidth / 2, frontOffset);
        
        point = converter.ConvertToDisplay(point);

        Canvas.SetLeft(rect, point.X);
        Canvas.SetTop(rect,point.Y);

        canvas.Children.Add(rect);
        foreach (var wheel in wheels.LeftWheels)
        {
            Rectangle newWheel = new Rectangle();

            newWheel.Fill = Brushes.Red;
            newWheel.Width = scale * wheel.Width;
            newWheel.Height = scale * wheel.Length;

            // Rotation is about the rectangle's centre, and the placement below subtracts half the
            // size so that wheel.Position becomes that centre.
            newWheel.RenderTransform = new RotateTransform(wheel.RotationDeg, newWheel.Width / 2, newWheel.Height / 2);


            var position = wheel.Position;
            position=converter.ConvertToDisplay(position);

            Canvas.SetLeft(newWheel, position.X - newWheel.Width / 2);
            Canvas.SetTop(newWheel, position.Y - newWheel.Height / 2);

            // A tire image of the same size, rotation and position is added after the rectangle,
            // so it is drawn over it.
            Image i = new Image();
            i.Source=new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Autotrack;component/Images/tire.png"));
            i.Stretch=System.Windows.Media.Stretch.Fill;
            i.Width = newWheel.Width;
            i.Height = newWheel.Height;
            i.RenderTransform = new RotateTransform(wheel.RotationDeg, newWheel.Width / 2, newWheel.Height / 2);
            Canvas.SetLeft(i, Canvas.GetLeft(newWheel));
            Canvas.SetTop(i, Canvas.GetTop(newWheel));

            canvas.Children.Add(i);
        }

        // Same drawing as for the left wheels, applied to the right wheels.
        foreach (var wheel in wheels.RightWheels)
        {
            Rectangle newWheel = new Rectangle();

            newWheel.Fill = Brushes.Red;
            newWheel.Width = scale * wheel.Width;
            newWheel.Height = scale * wheel.Length;

            newWheel.RenderTransform = new RotateTransform(wheel.RotationDeg, newWheel.Width / 2, newWheel.Height / 2);


            var position = wheel.Position;
            position = converter.ConvertToDisplay(position);

            Canvas.SetLeft(newWheel, position.X - newWheel.Width / 2);
            Canvas.SetTop(newWheel, position.Y - newWheel.Height / 2);

            Image i = new Image();
            i.Source=new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Autotrack;component/Images/tire.png"));
            i.Stretch=System.Windows.Media.Stretch.Fill;
            i.Width = newWheel.Width;
            i.Height = newWheel.Height;
            i.RenderTransform = new RotateTransform(wheel.RotationDeg, newWheel.Width / 2, newWheel.Height / 2);
            Canvas.SetLeft(i, Canvas.GetLeft(newWheel));
            Canvas.SetTop(i, Canvas.GetTop(newWheel));

            canvas.Children.Add(i);
        }
        // Drawn only when some rear axle is steerable: a line from the origin to minus
        // AckermannWheelbase on the vehicle's y axis, shifted 5 px right.
        if (rearAxles.Where(x => x == WheelCalculations.RearWheelType.Steerable).Any())
        {
            Line steerWheel = new Line();
            steerWheel.Stroke = Brushes.Red;
            steerWheel.StrokeThickness = 1;
            Point2d o = converter.ConvertToDisplay(new Point2d(0,0));
            Point2d w=converter.ConvertToDisplay(new Point2d(0,-d.AckermannWheelbase)); 
            steerWheel.X1 = o.X+5;
            steerWheel.Y1 = o.Y;

            steerWheel.X2 = w.X+5;
            steerWheel.Y2 = w.Y;

            canvas.Children.Add(steerWheel);
        }
        Line wheelbase = new Line();
        wheelbase.Stroke = Brushes.Blue;
        wheelbase.StrokeThickness = 1;
        // Only Y2 is set, so the line runs along the canvas y axis for the wheelbase length in
        // pixels, starting where SetLeft and SetTop place it at the converted default point.
        wheelbase.Y2 = d.WheelBase * scale;

        Point2d point1 = new Point2d();
        point1=converter.ConvertToDisplay(point1);

        Canvas.SetLeft(wheelbase, point1.X);
        Canvas.SetTop(wheelbase, point1.Y);

        canvas.Children.Add(wheelbase);

        Label label = new Label();
        label.Content = "WB";
        label.Foreground = wheelbase.Stroke;
        canvas.Children.Add(label);
        Canvas.SetLeft(label, point1.X-25);
        Canvas.SetTop(label, point1.Y+30);
    }

    private void refresh(object sender, RoutedEventArgs e)
    {
        draw();
    }

    private void rearGotFocus(object sender, RoutedEventArgs e)
    {
        // Combo box columns are left alone; other cells enter edit mode as soon as they get focus.
        if (dataGrid.CurrentCell.Column is DataGridComboBoxColumn)
            return;
        dataGrid.BeginEdit();
    }

    private void rearUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
        // Only logs to the console; no model state changes here.
        Console.WriteLine("Updated rear");
    }
}
