/*
 * Collects layer names and entity ids for a section, keeping debug items in separate lists from
 * the regular ones.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Models;

class SectionEntities
{
	public List<string> DebugLayers { get; } = new();
	public List<string> Layers { get; } = new();
	public List<ObjectId> DebugEntities { get; } = new();
    public List<ObjectId> Entities { get; } = new();
}
