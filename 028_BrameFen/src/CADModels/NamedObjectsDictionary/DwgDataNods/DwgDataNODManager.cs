/*
 * Builds the tree of section objects that map the drawing's stored data, rooted at a DwgDataNOD
 * placed under the given dictionary, and hands out sections by type. The constructor builds the
 * whole tree at once, so GetSection can be used right after construction.
 */
using BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods.Labels;
using BrameFen.CADModels.Labels;
using BrameFen.CADModels.AttributeSettings;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;



namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
    public class DwgDataNODManager
    {
        SectionNOD Root;
        Document doc;
        ObjectId networkDictionary;

        public DwgDataNODManager(Document doc, ObjectId networkDictionary)
        {
            this.doc = doc;
            this.networkDictionary = networkDictionary;
            Initialize();
        }

        void Initialize()
        {
            // Root's parent is the caller's networkDictionary id; the labels section groups seven
            // label sections, and four further sections hang directly off Root.
            Root = new DwgDataNOD(doc, networkDictionary);

            LabelsNOD labelsNOD = new LabelsNOD(doc);
            Root.AddChild(labelsNOD);
            labelsNOD.AddChild(new PipeLabelsNOD(doc));
            labelsNOD.AddChild(new ShaftLabelsNOD(doc));
            labelsNOD.AddChild(new ConnectionPipesLabelsNOD(doc));
            labelsNOD.AddChild(new ConnectionPipesAPLabelsNOD(doc));
            labelsNOD.AddChild(new ConnectionPipesStationLabelsNOD(doc));
            labelsNOD.AddChild(new ConnectionStartShaftLabelsNOD(doc));
            labelsNOD.AddChild(new KHNeuBlocksLabelsNOD(doc));

            Root.AddChild(new ShaftAttributesNod(doc));
            Root.AddChild(new DrawingSettingsNOD(doc));
            Root.AddChild(new NetworkLineNOD(doc));
            Root.AddChild(new AxisSettingsNod(doc));
        }

        /// <summary>
        /// Lookup is delegated to Root's GetSection over the tree built in Initialize.
        /// </summary>
        public T GetSection<T>() where T : SectionNOD => Root.GetSection<T>();
    }
}
