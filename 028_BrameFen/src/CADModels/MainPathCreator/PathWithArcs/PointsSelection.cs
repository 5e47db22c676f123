using System.Windows;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using MyLog;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs;

/// <summary>
/// Base for the ways of picking points on a main pipe polyline, optionally with a terrain polyline.
/// </summary>
public abstract class PointsSelection
{
	protected Document doc { get; }
	protected ObjectId mainPoly3dId { get; }
	protected ObjectId terrainPoly3dId { get; set; }
	protected ILoadedPointsManager loadingMgr { get; }

	protected TempMarker? mainPathMarker;

	/// <summary>
	/// If true, marker is deleted at the end of <see cref="GetPoints"/>. If false, it stays until <see cref="DeleteMarker"/> is called.
	/// </summary>
	public bool ManuallyDeleteMarker { get; set; } = false;

	protected PointsSelection(Document doc, ObjectId poly3dId, ILoadedPointsManager loadingMgr,
							  ObjectId? terrainPoly3d = null)
	{
		this.doc = doc;
		mainPoly3dId = poly3dId;
		this.loadingMgr = loadingMgr;
		// ObjectId.Null marks that no terrain polyline was given.
		this.terrainPoly3dId = terrainPoly3d ?? ObjectId.Null;
	}

	public abstract IEnumerable<ILoadedPoints> GetPoints();

	/// <summary>
	/// Safe to call repeatedly; after the first call the marker is null.
	/// </summary>
	public void DeleteMarker()
	{
		mainPathMarker?.Dispose();
		mainPathMarker = null;
	}
}
