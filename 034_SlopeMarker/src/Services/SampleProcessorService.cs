using Bricscad.ApplicationServices;
using Newtonsoft.Json;
using Teigha.DatabaseServices;

using SlopeMarker.Marking.Services;
using SlopeMarker.Models;
using SlopeMarker.PolylineReader;
using SlopeMarker.Resources;
using SlopeMarker.Samples;
using SlopeMarker.Samples.Create.Model;
using Table = SlopeMarker.Models.Table;

namespace SlopeMarker.Services;

/// <summary>
/// Loads the embedded sample groups (one column per folder), draws them arranged in a grid
/// and marks each polyline pair with the old engine.
/// </summary>
internal class SampleProcessorService(Document doc)
{
	private readonly Table table = new();

	/// <summary>
	/// Each file (PrintPoly output wrapped in [...]) is one group; the folder under TestGroups is its column.
	/// </summary>
	public void Load(MarkGroupManager markMgr)
	{
		var collections = ResourceLoader.LoadAll()
			.Select(item => new SourceGroup(
				JsonConvert.DeserializeObject<List<PolylineDataBase>>(item.Content, PrintPolylineJson.JsonSettings)!,
				item.FileName.Replace(".json", "")))
			.GroupBy(g => g.Name!.Split('.')[0])
			.Select(c => new GroupCollection(c.Select(g => (Models.Group)new GroupDisplayed(g)).ToList()))
			.ToList();
		table.LoadSampleGroups(doc, collections);
	}

	public void Draw(MarkGroupManager markMgr)
	{
		using (var tw = doc.StartTransaction(true))
			foreach (var g in Included(markMgr))
				GroupDrawer.Create(tw, g);
		table.Arrange(doc, markMgr);
	}

	public void Process(MarkGroupManager markMgr)
	{
		using var tw = doc.StartTransaction(true);
		foreach (var g in Included(markMgr).Where(x => x.MarkSlope))
			foreach (var pair in g.PolylinesPairs)
			{
				var c1 = tw.GetObjectRead<Curve>(pair.Id1);
				var c2 = tw.GetObjectRead<Curve>(pair.Id2);
				HeightComparer comparer = c1 is Polyline3d && c2 is Polyline3d ? new HeightComparer() : new HeightComparer2d(c1);
				MarkerServiceOLD.Process(tw, c1, c2, 1.0, comparer, markMgr);
			}
	}

	/// <summary>
	/// The groups the filters of markMgr let through, as Table.Arrange places them.
	/// </summary>
	private IEnumerable<GroupDisplayed> Included(MarkGroupManager markMgr) =>
		table.Collections
			.Where((c, i) => !markMgr.ApplyToDraw || markMgr.IsColumnIncluded(i))
			.SelectMany(c => c.Groups.OfType<GroupDisplayed>())
			.Where(g => !markMgr.ApplyToDraw || markMgr.IsGroupIncluded(g.Source.Name!));
}
