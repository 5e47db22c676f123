using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.SewageColors;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.Networks.NetworkItems;
using System.ComponentModel;

namespace BrameFen.Views.KSoptModels
{

    /// <summary>
    /// Represents all commands
    /// </summary>
    public enum NetworkCommand
    {
        // Shaft
        [Description("Anfangschacht hinzufügen")]
        AddShaftStart,         // Add to start
        /// <summary>
        /// Each Description is the German text shown for the command in the interface.
        /// </summary>
        [Description("Anfangsanlagegruppe hinzufügen")]
        AddShaftStartBlock,    // Add block to start
        [Description("Endschacht hinzufügen")]
        AddShaftEnd,           // Add to end
        [Description("Endanlagegruppe hinzufügen")]
        AddShaftEndBlock,      // Add block to end

        // Longitudinal section
        [Description("L.-Schnitt Grafik anzeigen")]
        ManageLS,
        [Description("Hinweistext Aktualisierung")]
        RefreshLS,
        [Description("Geländehöhen aktualisieren")]
        RefreshTerrainFromAxis,

        // Network
        [Description("Netz am Ende anhängen...")]
        AppendNetwork,
        [Description("Netz zu dem Anfang anhängen...")]
        PrependNetwork,
        [Description("Name ändern")]
        Rename,
        [Description("Netz löschen")]
        DeleteNetwork,
        [Description("Hausanschlüsse hinzufügen")]
        AddConnections,
        [Description("Hausanschlüsse löschen")]
        DeleteConnection,

    }


    /// <summary>
    /// Used to disable PipeCommand while Shaft is visible, and opposite
    /// </summary>
    public enum ContextCommand 
    {
        [Description("Alle Haltungen")]
        ToAllPipes,
        [Description("Alle Schächte")]
        ToAllShafts,
        [Description("Verbundene Haltungen")]
        ToNextPipes,
        [Description("Verbundene Schächte")]
        ToNextShafts
    }

    public enum PipeCommand
    {
        // Shaft
        [Description("Teilen")]
        Split,            // Splits pipe at given s, adds shaft. First pipe is selected when command is invoked
        // Network
        [Description("Nachfolgende Haltungen löschen")]
        DeleteDownstream,
        [Description("Vorgehende Haltungen löschen")]
        DeleteUpstream,
        /// <summary>
        /// AddConnection has no Description, so it shows no German text of its own.
        /// </summary>
        AddConnection,
        [Description("Hausanschluss löschen")]
        DeleteConnection,
        [Description("Editieren")]
        Edit,
        [Description("HP hinzufügen")]
        AddLHP,
        [Description("Zusätzliches HP löschen (HP mit der kleinsten Zahl)")]
        MoveLHP,
        [Description("Punkt auswählen und HP hinzufügen\nMittlere HP und damit zugeörende Strecken löschen")]
        DeleteLHP
    }

    public enum ShaftCommand
    {
        /// <summary>
        /// The shaft is only moved along its own pipe.
        /// </summary>
        [Description("Verschieben")]
        Move,       // Allow to move shaft along it's pipe only
        [Description("Löschen")]
        Delete,

        [Description("Hausanschluss hinzufügen")]
        AddConnection,      
        [Description("Hausanschluss löschen")]
        DeleteConnection,
        [Description("Editieren")]
        Edit
    }

    /// <summary>
    /// Added for converting model properties - Attribute included in ValueProblemAttribute
    /// </summary>
    public enum ValueProblemType
    {
        None,       // Attribute not linked to the LS; Just converts ok
        Warning,
        Error
    }

    /// <summary>
    /// Drawing options that can be changed from the settings.
    /// </summary>
    public enum DrawCommand
    {
        DrawType,
        PipeColor,
        ShaftColor,
        DrawPipeLine,
        PipeDrawMode,
        TrackSelected,
        ZoomNetwork,
        Poly3d_SMP,
        ColorSource,
        ShaftAttributes,
        ConnectionShaftAttributes,
        SelectAxis     // Selects polyline - axis of the network
    }

    /// <summary>
    /// Import and export of network data in the Isybau standard.
    /// </summary>
    public enum IsybauCommand
    {
        Load,
        Save,
    }
}
