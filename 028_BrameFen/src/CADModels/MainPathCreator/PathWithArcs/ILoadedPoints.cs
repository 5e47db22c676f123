namespace BrameFen.CADModels.MainPathCreator.PathWithArcs
{
    /// <summary>
    /// Marks the points loaded for one path piece (shaft, pipe, fake shaft).
    /// </summary>
    public interface ILoadedPoints
    {
    }
}
