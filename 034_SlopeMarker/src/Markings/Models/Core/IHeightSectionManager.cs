/*
 * Declares an operation over a list of wrapped path sections that sets a higher section and
 * returns nothing.
 */
namespace SlopeMarker.Markings.Models.Core
{
    internal interface IHeightSectionManager
    {
        void SetHigherSection(List<PathSectionWrapper> sections);
    }
}
