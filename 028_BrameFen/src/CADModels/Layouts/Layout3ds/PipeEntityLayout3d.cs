/*
 * Holds a single-line and a double-line renderer for one pipe and passes every operation to both
 * of them. Each renderer checks the draw mode itself and either draws or erases, and because their
 * modes do not overlap, at most one is drawn after Refresh. GetEntities collects the ids of
 * whatever is currently drawn.
 */
using BrameFen.CADModels.Layouts.Entities;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.Layouts.Layout3ds
{
  class PipeEntityLayout3d : PipeEntity
  {
    public SinglePipe3d SinglePipe { get; private set; } = null!;
    public DoublePipe3d DoublePipe { get; private set; } = null!;

    public PipeEntityLayout3d(int pipeId, LayoutHelper helper) : base(pipeId, helper)
    {
      SinglePipe = new SinglePipe3d(pipeId, Helper);
      DoublePipe = new DoublePipe3d(pipeId, Helper);
    }

    public void SetExisting(SinglePipe3d single, DoublePipe3d doublePipe)
    {
      // Drawn renderers are erased before they are replaced, so their entities do not stay in the
      // drawing untracked.
      if (SinglePipe?.IsDrawn ?? false) SinglePipe!.DeleteFromDrawing();
      if (DoublePipe?.IsDrawn ?? false) DoublePipe!.DeleteFromDrawing();
      SinglePipe = single;
      DoublePipe = doublePipe;
    }

    public override void DeleteFromDrawing()
    {
      SinglePipe?.DeleteFromDrawing();
      DoublePipe?.DeleteFromDrawing();
    }

    public override void Refresh(SewageElements.Pipe p)
    {
      // A renderer that is missing is recreated with this pipe's id before updating.
      if (SinglePipe == null) SinglePipe = new SinglePipe3d(PipeId, Helper);
      if (DoublePipe == null) DoublePipe = new DoublePipe3d(PipeId, Helper);
      SinglePipe!.Update(DrawMode, p);
      DoublePipe!.Update(DrawMode, p);
    }

    public override void RefreshColors(SewageElements.Pipe p)
    {
      SinglePipe?.RefreshColor(p);
      DoublePipe?.RefreshColor(p);
    }

    /// <summary>
    /// Redraws using the DrawMode passed to both renderers in Refresh.
    /// </summary>
    public override void UpdatePipeDrawMode(PipeDrawMode newMode, SewageElements.Pipe p)
    {
      Refresh(p);
    }

    public override ElementEntities GetEntities(int id)
    {
      ElementEntities entitiesToChangeColor = new ElementEntities();
      // Adds the single polyline or the three double polylines, depending on which renderer is
      // drawn.
      if (SinglePipe!.IsDrawn)
      {
        entitiesToChangeColor.Entities.Add(SinglePipe.Polyline3d);
      }
      if (DoublePipe!.IsDrawn)
      {
        entitiesToChangeColor.Entities.Add(DoublePipe!.Polyline3dLeft);
        entitiesToChangeColor.Entities.Add(DoublePipe!.Polyline3dMiddle);
        entitiesToChangeColor.Entities.Add(DoublePipe!.Polyline3dRight);
      }

      return entitiesToChangeColor;
    }
  }
}
