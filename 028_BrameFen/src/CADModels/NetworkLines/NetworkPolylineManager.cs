/*
 * Rebuilds the two 3D polylines that trace a sewage network's main path. Update erases the
 * previous polylines and walks the main-path shafts, collecting SMP and DMP vertices as the
 * settings allow. It then creates each enabled polyline in one transaction and keeps its ObjectId.
 * Delete erases whichever ids are set and resets both to ObjectId.Null, so a polyline that is not
 * redrawn leaves a null id.
 */
using Bricscad.ApplicationServices;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Document = Bricscad.ApplicationServices.Document;

namespace BrameFen.CADModels.NetworkLines;
public class NetworkPolylineManager
{
	private Document doc;
	public ObjectId PolylineSMPId { get; private set; }
	public ObjectId PolylineDMPId { get; private set; }
	public NetworkPolylineManager(Document doc)
	{
		this.doc = doc;
	}
	public void AssignExisting(ObjectId plSMPId, ObjectId plDMPId)
	{
		PolylineSMPId = plSMPId;
		PolylineDMPId = plDMPId;
	}
	public void Update(Networks.ISewageNetwork network, NetworkLineSettings settings)
	{
		Delete();
		var shafts = network.GetMainPathShafts();
		List<Point3d> vertsSmp = new();
		List<Point3d> vertsDmp = new();
		foreach (Shaft shaft in shafts)
		{
			var prevPipe = network.GetPrevious(shaft) as Pipe;
			var nextPipe = network.GetNext(shaft) as Pipe;
			if (settings.IsDrawnSMP)
			{
				// For each shaft the SMP vertices come in this order: the shaft centre at the
				// incoming pipe's end height, then the shaft centre itself, then points along the
				// outgoing pipe.
				if (settings.DrawSMP2 && prevPipe != null)
					vertsSmp.Add(shaft.CenterSMP.ToCADPoint().GetOnZ(prevPipe.End.Z));
				if (settings.DrawSMP)
					vertsSmp.Add(shaft.CenterSMP.ToCADPoint());
				if (nextPipe != null)
				{
					var segments = nextPipe.Segments.ToList();
					for (var i = 0; i < segments.Count; i++)
					{
						var segment = segments[i];
						// With three segments, DrawRAP adds the start of segment 0 and the end of
						// segment 2. DrawLHP adds the ends of segments 0 and 1 and the starts of
						// segments 1 and 2, so each inner joint is added once as an end and once
						// as a start.
						if ((i == 0 && settings.DrawRAP) || (i > 0 && settings.DrawLHP))
							vertsSmp.Add(segment.Start.ToCADPoint());
						if (settings.DrawKMP && segment.IsArc)
							vertsSmp.Add(segment.GetMiddlePoint().ToCADPoint());
						var isLast = i + 1 == segments.Count;
						if ((isLast && settings.DrawRAP) || (!isLast && settings.DrawLHP))
							vertsSmp.Add(segment.End.ToCADPoint());
					}
				}
			}
			if (settings.IsDrawnDMP)
			{
				if (settings.IsDrawnDMP)
					vertsDmp.Add(shaft.CenterSMP.GetOnZ(shaft.CenterDMP.Z).ToCADPoint());
			}
		}
		using var tw = doc.StartTransaction(true);
		if (settings.IsDrawnSMP)
		{
			var polyline3dSmp = tw.CreateEntity<Polyline3d>();
			polyline3dSmp.AddPoints(vertsSmp.ToArray());
			PolylineSMPId = polyline3dSmp.Id;
		}
		if (settings.IsDrawnDMP)
		{
			var poly3dDmp = tw.CreateEntity<Polyline3d>();
			poly3dDmp.AddPoints(vertsDmp.ToArray());
			poly3dDmp.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Green);
			PolylineDMPId = poly3dDmp.Id;
		}
	}

	public void Delete(TransactionWrapper? tw = null)
	{
		deleteById(PolylineSMPId);
		deleteById(PolylineDMPId);
		PolylineSMPId = ObjectId.Null;
		PolylineDMPId = ObjectId.Null;
		void deleteById(ObjectId id)
		{
			if (id.IsNull)
				return;
			// Given a transaction, the entity is opened for write and erased through it; otherwise
			// it is erased through the document.
			if (tw != null)
				tw.GetObjectWrite<Entity>(id).Erase();
			else
				doc.Erase(id);
		}
	}
}
