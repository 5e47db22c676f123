/*
 * Runs the marking workflow in a BricsCAD drawing. The user picks two polylines and, for 2D kinds,
 * the higher one. Both are copied, adjusted in a modal window, and a start side is chosen. The
 * second Draw splits the copies into paired sections, wraps them in a Path and calls RedrawSection
 * on each. RedrawSection calculates, adjusts and draws the lines, then runs the post-processor
 * chain. A cancelled prompt ends the first Draw with null.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Newtonsoft.Json;
using SlopeMarker.Markings.Calculations;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;
using SlopeMarker.Markings.Models.Core;
using SlopeMarker.Markings.Models.PlSections;
using SlopeMarker.Markings.Services;
using SlopeMarker.Markings.Services.PostProcessors;
using SlopeMarker.Models;
using SlopeMarker.ViewModels;
using SlopeMarker.ViewModels.AdjustPolylines;
using SlopeMarker.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;
using Color = System.Drawing.Color;
using Exception = System.Exception;
using Polyline = Teigha.DatabaseServices.Polyline;
using Polyline2d = Teigha.DatabaseServices.Polyline2d;

namespace SlopeMarker.Markings.Services;
internal class MainService
{
	/// <summary>
	/// Copies both curves into model space in one transaction and returns the copies' ids in the
	/// same order, so later adjustment changes the copies and not the picked curves.
	/// </summary>
	private static (ObjectId, ObjectId) Clone(Document doc, ObjectId id1, ObjectId id2)
	{
		using TransactionWrapper tw = doc.StartTransaction(true);
		Curve? pl1 = tw.GetObjectWrite<Curve>(id1, false);
		Curve? pl2 = tw.GetObjectWrite<Curve>(id2, false);
		Curve? plClone1 = (Curve)pl1.Clone();
		Curve? plClone2 = (Curve)pl2.Clone();
		tw.AppendNewToModelSpace(plClone1);
		tw.AppendNewToModelSpace(plClone2);
		return (plClone1.Id, plClone2.Id);
	}

	/// <summary>
	/// Lets the user adjust the polylines in a modal window.
	/// This must be called after the polylines are cloned.
	/// </summary>
	private static void AdjustPolylines(Document doc, ref ObjectId leftId, ref ObjectId rightId)
	{
		var source = ViewModels.SlopeView.AdjustPolylinesSource.Create(
			doc,
			leftId,
			rightId);

		// create modal window
		var vm = new AdjustPolylinesViewModel(source, doc);
		var view = new AdjustPolylinesView(vm);

		Application.ShowModalWindow(view);

		// The window edits through source, so the ids are read back after it closes and may differ
		// from the ones passed in.
		leftId = source.LeftId;
		rightId = source.RightId;
	}

	/// <summary>
	/// Main draw method
	/// </summary>
	/// <param name="doc">Drawing document</param>
	/// <param name="config">Configuration, null = default</param>
	/// <param name="drawFrom">Referent polyline, if null ask user</param>
	/// <param name="filter">Supply null to draw everything</param>
	/// <returns></returns>
	public static Path? Draw(Document doc,
		PathConfig? config = null,
		PathSectionSide? drawFrom = null,
		DrawFilter? filter = null)
	{
		// Without a config the defaults apply, but with diagnostics turned on, unlike a bare new
		// PathConfig.
		config ??= new PathConfig
		{
			DrawDiagnostics = true
		};

		// select polyline
		var polylineId1 = ObjectId.Null;
		var polylineId2 = ObjectId.Null;
		PathSectionSide? higherPolylineId = null;
		// Cancelling either pick or the higher-side prompt returns null before anything is cloned.
		if (!SelectPolylines(doc, ref polylineId1, ref polylineId2, ref higherPolylineId))
		{
			return null;
		}

		// clone polylines - modifications of Adjust
		(polylineId1, polylineId2) = Clone(doc, polylineId1, polylineId2);

		// adjust polylines - extensions
		AdjustPolylines(doc, ref polylineId1, ref polylineId2);

		// choose starting side
		PathSectionSide drawFromChoice;
		// A supplied side skips the prompt. Otherwise only the two keywords are accepted, and any
		// result other than left maps to Right.
		if (drawFrom.HasValue)
		{
			drawFromChoice = drawFrom.Value;
		}
		else
		{
			var pKeyOptions = new PromptKeywordOptions("Draw from polyline: ");
			pKeyOptions.AllowArbitraryInput = false;
			pKeyOptions.Keywords.Add("left");
			pKeyOptions.Keywords.Add("right");
			pKeyOptions.Keywords.Default = "left";
			PromptResult pKeyRes = doc.Editor.GetKeywords(pKeyOptions);
			if (pKeyRes.Status != PromptStatus.OK) return null;

			drawFromChoice = pKeyRes.StringResult == "left"
				? PathSectionSide.Left
				: PathSectionSide.Right;
		}

		// go draw
		return Draw(doc,
			polylineId1,
			polylineId2,
			config,
			drawFromChoice,
			higherPolylineId,
			filter);
	}

	/// <summary>
	/// Chooses the section type and height manager from the run-time type of both curves, which
	/// must be the same kind. Polyline3d needs no higher side; Polyline2d and lightweight Polyline
	/// throw NotSupportedException without one. A mixed pair, such as a Polyline with a Polyline2d,
	/// only prints a message and returns null.
	/// </summary>
	public static Path? Draw(Document doc,
		ObjectId leftId,
		ObjectId rightId,
		PathConfig config,
		PathSectionSide drawFrom,
		PathSectionSide? higherSide = null,
		DrawFilter? filter = null,
		bool drawOnHeight0 = false)
	{
		using TransactionWrapper tw = doc.StartTransaction(true);
		var builderService = new SectionBuilderService();
		
		Curve? left = tw.GetObjectRead<Curve>(leftId);
		Curve? right = tw.GetObjectRead<Curve>(rightId);
		
		IHeightSectionManager? heightManager = null;

		TransactionMediator entitiesManager = new TransactionMediator();

		List<PathSection> sections = new List<PathSection>();
		// Because the token is declared with using var, it lives until the method returns and so
		// also spans the redraw loop. The following braces only group statements.
		using var tokenCreation = entitiesManager.GetToken(tw);
		{
			if (left is Polyline3d p3d_1 && right is Polyline3d p3d_2)
			{
				heightManager = new HeightManager3d();
				sections = builderService.Execute(entitiesManager, p3d_1, p3d_2);
			}
			else if (left is Polyline2d p2d1 && right is Polyline2d p2d2)
			{
				if (higherSide == null) throw new NotSupportedException("Higher side for Polyline2d must be set.");

				heightManager = new HeightManager2dAlternating(higherSide == PathSectionSide.Left
					? leftId
					: rightId);
				sections = builderService.Execute(entitiesManager, p2d1, p2d2);
			}
			else if (left is Polyline p1 && right is Polyline p2)
			{
				if (higherSide == null) throw new NotSupportedException("Higher side for Polyline must be set.");
				heightManager = new HeightManager2dAlternating(higherSide == PathSectionSide.Left
					? leftId
					: rightId);
				sections = builderService.Execute(entitiesManager, p1, p2);
			}
			else
			{
				doc.Editor.WriteMessage("Objects must be of same type!\n");
				return null;
			}
		}

		var path = PathBuilderService.Create(sections, entitiesManager);
		// Reached only after one of the three branches set heightManager; the mixed case has
		// already returned.
		heightManager.SetHigherSection(path.Sections);

		// create section entities
		foreach (PathSectionWrapper section in path.Sections)
		{
			RedrawSection(doc, section, config, drawFrom, filter, drawOnHeight0);
		}

		return path;
	}

	/// <summary>
	/// Redraws one section from the chosen side. Calling it again replaces the section's earlier
	/// entities, because Replace disposes them. The steps run in this order: calculation, point
	/// adjustment, short-line drawing, then post-processing of the filtered results.
	/// </summary>
	public static void RedrawSection(
		Document doc,
		PathSectionWrapper section,
		PathConfig config,
		PathSectionSide drawFrom,
		DrawFilter? filter = null,
		bool drawOnHeight0 = false)
	{
		// A null filter becomes an empty DrawFilter, which draws every point.
		filter = filter ?? new DrawFilter();

		using TransactionWrapper tw = doc.StartTransaction(true);
		using var tokenRedraw = section.TransactionManager.GetToken(tw);
		{
			var calcService = new IntersectionsCalculationService();

			var entities = new SectionEntities(doc) { CalculatedFrom = drawFrom };
			var results = calcService.CalculateFor(tw,
				config.LineStep,
				section.Section,
				drawFrom,
				entities,
				config.DrawDiagnostics);
			// Stored right after calculation, so whatever the calculation added to entities is
			// owned by the wrapper from here on.
			section.Replace(entities);

			var adjustService = new LineAdjustService(tw, section.Section, drawFrom, entities);
			adjustService.ProcessPoints(results);
			adjustService.Dispose();

			var drawerService = new LineDrawerService(tw, config, entities, section.Section);
			// For example, drawFrom Left with HigherPolyline Left gives true; any other pair gives
			// false.
			var isDrawFromHigher = drawFrom == section.HigherPolyline;

			drawerService.DrawShortLines(results, isDrawFromHigher, filter, drawOnHeight0);

			// Uses the shared Current chain, so every redraw in the process runs the same
			// registered processors.
			PostCalculationService.Current.Apply(section.Section, results, entities, filter);
		}
	}

	/// <summary>
	/// Returns false as soon as any prompt is cancelled. Ids are set as each pick succeeds, so a
	/// false result can leave the left id filled.
	/// </summary>
	private static bool SelectPolylines(
		Document doc,
		ref ObjectId leftPolylineId,
		ref ObjectId rightPolylineId,
		ref PathSectionSide? higherPolyline)
	{
		var petoL = new PromptEntityOptions("Select Left polyline:");
		petoL.SetRejectMessage("Not a polyline!");
		petoL.AddAllowedClass(typeof(Polyline), true);
		petoL.AddAllowedClass(typeof(Polyline2d), true);
		petoL.AddAllowedClass(typeof(Polyline3d), true);

		var leftPlRes = doc.Editor.GetEntity(petoL);
		if (leftPlRes.Status != PromptStatus.OK) return false;

		leftPolylineId = leftPlRes.ObjectId;

		// The same options, with the same allowed classes, are reused for the right pick; only the
		// prompt text changes.
		petoL.Message = "Select Right polyline:";
		var rightPlRes = doc.Editor.GetEntity(petoL);
		if (rightPlRes.Status != PromptStatus.OK) return false;

		rightPolylineId = rightPlRes.ObjectId;

		// do the polylines require ask for higher polyline?
		var askHigher = false;
		using (TransactionWrapper tw = doc.StartTransaction())
		{
			Entity? pl1 = tw.GetObjectRead<Entity>(leftPolylineId);
			Entity? pl2 = tw.GetObjectRead<Entity>(rightPolylineId);

			// default for 2d or 0 height
			if (pl1 is Polyline2d
				|| pl2 is Polyline2d
				|| pl1 is Polyline
				|| pl2 is Polyline)
			{
				askHigher = true;
			}
		}

		// The prompt runs when either curve is a Polyline2d or lightweight Polyline; only two
		// Polyline3d curves skip it and leave higherPolyline null.
		if (askHigher)
		{
			var pKeyOptions = new PromptKeywordOptions("Select higher polyline: ");
			pKeyOptions.AllowArbitraryInput = false;
			pKeyOptions.Keywords.Add("left");
			pKeyOptions.Keywords.Add("right");
			pKeyOptions.Keywords.Default = "left";
			PromptResult pKeyRes = doc.Editor.GetKeywords(pKeyOptions);
			if (pKeyRes.Status != PromptStatus.OK) return false;

			higherPolyline = pKeyRes.StringResult == "left"
				? PathSectionSide.Left
				: PathSectionSide.Right;
		}
		else
		{
			higherPolyline = null;
		}

		return true;
	}
}
