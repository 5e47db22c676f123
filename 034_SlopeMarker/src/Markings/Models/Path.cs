/*
 * Holds the wrapped sections of one drawn path and the mediator they share. Dispose disposes each
 * section and empties the list; with keepEntities false it first removes the entities each section
 * drew.
 */
using SlopeMarker.Markings.Models.Core;
using System.Collections.Generic;

namespace SlopeMarker.Markings.Models;

internal class Path
{
    public TransactionMediator TransactionMediator { get; }

    public List<PathSectionWrapper> Sections { get; } = [];

    public Path(TransactionMediator transactionMediator)
    {
        TransactionMediator = transactionMediator;
    }

    public void Dispose(bool keepEntities = true)
    {
        foreach (var section in Sections)
        {
            if (!keepEntities)
            {
                section.ClearSectionEntities();
            }

            section.Dispose();
        }

        Sections.Clear();
    }
}
