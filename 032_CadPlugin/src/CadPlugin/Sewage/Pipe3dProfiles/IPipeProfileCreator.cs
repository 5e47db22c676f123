using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles
{
    /// <summary>
    /// Builds the cross-section entities of one pipe profile type.
    /// </summary>
    public interface IPipeProfileCreator
    {
        bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities);

        double GetBaseTotalWidth(PipeParameters pipeParameters);
    }
}
