/*
 * Opens the connection position dialog for one pipe of a SewageNetwork and stores the chosen angle
 * back. UpdateAngleConnectionPipe handles a pipe joining a main pipe, and UpdateAngleInputPipe a
 * pipe entering a shaft. Each gathers diameters, names, the connection point and the start of the
 * pipe's last segment into InputData. The matching Get method converts that start point into a 2D
 * frame around the connection, builds a CirclePositionCalculator and shows the modal view with the
 * invariant culture set. It returns an angle only when the dialog is confirmed.
 */
using MyUtilities.Geometry;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.Views.ConnectionPositionsViews.Model;
using System.Linq;


namespace BrameFen.Views.ConnectionPositionsViews;

internal class ConnectionPositionController
{
    public virtual bool UpdateAngleConnectionPipe(SewageNetwork network, int connectionPipeId)
    {
        var cp = network.GetPipeAny(connectionPipeId);
        var mainElement = network.GetEndPipe(cp);
        var connect = network.GetConnectionPosition(connectionPipeId);
        var lastDir = mainElement.GetDirectionAtDistance2d(connect.Distance2d);
        // The connection point lies on the main pipe at the stored 2D distance, raised by the pipe
        // radius in Z. The main pipe's direction at that distance defines the frame.
        var point = mainElement.GetPointAtDistance2d(connect.Distance2d).Add(new Vector3d(0, 0, mainElement.Radius));

        InputData input = new InputData()
        {
            MainDiameter = mainElement.Diameter,
            MainDirection = lastDir,
            MainElementName = mainElement.Name,

            ConnectionPipeDiameter = cp.Diameter,
            ConnectionPoint = point,
            ConnectionPipeName = cp.Name,
            ConnectionPipeStartPoint = cp.Segments.Last().Start,

            InitialAngleDeg = connect.AngleDeg
        };

        var val = GetConnectionAngle(input);
        // Cancelling leaves the network untouched and makes the method return false. Otherwise the
        // new angle is handed back through ReplaceConnectionPosition.
        if (val.HasValue)
        {
            connect.AngleDeg = val.Value;
            network.ReplaceConnectionPosition(connectionPipeId, connect);
        }
        return val.HasValue;
    }
    public virtual bool UpdateAngleInputPipe(SewageNetwork network, int inputPipeId)
    {
        var input = network.GetPipeAny(inputPipeId);
        var shaft = network.GetEndShaft(input);
        var connect = network.GetConnectionPosition(inputPipeId);



        InputData model = new InputData()
        {
            MainDiameter = shaft.Diameter,
            MainDirection = new Vector3d(0, 0, 1), // простейшая плоская модель для шахты - вектор направления
            MainElementName = shaft.Name,

            ConnectionPipeDiameter = input.Diameter,
            ConnectionPoint = shaft.CenterSMP.Add(new Vector3d(0, 0, connect.Distance2d)),
            ConnectionPipeName = input.Name,
            ConnectionPipeStartPoint = input.Segments.Last().Start,

            InitialAngleDeg = connect.AngleDeg
        };

        var val = GetInputAngle(model);
        if (val.HasValue)
        {
            connect.AngleDeg = val.Value;
            network.ReplaceConnectionPosition(inputPipeId, connect);
        }
        return val.HasValue;
    }

    private double? GetConnectionAngle(InputData input)
    {
        IWorld2dConverter ph = new PipeWorld(input.MainDirection, input.ConnectionPoint);
        Point2d v = ph.ConvertTo2d(input.ConnectionPipeStartPoint); // переводим в связанную систему координат точку
        CirclePositionCalculator calc = new CirclePositionCalculator(input.MainDiameter, input.ConnectionPipeDiameter,
            v);

        // It's provisional solution, can't explain why japanese culture settings break x/y revert.
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        var dialog = new ConnectionPositionView(calc, input, ConnectionPositionView.ElementType.Pipe);

        var result = dialog.ShowDialog();
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        double? val = null;
        // ShowDialog returns a nullable bool, and only an explicit true counts as confirmation.
        if (result.HasValue && result.Value)
        {
            val = dialog.AngleDeg;
        }
        return val;
    }

    public double? GetInputAngle(InputData input)
    {
        // ShaftWorld is built from the connection point alone, without a main direction.
        IWorld2dConverter ph = new ShaftWorld(input.ConnectionPoint);
        Point2d v = ph.ConvertTo2d(input.ConnectionPipeStartPoint);
        CirclePositionCalculator calc = new CirclePositionCalculator(input.MainDiameter, input.ConnectionPipeDiameter,
            v);

        // It's provisional solution, can't explain why japanese culture settings break x/y revert.
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        var dialog = new ConnectionPositionView(calc, input, ConnectionPositionView.ElementType.Shaft);
        var result = dialog.ShowDialog();
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        double? val = null;
        if (result.HasValue && result.Value)
        {
            val = dialog.AngleDeg;
        }
        return val;
    }
}
