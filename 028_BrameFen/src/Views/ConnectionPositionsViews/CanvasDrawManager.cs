/*
 * Draws a view of a connection to a main circular pipe on a WPF canvas and lets the user drag the
 * connection angle around the circle. Draw builds a fresh set of shapes from
 * CirclePositionCalculator for CurrentAngle, snaps the angle to the closest connection point and
 * raises AngleChanged. Redraw first removes the previous set kept in tempElements, then calls
 * Draw. A drag starts with a mouse down on the angle line. While it lasts, mouse moves on the
 * canvas turn the cursor into a center-relative angle and redraw, and a mouse up or leaving the
 * canvas ends it. CoordinateConverter supplies the uniform scale between real units and canvas
 * pixels.
 */
#nullable disable annotations
using BrameFen.Views.ConnectionPositionsViews.Model;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BrameFen.Views.ConnectionPositionsViews;

public class CanvasDrawManager
{
    private readonly Canvas canvas;
    /// <summary>
    /// Recreated on every Draw from the canvas width, so a resized canvas gets a new scale on the
    /// next redraw.
    /// </summary>
    private CoordinateConverter converter { get; set; }
    /// <summary>
    /// Angle in degrees. After each Draw it holds the angle of the snapped connection point, not
    /// the raw requested or cursor angle.
    /// </summary>
    public double CurrentAngle { get; private set; } = 0;
    public event Action AngleChanged; // posilá zmenu úhlu (ve stupních) v pohledu uživatele
    public event Action StartedDragging; // posilá událost při začátku dragování 
    public event Action StoppedDragging; // posilá událost při konci dragování 
    public event Action<bool> AngleLineHoverChanged; // posilá událost při kurzor hoveru nad čárou úhlu (true znamená, že kurzor je přes elementy -- čáru/selector)

    /// <summary>
    /// Shapes added by the last Draw. Redraw removes exactly these, so anything else on the canvas
    /// stays. Their order is also the z-order.
    /// </summary>
    List<UIElement> tempElements { get; } = new List<UIElement>();
    CirclePositionCalculator calc { get; }
    /// <summary>
    /// Replaced on every Draw. The canvas mouse handlers and StopMoving read this field when they
    /// run, so they act on the current selector.
    /// </summary>
    Rectangle selector { get; set; }
    /// <summary>
    /// Canvas center in pixels, the origin that scaled, Y-flipped real coordinates are offset to.
    /// </summary>
    private MyUtilities.Geometry.Point2d center;

    Ellipse mainPipe { get; set; }
    /// <summary>
    /// True between a mouse down on the angle line and the next mouse up or canvas leave. MouseMove
    /// changes the angle only while it is set.
    /// </summary>
    private bool isMoving = false;

    /// <summary>
    /// The handlers are attached once here, while Draw runs on every redraw. Draw must run before
    /// any handler fires because they dereference selector, which Draw creates. The AngleChanged
    /// raised by this first Draw happens before a caller can subscribe.
    /// </summary>
    public CanvasDrawManager(Canvas canvas, CirclePositionCalculator calc, double initialAngleDeg)
    {
        this.canvas = canvas;
        // Keeps the ring, arrow and label from painting outside the canvas when they extend past
        // its edges.
        canvas.ClipToBounds = true;

        this.calc = calc;
        // Draw replaces this with the angle of the closest connection point.
        CurrentAngle = initialAngleDeg;

        canvas.MouseMove += Canvas_MouseMove;
        canvas.MouseLeave += (object _, MouseEventArgs __) =>
        {
            // Leaving the canvas also ends a drag, since the canvas handlers here do not see a
            // button release outside it.
            selector.Visibility = Visibility.Hidden;
            StopMoving();
        };
        canvas.MouseEnter += (object _, MouseEventArgs __) =>
        {
            selector.Visibility = Visibility.Hidden;
        };
        canvas.MouseUp += (object _, MouseButtonEventArgs __) =>
        {
            StopMoving();
        };

        Draw();
    }

    /// <summary>
    /// Builds one complete frame. It fixes the scale and asks calc for the connection point closest
    /// to CurrentAngle. It then creates the lines, arrow, label and ring for that point, resets
    /// CurrentAngle to the point's angle, raises AngleChanged and adds everything through
    /// tempElements. It removes nothing itself, so it relies on Redraw having cleared the previous
    /// frame.
    /// </summary>
    private void Draw()
    {
        // Main circle diameter as a fraction of canvas width. A 500 px wide canvas gives a 200 px
        // circle, and with MainDiameter 0.5 the scale becomes 400 px per real unit.
        double pDiameter = 0.4;

        // Vykreslení hlavní trubky
        double width = canvas.Width;
        double height = canvas.Height;
        double sizeCanvas = width * pDiameter; // velikost na ouživatelském rozhraní
        double positionS = width / 2; // Konstantní pozice X souřednice
        double positionV = height / 2; // Konstantní pozice Y souřednice
        this.center = new MyUtilities.Geometry.Point2d(positionS, positionV);

        converter = new CoordinateConverter(sizeCanvas, calc.MainDiameter);

        // Snaps the requested angle to a point the calculator can produce. Its BottomConnection
        // becomes the end of the draggable angle line.
        var point = calc.GetConnectionPointClosest(CurrentAngle);

        // Create hlavní trubku
        var left = (width - sizeCanvas) / 2;
        var top = (height - sizeCanvas) / 2;
        if (mainPipe == null)
        {
            mainPipe = new Ellipse
            {
                StrokeThickness = 1,
                Stroke = Brushes.White,
                Width = sizeCanvas,
                Height = sizeCanvas
            };
            mainPipe.SetValue(Canvas.TopProperty, top);
            mainPipe.SetValue(Canvas.LeftProperty, left);
        }


        // Its position only supplies the center for the ring geometry further down.
        Ellipse ellipse = new Ellipse
        {
            StrokeThickness = 1,
            Stroke = Brushes.Red,
            Width = sizeCanvas,
            Height = sizeCanvas
        };
        left = (width - sizeCanvas) / 2;
        top = (height - sizeCanvas) / 2;
        ellipse.SetValue(Canvas.TopProperty, top);
        ellipse.SetValue(Canvas.LeftProperty, left);

        selector = new Rectangle();

        #region Čára na kterou se kliká

        // The angle line runs from the canvas center to BottomConnection, with Y negated because
        // real Y grows upward and canvas Y downward. Example with scale 400, BottomConnection
        // (0.1, 0.2) and a 500 x 400 canvas: the end (40, -80) is offset to (290, 120).
        double x1 = 0;
        double y1 = 0;
        double x2 = converter.ToCanvasCoordinate(point.BottomConnection.X);
        double y2 = -converter.ToCanvasCoordinate(point.BottomConnection.Y);
        Line angleLine = new Line()
        {
            StrokeThickness = 1,
            Stroke = Brushes.Gray,
            X1 = x1,
            Y1 = y1,
            X2 = x2,
            Y2 = y2,
        };

        angleLine.X1 += positionS;
        angleLine.Y1 += positionV;
        angleLine.X2 += positionS;
        angleLine.Y2 += positionV;
        angleLine.MouseDown += LineAngle_MouseDown;
        angleLine.MouseEnter += (object _, MouseEventArgs __) =>
        {
            selector.Visibility = Visibility.Visible;
        };
        angleLine.MouseLeave += (object _, MouseEventArgs __) =>
        {
            if (!isMoving) selector.Visibility = Visibility.Hidden;
        };
        angleLine.MouseUp += (object _, MouseButtonEventArgs __) => StopMoving();

        // Same geometry as angleLine, but transparent and 3 px wide, giving a larger hit area. It
        // shares the same handlers, so grabbing either line starts a drag.
        Line clickLine = new Line()
        {
            StrokeThickness = 3,
            Stroke = Brushes.Transparent,
            X1 = x1,
            Y1 = y1,
            X2 = x2,
            Y2 = y2,
        };
        clickLine.X1 += positionS;
        clickLine.Y1 += positionV;
        clickLine.X2 += positionS;
        clickLine.Y2 += positionV;
        clickLine.MouseDown += LineAngle_MouseDown;
        clickLine.MouseEnter += (object _, MouseEventArgs __) =>
        {
            selector.Visibility = Visibility.Visible;
        };
        clickLine.MouseLeave += (object _, MouseEventArgs __) =>
        {
            if (!isMoving) selector.Visibility = Visibility.Hidden;
        };
        clickLine.MouseUp += (object _, MouseButtonEventArgs __) => StopMoving();
        #endregion

        selector.Width = 4;
        selector.Height = 4;
        selector.StrokeThickness = 0.8;
        selector.Stroke = Brushes.LimeGreen;
        // The negative margin shifts the 4 x 4 square by half its size so it is centered on the
        // bound end point.
        selector.Margin = new Thickness(-2, -2, 0, 0);
        selector.Visibility = Visibility.Hidden;

        // селектор úhlové čáry
        var binding = new System.Windows.Data.Binding(nameof(Line.Y2) + "");
        binding.Source = angleLine;
        selector.SetBinding(System.Windows.Controls.Canvas.TopProperty, binding);

        binding = new System.Windows.Data.Binding(nameof(Line.X2) + "");
        binding.Source = angleLine;
        selector.SetBinding(System.Windows.Controls.Canvas.LeftProperty, binding);

        // Showing the selector when the cursor enters a line reports true, and hiding it reports
        // false.
        selector.IsVisibleChanged += (object _, DependencyPropertyChangedEventArgs __) =>
        {
            var isHover = (bool)__.NewValue;
            this.AngleLineHoverChanged?.Invoke(isHover);
        };

        // The top pipe runs from TopConnection to TopStart and the bottom pipe from
        // BottomConnection to calc.ConnectionStart. Both are converted like the angle line.
        Line topPipe = new Line()
        {
            StrokeThickness = 1,
            Stroke = Brushes.Gray,
            X1 = converter.ToCanvasCoordinate(point.TopConnection.X),
            Y1 = -converter.ToCanvasCoordinate(point.TopConnection.Y),
            X2 = converter.ToCanvasCoordinate(point.TopStart.X),
            Y2 = -converter.ToCanvasCoordinate(point.TopStart.Y),
        };
        topPipe.X1 += positionS;
        topPipe.Y1 += positionV;
        topPipe.X2 += positionS;
        topPipe.Y2 += positionV;

        Line bottomPipe = new Line()
        {
            StrokeThickness = 1,
            Stroke = Brushes.Black,
            X1 = converter.ToCanvasCoordinate(point.BottomConnection.X),
            Y1 = -converter.ToCanvasCoordinate(point.BottomConnection.Y),
            X2 = converter.ToCanvasCoordinate(calc.ConnectionStart.X),
            Y2 = -converter.ToCanvasCoordinate(calc.ConnectionStart.Y),
        };
        bottomPipe.X1 += positionS;
        bottomPipe.Y1 += positionV;
        bottomPipe.X2 += positionS;
        bottomPipe.Y2 += positionV;

        // Observers of AngleChanged therefore read the angle of a real connection point rather
        // than the requested one.
        this.CurrentAngle = calc.GetAngleDeg(point.BottomConnection); // установка угла 
        AngleChanged?.Invoke();

        Vector2d v1 = point.TopStart.GetVectorTo(point.TopConnection);
        Vector2d v2 = calc.ConnectionStart.GetVectorTo(point.BottomConnection);
        // The arrow sits at BottomConnection when the top segment is at least as long as the
        // bottom one. Otherwise it sits at TopConnection moved against point.Up.
        Point2d bottomPoint = v1.Length >= v2.Length ? point.BottomConnection : point.TopConnection.Add(point.Up.Negate());
        var arrow = DrawArrow(calc.ConnectionDiameter, bottomPoint, v1);
        #region Nastavení výpis sklonu 
        var names = new TextBlock();
        // The label text, such as 2.50% (1.4°), comes from the top segment only.
        var slope = CadPlugin.SewageHelpers.PipeSlope.CreateFromPoints(point.TopStart, point.TopConnection);
        names.Text = slope.SlopePercent.ToString("0.00") + "% (" + slope.AngleDeg.ToString("0.0") + "°)";
        names.Padding = new Thickness(15, 1, 1, 1);
        names.FontSize = 7;

        // The rotation sign depends on IsLeftSide.
        RotateTransform rotateTransform = new RotateTransform(calc.IsLeftSide ? slope.AngleDeg : -slope.AngleDeg);
        names.RenderTransform = rotateTransform;

        Point2d p = bottomPoint;
        // Scaled only here; Y is negated when Canvas.Top is set. On the left side the label is
        // first moved 15 px against Downstream.
        p = new Point2d(converter.ToCanvasCoordinate(p.X), converter.ToCanvasCoordinate(p.Y));
        if (calc.IsLeftSide)
            p = p.Add(point.Downstream.Negate().Multiply(15));
        names.SetValue(Canvas.LeftProperty, p.X + center.X);
        names.SetValue(Canvas.TopProperty, -p.Y + center.Y);
        #endregion


        // Builds a quadrilateral over both pipe lines. Each pipe is extended from its outer start
        // point by the longer of the two segment vectors plus one pixel. For example, segments of
        // 30 and 20 px give a 31 px extension. The result is only used as a cut-out for the ring.
        Polygon connectionArrow = new Polygon();
        connectionArrow.Stroke = Brushes.Yellow;
        connectionArrow.StrokeThickness = 2;
        Point2d p1 = new Point2d(bottomPipe.X2, bottomPipe.Y2);
        Point2d p2 = new Point2d(bottomPipe.X1, bottomPipe.Y1);

        Point2d p3 = new Point2d(topPipe.X2, topPipe.Y2);
        Point2d p4 = new Point2d(topPipe.X1, topPipe.Y1);

        var v = p1.GetVectorTo(p2);
        v2 = p3.GetVectorTo(p4);
        if (v.Length < v2.Length) v = v2;
        v = v.Add(v.GetUnitVector());
        p2 = p1.Add(v);
        p4 = p3.Add(v);
        connectionArrow.Points.Add(new Point(p4.X, p4.Y));
        connectionArrow.Points.Add(new Point(p2.X, p2.Y));
        connectionArrow.Points.Add(new Point(p1.X, p1.Y));
        connectionArrow.Points.Add(new Point(p3.X, p3.Y));
        // The polygon is never added to the canvas, so it is laid out here so that its
        // RenderedGeometry can be used for the cut below.
        connectionArrow.Arrange(new Rect(canvas.RenderSize));
        connectionArrow.Measure(canvas.RenderSize);

        var ellipseCenter = new Point((double)ellipse.GetValue(Canvas.LeftProperty) + ellipse.Width / 2, (double)ellipse.GetValue(Canvas.TopProperty) + ellipse.Height / 2);
        var radiusFillArea = sizeCanvas / 2;
        // Builds the ring between the circle radius and 110% of it; a 200 px circle gives a band
        // from 100 to 110 px. Excluding the polygon leaves a gap where the connection crosses the
        // ring.
        var geometryR1 = new EllipseGeometry(ellipseCenter, radiusFillArea * 1.1, radiusFillArea * 1.1);
        var geometryR2 = new EllipseGeometry(ellipseCenter, radiusFillArea, radiusFillArea);


        // границы
        var combine = new CombinedGeometry(GeometryCombineMode.Exclude, geometryR1, geometryR2);
        combine = new CombinedGeometry(GeometryCombineMode.Exclude, combine, connectionArrow.RenderedGeometry);
        var path = new Path();
        var pathGeometry = new PathGeometry();
        path.Stroke = Brushes.PaleVioletRed;
        path.StrokeThickness = 1;
        path.Data = combine;

        // Later elements draw on top. clickLine is added last, so it receives the mouse before the
        // shapes under it.
        tempElements.Add(angleLine);
        tempElements.Add(topPipe);
        tempElements.Add(bottomPipe);
        tempElements.Add(arrow);
        tempElements.Add(path);
        tempElements.Add(names);
        tempElements.Add(selector);
        tempElements.Add(clickLine);
        foreach (var element in tempElements)
            canvas.Children.Add(element);
    }

    /// <summary>
    /// Builds the arrow in real units, then converts it to canvas points. The tip is bottomPoint
    /// pushed sideways by half the connection diameter d, rotated 90 or -90 from direction by
    /// IsLeftSide. The barbs reach back 0.4·d along -direction and out 0.2·d, and the shaft runs
    /// back 0.8·d. With d = 0.2, the barbs go 0.08 back and 0.04 sideways and the shaft is 0.16
    /// long.
    /// </summary>
    private Polyline DrawArrow(double connectionDiameter, Point2d bottomPoint, Vector2d direction)
    {
        var directionUp = Matrix2d.CreateRotation(calc.IsLeftSide ? 90 : -90).Transform(direction).GetUnitVector().Multiply(connectionDiameter / 2);
        var p = bottomPoint.Add(directionUp);
        var sizeLineBottom = connectionDiameter * 0.4;
        var sizeFigureWorld = connectionDiameter * 0.4;
        var avg = connectionDiameter * 0.4;

        var line = new Polyline();
        line.StrokeThickness = 1;
        line.Stroke = Brushes.Gray;
        line.StrokeLineJoin = PenLineJoin.Bevel;

        var points = new List<Point2d>();
        var vInDirection = direction.Negate().GetUnitVector().Multiply(sizeLineBottom);
        var vInRight = Matrix2d.CreateRotation(calc.IsLeftSide ? -90 : 90).Transform(vInDirection);
        var vInRightOffset = vInRight.GetUnitVector().Multiply(avg / 2);
        var pp1 = p.Add(vInDirection).Add(vInRightOffset);
        // The tip is listed twice so a single polyline draws both barbs and the shaft.
        points.Add(pp1);
        points.Add(p);
        points.Add(p.Add(direction.Negate().GetUnitVector().Multiply(sizeLineBottom + sizeFigureWorld)));
        points.Add(p);
        points.Add(p.Add(vInDirection).Add(vInRightOffset.Negate()));

        // Same real-to-canvas mapping as Draw: scale, flip Y, offset by center.
        var collectionPoints = new PointCollection(points.Select(x =>
            {
                var x2 = converter.ToCanvasCoordinate(x.X);
                var y2 = -converter.ToCanvasCoordinate(x.Y);
                x2 += center.X;
                y2 += center.Y;
                return new Point(x2, y2);
            }).ToArray()
        );
        line.Points = collectionPoints;
        return line;
    }

    private void StartMoving()
    {
        var old = isMoving;
        isMoving = true;
        // The XOR compares old and new state, so StartedDragging fires only on the transition, not
        // on repeated mouse downs.
        if (isMoving ^ old)
            StartedDragging?.Invoke();
    }
    /// <summary>
    /// Always hides the selector. StoppedDragging is raised only when a drag was active, so the
    /// frequent MouseUp and MouseLeave calls stay silent otherwise.
    /// </summary>
    private void StopMoving()
    {
        var old = isMoving;
        isMoving = false;
        selector.Visibility = Visibility.Hidden;
        if (isMoving ^ old)
            StoppedDragging?.Invoke();
    }

    /// <summary>
    /// Pending throttle delay; null lets the next move start one. Accessed under myLock.
    /// </summary>
    private Task drawingTask = null;
    private object myLock { get; } = new object();
    /// <summary>
    /// Throttles drag updates. The first move with the left button down starts a 10 ms delay, and
    /// moves arriving while it is pending are dropped. After the delay, that first event's position
    /// is turned into an angle and the view is redrawn.
    /// </summary>
    private async void Canvas_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.LeftButton != MouseButtonState.Pressed) return;
        bool limitDrawTime = true; // это позволяет отрисовывать окно без заиков
        if (limitDrawTime)
        {
            #region ограничиваем отрисовку элементов
            int timeSpan = 10; // время до отрисовки элементов
            bool cancel = false;

            lock (myLock)
            {
                if (drawingTask == null)
                    drawingTask = Task.Delay(timeSpan);
                else cancel = true;
            }
            if (cancel) return;
            await drawingTask;
            lock (myLock)
            {
                drawingTask = null;
            }
            #endregion
        }

        Point pO = e.GetPosition(canvas);
        // перевод координаты относительно верхнего левого угла в координаты в CAD (например) - осмсательно центра
        MyUtilities.Geometry.Point2d p = new MyUtilities.Geometry.Point2d(pO.X, -pO.Y);
        // Maps canvas pixels to center-relative pixels with Y up: (x - cx, cy - y). With center
        // (250, 200), cursor (350, 200) gives (100, 0) and cursor (250, 100) gives (0, 100). The
        // result stays in pixels, not real units.
        p = p.Add(new MyUtilities.Geometry.Vector2d(-center.X, center.Y)); // минусим, так как у связанной координаты центр-окружности = 0, 0 но нужная связанная СК
        // Checked after the delay, so a drag that ended meanwhile does not move the angle.
        if (!isMoving) return;
        var angleDeg = calc.GetAngleDeg(p);
        CurrentAngle = angleDeg;
        Redraw();
    }

    /// <summary>
    /// The redraw snaps the angle to the closest connection point and raises AngleChanged, so
    /// CurrentAngle afterwards can differ from angleDeg.
    /// </summary>
    public void SetNewAngle(double angleDeg)
    {
        CurrentAngle = angleDeg;
        this.Redraw();
    }


    void LineAngle_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            StartMoving();
        }
    }

    /// <summary>
    /// Removes only the previous Draw's shapes before drawing again, so the canvas never holds two
    /// frames.
    /// </summary>
    void Redraw()
    {
        foreach (var element in tempElements)
            canvas.Children.Remove(element);
        tempElements.Clear();
        Draw();
    }

    public void SetAngleCenter()
    {
        // Goes through the same snapping redraw as any other new angle.
        var value = calc.GetConnectionAngleDegForCenter();
        this.SetNewAngle(value);
    }
}

/// <summary>
/// Класс преобразования реальной СК в мировую (пиксельную (смещённую))
/// </summary>
public class CoordinateConverter
{
    /// <summary>
    /// Pixels per real unit. A 200 px circle for a 0.5 diameter gives 400, so 0.1 real maps to 40
    /// px and 40 px maps back to 0.1. There is no offset or Y flip; callers add those.
    /// </summary>
    private double scale { get; }

    public CoordinateConverter(double screenSize, double realSize)
    {
        this.scale = screenSize / realSize;
    }
    public double ToRealCoordinate(double pixel) => pixel / scale;

    public double ToCanvasCoordinate(double coordinate) => coordinate * scale;

    public Point2d ToRealPoint(Point2d canvasPoint)
    {
        return new Point2d(
            ToRealCoordinate(canvasPoint.X),
            ToRealCoordinate(canvasPoint.Y));
    }

    public Point2d ToCanvasPoint(Point2d realPoint)
    {
        return new Point2d(
            ToCanvasCoordinate(realPoint.X),
            ToCanvasCoordinate(realPoint.Y));
    }
}
