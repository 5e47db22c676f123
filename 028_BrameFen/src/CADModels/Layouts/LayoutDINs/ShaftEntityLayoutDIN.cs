/*
 * Shaft entity for the DIN layout whose drawing members have empty bodies. IsDrawn is fixed to
 * false, so GetEntities always returns an empty ElementEntities, and Refresh, RefreshColors and
 * DeleteFromDrawing create, change or erase no CAD objects.
 */
using BrameFen.CADModels.Layouts.Entities;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.Layouts.LayoutDINs;

internal class ShaftEntityLayoutDIN : ShaftEntity
{
    public bool IsDrawn =>
        false;

    public ShaftEntityLayoutDIN(int shaftId, LayoutHelper helper) : base(shaftId, helper)
    { }

    public void SetExisting()
    {


    }

    public override void DeleteFromDrawing()
    {


    }

    public override void Refresh(SewageElements.Shaft sh)
    {



    }

    public override void RefreshColors(SewageElements.Shaft s)
    {
        
    }

    public override ElementEntities GetEntities(int id)
    {
        var entitiess = new ElementEntities();

        if (IsDrawn)
        {

        }

        return entitiess;
    }
}
