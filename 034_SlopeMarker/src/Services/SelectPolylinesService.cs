using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace SlopeMarker.Services;

/// <summary>
/// Picks the left and the right edge of a slope (Polyline, Polyline2d or Polyline3d).
/// </summary>
internal class SelectPolylinesService
{
	public SelectedPolylineModel LeftPolyline { get; } = new();
	public SelectedPolylineModel RightPolyline { get; } = new();

	/// <summary>
	/// True unless both edges are Polyline3d: 2d edges take their heights from the chosen higher side.
	/// </summary>
	public bool Is2d { get; private set; }

	/// <summary>
	/// Returns false when either pick is cancelled.
	/// </summary>
	public bool SelectLeftRight(Document doc)
	{
		var opts = new PromptEntityOptions("Select Left polyline:");
		opts.SetRejectMessage("Not a polyline!");
		opts.AddAllowedClass(typeof(Polyline), true);
		opts.AddAllowedClass(typeof(Polyline2d), true);
		opts.AddAllowedClass(typeof(Polyline3d), true);
		var left = doc.Editor.GetEntity(opts);
		if (left.Status != PromptStatus.OK) return false;

		opts.Message = "Select Right polyline:";
		var right = doc.Editor.GetEntity(opts);
		if (right.Status != PromptStatus.OK) return false;

		LeftPolyline.Id = left.ObjectId;
		RightPolyline.Id = right.ObjectId;
		using var tw = doc.StartTransaction();
		Is2d = !(tw.GetObjectRead<Entity>(left.ObjectId) is Polyline3d && tw.GetObjectRead<Entity>(right.ObjectId) is Polyline3d);
		return true;
	}

	internal class SelectedPolylineModel
	{
		public ObjectId Id { get; set; }
	}
}
