/*
 * Plain data carriers that describe a block-insertion job. BlockNameData is the naming scheme,
 * BlockCreationData is the ordered shaft list, and KBlockLayerNames is the layer each block kind
 * goes on, which is created through LayerManager before any insertion.
 */
using System.Collections.Generic;

namespace SewageCommands.KBlock
{
    public class BlockNameData
    {
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public int StartIndex { get; set; }
    }

    /// <summary>
    /// Shafts are drawn in list order, and the position of each shaft in the list sets its number
    /// in the shaft name.
    /// </summary>
    public class BlockCreationData
    {
        public BlockNameData Name { get; set; }
        public List<ShaftPoints> Shafts { get; } = new List<ShaftPoints>();
    }

    public class KBlockLayerNames
    {
        public string SMP { get; set; } = "123_KBlock_Schacht_SMP";
        public string SMP2 { get; set; } = "123_KBlock_Schacht_SMP";
        public string DMP { get; set; } = "123_KBlock_Schacht_DMP";
        public string RAP { get; set; } = "123_KBlock_Schacht_RAP";

        /// <summary>
        /// Needs to run before DrawBlocks assigns these layer names to block references.
        /// </summary>
        public void InitializeLayers(Bricscad.ApplicationServices.Document doc)
        {
            LayerManager.InitializeLayers(doc, SMP, SMP2, DMP, RAP);
        }
    }
}
