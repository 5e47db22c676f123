namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    /// <summary>
    /// What a selection step may pick.
    /// </summary>
    public enum PointSelectionState
    {
        MainPoint,      // Select shafts and main points : LHP/RAP
        LhpPoint,       // Select only LHP points
        KmpPoint        // Select only KMP points
    }
}
