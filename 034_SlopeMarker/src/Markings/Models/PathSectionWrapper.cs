/*
 * Wraps a PathSection with the entities last drawn for it, the side marked as higher and the
 * transaction mediator. Replace disposes the previous entities before storing new ones, so each
 * redraw leaves one set owned here.
 */
using SlopeMarker.Markings.Models.Core;
using System;

namespace SlopeMarker.Markings.Models;
internal class PathSectionWrapper : IDisposable
{
    /// <summary>
    /// Entities, current PathSection was using for display
    /// </summary>
    public SectionEntities? CreatedEntities { get; private set; }

    public PathSection Section { get; private set; }

    public PathSectionSide HigherPolyline { get; set; }

    public TransactionMediator TransactionManager { get; }

    public PathSectionWrapper(PathSection section, TransactionMediator transactionManager)
    {
        Section = section;
        TransactionManager = transactionManager;
    }

    public void Replace(SectionEntities entities)
    {
        CreatedEntities?.Dispose();
        CreatedEntities = entities;
    }

    public void ClearSectionEntities()
    {
        CreatedEntities?.Dispose();
        CreatedEntities = null;
    }

    /// <summary>
    /// Only the section is released here; CreatedEntities stays, and Path.Dispose calls
    /// ClearSectionEntities first when they must go.
    /// </summary>
    public void Dispose()
    {
        Section.Dispose();
        Section = null!;
    }
}
