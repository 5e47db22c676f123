/*
 * Holds the key names and type descriptions used in extension dictionaries of hatch-toolbar
 * objects. ObjectGroupTypeDescription stores one of the Description values, the Link keys store
 * object ids that tie an area polyline, its hatch, its attribute text, the attribute hatch and the
 * attribute polyline together, and TableId stores table names. Changing a value hides data already
 * saved under the old key.
 */
namespace CadPlugin.HatchToolbars;
public class ExtensionDictionaryEntries
{
    public ExtensionDictionaryEntries() { }

    #region Entries
    public static readonly string ObjectPersonalId = "TALNORIO_HT_PersonalHandle";
    public static readonly string ObjectGroupTypeDescription = "TALNORIO_HT_GroupObject";
    /// <summary>
    /// ExportToXML accepts an entity only when its group description equals this value.
    /// </summary>
    public static readonly string DescriptionAreaPolyline = "AreaPolyline"; 
    public static readonly string DescriptionAreaHatch = "AreaHatch";
    public static readonly string DescritptionAttributePolyline = "AttPolyline";
    public static readonly string DescriptionAttributeHatch = "AttHatch";
    public static readonly string DescriptionAttributeText = "AttText";
     

    public static readonly string AttributePrefix = "TALNORIO_HT_AttPrefix";
    public static readonly string AttributeSuffix = "TALNORIO_HT_AttSuffix";
    public static readonly string AttributeCurrentText = "TALNORIO_HT_AttCurrText";

    //ObjectIds
    public static readonly string AttributeTextLinkId = "TALNORIO_HT_AttText_Link";
    public static readonly string AttributeHatchLinkId = "TALNORIO_HT_AttHatch_Link";
    public static readonly string AttributePolylineLinkId = "TALNORIO_HT_AttPoly_Link";
    public static readonly string AreaPolylineLinkId = "TALNORIO_HT_AreaPoly_Link";
    public static readonly string AreaHatchLinkId = "TALNORIO_HT_AreaHatch_Link";

    public static readonly string TableId = "TALNORIO_HT_Table";
    #endregion
}
