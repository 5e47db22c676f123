using Teigha.DatabaseServices;

namespace CadPlugin.Common.DxfConverters.DxfConverterEntities
{
    /// <summary>Converts one entity type to and from DXF group values.</summary>
    internal interface IDxfConverterEntity
    {
        TypedValue[] SaveEntity(TransactionWrapper tw, Entity e);
        Entity LoadEntity(TransactionWrapper tw, TypedValue[] v);
        void LoadToEntity(TransactionWrapper tw, TypedValue[] v, Entity e);
    }
}
