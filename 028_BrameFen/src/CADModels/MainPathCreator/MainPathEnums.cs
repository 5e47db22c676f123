/*
 * Lists the attribute pairs a main path can be built from and the shaft point layouts a network
 * can use.
 */
namespace BrameFen.CADModels.MainPathCreator
{
    public enum AttributeCombination
    {
        DmpSmp,
        DmpDepth,
        SmpDepth
    }

    public enum NetworkShaftPoints
    {
        SingleSMP,
        DoubleSMP,
        RAP,
        DoubleSMP_RAP,
        DoubleRAP_SMP
    }
}
