/*
 * Groups the label sections under a "Labels" dictionary and fans Load and Save out to each child
 * section found with GetSection.
 */
using BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods.Labels;
using BrameFen.CADModels.Labels;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
    public class LabelsNOD : SectionNOD
    {
        public override string SectionName => "Labels";

        public LabelsNOD(Document doc) : base(doc)
        {

        }

        /// <summary>
        /// Calls Load on all seven label sections in turn; the KHNeu section receives only
        /// labels.KhNeuBlocks, the others the whole LabelManager.
        /// </summary>
        public void Load(LabelManager labels)
        {
            (GetSection<PipeLabelsNOD>()).Load(labels);
            (GetSection<ShaftLabelsNOD>()).Load(labels);
            (GetSection<ConnectionPipesLabelsNOD>()).Load(labels);
            (GetSection<ConnectionPipesAPLabelsNOD>()).Load(labels);
            (GetSection<ConnectionPipesStationLabelsNOD>()).Load(labels);
            (GetSection<KHNeuBlocksLabelsNOD>()).Load(labels.KhNeuBlocks);
            (GetSection<ConnectionStartShaftLabelsNOD>()).Load(labels);
        }

        /// <summary>
        /// Visits the same seven sections in the same order as Load, with the same KhNeuBlocks
        /// exception.
        /// </summary>
        public void Save(LabelManager labels)
        {
            (GetSection<PipeLabelsNOD>()).Save(labels);
            (GetSection<ShaftLabelsNOD>()).Save(labels);
            (GetSection<ConnectionPipesLabelsNOD>()).Save(labels);
            (GetSection<ConnectionPipesAPLabelsNOD>()).Save(labels);
            (GetSection<ConnectionPipesStationLabelsNOD>()).Save(labels);
            (GetSection<KHNeuBlocksLabelsNOD>()).Save(labels.KhNeuBlocks);
            (GetSection<ConnectionStartShaftLabelsNOD>()).Save(labels);
        }
    }
}
