/*
 * Holds the key and marker strings used to tag entities in their extension dictionaries and to
 * find linked objects, so that every writer and reader of that data uses the same spelling.
 */
namespace CadPlugin
{
    public class ExtensionDictionaryEntries
    {
        public static readonly string ObjectPersonalId = $"TALNORIO_LT_PersonalHandle";
        public static readonly string ObjectGroupTypeDescription = $"TALNORIO_LT_GroupObject";

        /// <summary>
        /// These are the values stored under ObjectGroupTypeDescription; the XML export accepts a
        /// picked entity only when it finds DescriptionAreaPolyline there.
        /// </summary>
        public static readonly string DescriptionAreaPolyline = "AreaPolyline";
        public static readonly string DescritptionAttributePolyline = "AttPolyline";
        public static readonly string DescriptionAttributeHatch = "AttHatch";
        public static readonly string DescriptionAttributeText = "AttText";

        public static readonly string AttributePrefix = "TALNORIO_LT_AttPrefix";
        public static readonly string AttributeSuffix = "TALNORIO_LT_AttSuffix";

        public static readonly string AttributeCurrentText = "TALNORIO_LT_AttCurrText";

        public static readonly string AttributeTextLinkId = "TALNORIO_LT_AttText_Link";
        public static readonly string AttributePolylineLinkId = "TALNORIO_LT_AttPoly_Link";
        public static readonly string AreaPolylineLinkId = "TALNORIO_LT_AreaPoly_Link";

        public static readonly string TableId = "TALNORIO_LT_Table";
    }
}
