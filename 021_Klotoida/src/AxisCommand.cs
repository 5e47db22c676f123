namespace Klotoida
{
    /// <summary>
    /// Type of action that system should perform.
    /// </summary>
    public enum AxisCommandType
    {
        /// <summary>This item is used in initialization process</summary>
        NoAction,
        /// <summary>
        /// Commands after NoAction have no documentation; their numeric values follow declaration
        /// order, so inserting a member in the middle shifts every value after it.
        /// </summary>
        NewAxis,
        SelectAxis,
        DeleteAxis,
        /// <summary>Command occurs when user Adds entity to existing axis</summary>
        AddEntity,
        /// <summary>Command occurs when user Deletes entity to existing axis</summary>
        DeleteEntity,
        CreateClothoide,
        CreateEggClothoide,
        CreateArc,
        CreateVendeClothoide,
        Import,
        Export,
        ExportXml,
        ExportIdmvu,
        ExportPrint,
        CreateVerbundClothoide,
        RenameAxis,
        SetStartPoint,
        ReverseElements,
        ImportS40,
        ExportS40,
        ImportLandXML,
        ExportLandXml,
        ConvertLandXML
    }
}

namespace Klotoida.Axis
{
    /// <summary>
    /// The loader produces Line, Circle and Clothoide.
    /// </summary>
    public enum EntityType
    {
        Line,
        Circle,
        Clothoide,
        EggClothoide
    }
}
