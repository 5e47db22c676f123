/*
 * Tracks the ObjectIds of entities drawn for a section in three lists (ordinary, diagnostic and
 * post-drawn) and erases all of them when disposed, so a using block removes everything it
 * recorded. Add and AddDiagnostic accept either an Entity, whose Id is stored, or an ObjectId.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;

namespace SlopeMarker.Markings.Models;

/// <summary>
/// Holds entities and ensures and erases drawn at the end using dispose pattern.
/// </summary>
internal class SectionEntities : IDisposable
{
	public Document Document { get; }

	public List<string> DiagnosticLayers { get; } = new List<string>();

	public PathSectionSide CalculatedFrom { get; set; }

	private List<ObjectId> objectsIds { get; } = new List<ObjectId>();
	private List<ObjectId> diagnosticObjectsIds { get; } = new List<ObjectId>();
	private List<ObjectId> postDrawnObjectsIds { get; } = new List<ObjectId>();

	public IReadOnlyList<ObjectId> ObjectsIds => objectsIds;
	public IReadOnlyList<ObjectId> DiagnosticObjectsIds => diagnosticObjectsIds;
	public IReadOnlyList<ObjectId> PostDrawnObjectsIds => postDrawnObjectsIds;

	public SectionEntities(Document doc)
	{
		this.Document = doc;
	}

	public void Add(Entity e)
	{
		Add(e.Id);
	}

	public void AddDiagnostic(Entity e)
	{
		AddDiagnostic(e.Id);
	}

	public void Add(ObjectId id)
	{
		objectsIds.Add(id);
	}

	public void AddDiagnostic(ObjectId id)
	{
		diagnosticObjectsIds.Add(id);
	}

	public void AddPostDrawn(ObjectId id)
	{
		postDrawnObjectsIds.Add(id);
	}

	public void Dispose()
	{
		// Dispose opens its own transaction from the document and opens each recorded id for
		// write; erasure runs ordinary first, then diagnostic, then post-drawn.
		using var tw = Document.StartTransaction(true);
		foreach (var path in objectsIds.Concat(diagnosticObjectsIds).Concat(postDrawnObjectsIds))
		{
			var e = tw.GetObjectWrite<Entity>(path);
			e.Erase();
		}
	}
}
