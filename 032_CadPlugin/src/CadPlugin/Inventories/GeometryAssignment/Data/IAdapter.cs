/*
 * Adapter contract exposing a display name, the linked CAD object ids, and three flags for CAD
 * object, geometry and Isybau geometry assignment.
 */
using System.Collections.Generic;

using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.GeometryAssignment.Data;

public interface IAdapter
{
    string Name { get; }

    IEnumerable<Teigha.DatabaseServices.ObjectId> GetAssociatedObjectIds();

    bool IsCadObjectAssigned { get; }
    bool IsGeometryAssigned { get; }
    bool IsybauGeometryExists { get; }
}
