/*
 * Draws one pipe for the DIN layout as a group of CAD objects made by the KDraw drawer, and keeps
 * their ids in Objects. IsDrawn is true while Objects is non-empty. Refresh erases the old group
 * and redraws the pipe from its diameter, material, Entwaesserungsart, start, end and LHP points.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.SewageElements;
using SewageUtilities.Pipes;
using SewageUtilities.Pipes.PipeCreate;
using SewageUtilities.Pipes.PipeCreaters;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.Layouts.LayoutDINs;

internal class PipeEntityLayoutDIN : PipeEntity
{
    public IEnumerable<ObjectId> Objects { get; private set; }
    public bool IsDrawn => Objects?.Any() == true;

    public PipeEntityLayoutDIN(int pipeId, LayoutHelper helper)
        : base(pipeId, helper)
    { }

    /// <summary>
    /// Copies the ids into a list, so later changes to the caller's sequence do not reach Objects.
    /// </summary>
    public void SetExisting(IEnumerable<ObjectId> objects) => 
        Objects = objects.ToList();

    public override void DeleteFromDrawing()
    {
        if (!IsDrawn)
            return;

        if(Objects != null)
            Helper.Doc.Erase(Objects.ToArray());

        // Set to null, so IsDrawn stays false until the next Refresh or SetExisting.
        Objects = null;
    }

    public override void Refresh(Pipe pipe)
    {
        if (IsDrawn)
            DeleteFromDrawing();

        using var tr = Helper.Doc.StartTransaction(true);
        KDraw kdraw = new KDraw();
        // The pressure is fixed at 0, the system at Freispiegelleitung and labels are off, so only
        // the pipe body is drawn.
        var pipeOptions = new KDrawOptions
        {
            PipeDiameter = pipe.Diameter,
            PipeMaterial = pipe.Material,
            PipePressure = 0,
            PipeSystem = PipePressureSystem.Freispiegelleitung,
            DrawLabels = false,
            DrawPipe = true,
            PipeType = pipe.Entwaesserungsart
        };

        var pipeData = new KDrawDataSinglePipe();
        pipeData.StartPipe = CADGraphicsConverter.ToCADPoint(pipe.Start);
        pipeData.EndPipe = CADGraphicsConverter.ToCADPoint(pipe.End);
        pipeData.LHPPoints = pipe.GetLHPPoints().Select(x => CADGraphicsConverter.ToCADPoint(x)).ToList();
        var kresult = kdraw.DrawPipe(tr, pipeOptions, pipeData);

        // The created ids replace Objects and are what later deletes and GetEntities work on.
        Objects = kresult.CreatedObjects.ToList();
    }

    public override void RefreshColors(Pipe pipe)
    {
    }

    public override void UpdatePipeDrawMode(PipeDrawMode newMode, Pipe p)
    {
        Refresh(p);
    }
    /// <summary>
    /// Ignores the id argument and returns this entity's own ids, or an empty collection when
    /// nothing is drawn.
    /// </summary>
    public override ElementEntities GetEntities(int id)
    {
        var entitiess = new ElementEntities();

        if (IsDrawn)
        {
            foreach (var item in Objects)
                entitiess.Entities.Add(item);
        }

        return entitiess;
    }
}
