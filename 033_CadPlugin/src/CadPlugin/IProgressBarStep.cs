/*
 * Contract for work that is carried out one iteration per call.
 */
namespace CadPlugin
{
    internal interface IProgressBarStep
    {
        void PerformIteration();
    }
}
