/*
 * Holds the drawing context for one network that its layout entities share: the document, network
 * id, XData manager, settings, layout dictionary id and layer name. It also holds a color source,
 * built once from the settings. DeleteLayer removes whatever layer LayerName names at call time.
 * The GetColor overloads pass pipes and shafts to the color source.
 */
using BrameFen.SewageElements;
using CadPlugin.Common;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Colors;

namespace BrameFen.CADModels.Layouts;

internal class LayoutHelper
{
        
    public Document Doc { get; }
    public int NetworkId { get; }
    public EntityDataManager XData { get; }
    public ILayoutSettings Settings { get; }
    public ObjectId LayoutDBDictionaryId { get; }
    public string LayerName { get; set; }

    private LayoutColorSource ColorSource { get; }

    public LayoutHelper(Document doc, int networkId, string layerName, EntityDataManager xData, ILayoutSettings settings, ObjectId layoutDBDic)
    {

        Doc = doc;
        NetworkId = networkId;
        XData = xData;
        Settings = settings;
        LayoutDBDictionaryId = layoutDBDic;
        LayerName = layerName;

        ColorSource = new LayoutColorSource(settings);
    }

    public void DeleteLayer()
    {
        CADLayerHelper.DeleteLayers(Doc.Database, [LayerName]);
    }

    public Color GetColor(Pipe p) => ColorSource.GetColor(p);
    public Color GetColor(Shaft s) => ColorSource.GetColor(s);

}
