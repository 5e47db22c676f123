/*
 * ActionSelect sets Provider.Instance.Displayed to one of the two DisplayedOptions; ProgramType
 * has three values.
 */
using Format066Holder;

namespace Profiler
{
    public enum DisplayedOptions { LEVELLINES, CONSTRUCTION }
    public enum ProgramType { AUTOCAD, BRICSCAD, ZWCAD}

}
