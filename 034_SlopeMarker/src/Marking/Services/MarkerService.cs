/*
 * Entry point that marks the slope between two curves. Each Execute overload builds sections for
 * one kind of curve pair and picks a matching height manager. The 2d managers get the ids of both
 * curves, and the 3d one gets none. ProcessSections then wraps the sections and lets each wrapper
 * create its marks in turn.
 */
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Models.Builders;
using SlopeMarker.Marking.Models.Core;
using SlopeMarker.Marking.Models.PlSections.Core;
using SlopeMarker.Marking.PointProcessors;
using CADCol = Teigha.Colors;
using CADGeom = Teigha.Geometry;
using Database = Teigha.DatabaseServices;
using MyUtils = MyUtilities.Geometry;

namespace SlopeMarker.Marking.Services;

internal class MarkerService
{
	public static SlopeSectionsManager Execute(TransactionWrapper tw, Database.Polyline2d c1, Database.Polyline2d c2, MarkConfiguration config, ISideManager sideManager)
	{
		var sections = new SectionBuilder().CreateSections<PlSection2d<Database.Polyline2d>>(tw, c1, c2);
		var heightManager = new HeightManager2d(c1.Id, c2.Id);

		return ProcessSections(tw, config, sections, heightManager, sideManager);
	}

	public static SlopeSectionsManager Execute(TransactionWrapper tw, Database.Polyline c1, Database.Polyline c2, MarkConfiguration config, ISideManager sideManager)
	{
		var sections = new SectionBuilder().CreateSections<PlSection2d<Database.Polyline>>(tw, c1, c2);
		var heightManager = new HeightManager2d(c1.Id, c2.Id);

		return ProcessSections(tw, config, sections, heightManager, sideManager);
	}

	public static SlopeSectionsManager Execute(TransactionWrapper tw, Database.Polyline3d c1, Database.Polyline3d c2, MarkConfiguration config, ISideManager sideManager)
	{
		// 3d pairs use sections that find points through a parameter on a flat projection of the
		// polyline.
		var sections = new SectionBuilder().CreateSections<PlSection3dParam>(tw, c1, c2);
		var heightManager = new HeightManager3d();

		return ProcessSections(tw, config, sections, heightManager, sideManager);
	}

	private static SlopeSectionsManager ProcessSections(TransactionWrapper tw, MarkConfiguration config, List<SlopeSection> sections, IHeightManager heightManager, ISideManager sideManager)
	{
		var wrapper_manager = new SlopeSectionsManager(tw, config, sections);

		var pi = 0;

		foreach (var wrapper in wrapper_manager.Wrappers)
		{
			// The running point index carries over between sections, so point numbering follows on
			// from one section to the next.
			wrapper.NextPointIndex = pi;

			// The processors are passed as factories bound to this wrapper's SectionEntities, so
			// the wrapper creates them. A new LineDrawerService per wrapper also registers its
			// layers with that wrapper's entities.
			wrapper.CreateMarks(
				(src, other) => new LineAdjustProcessor(tw, src, other, wrapper.SectionEntities),
				() => new SlopeSectionIntersectionProcessor(tw, wrapper.SectionEntities),
				new LineDrawerService(tw, config, wrapper.SectionEntities), heightManager,
				sideManager);

			// Example: the first wrapper starts at 0 and leaves NextPointIndex at 12, so the next
			// wrapper is given 12.
			pi += wrapper.NextPointIndex;
		}

        return wrapper_manager;
    }
}
