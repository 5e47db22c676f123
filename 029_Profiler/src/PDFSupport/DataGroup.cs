/*
 * Four named data groups for PDF support, in this declared order.
 */
namespace Profiler.PDFSupport
{
    public enum DataGroup
    {
        BoschungLinks,
        FahrbahnLinks,
        FahrbahnRechts,
        BoschungRechts
    }
}
