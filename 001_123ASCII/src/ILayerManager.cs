/*
 * Contract for adding a named layer and checking whether one exists.
 */
namespace _123ASCII;
public interface ILayerManager
{
    void AddNew(string name);
    bool LayerExists(string name);

}
