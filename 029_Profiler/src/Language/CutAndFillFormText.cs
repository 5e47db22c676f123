/*
 * Static English captions for the cut and fill form. The loader overwrites each one when the
 * language file has a CutAndFillFormText entry for that field and the chosen language.
 */
namespace Profiler.Language
{
    public class CutAndFillErrorMessages : ErrorMessagesBase
    {
    }

    public class CutAndFillFormText : TextBase
    {
        static public string
LBFillFill = "Fill - Fill",
LBFillCut = "Fill - Cut",
LBCutFill = "Cut - Fill",
LBCutCut = "Cut - Cut",
BTBrowse = "Browse",
LBLeftCondition = "Left Condition",
LBRightCondition = "Right Condition",
LBRecentConstruction = "Recently use constructions",
BTToFillFill = "To Fill - Fill",
BTToFillCut = "To Fill - Cut",
BTToCutFill = "To Cut - Fill",
BTToCutCut = "To Cut - Cut",
DGVFolder = "Folder",
DGVFile = "File",
BTApply = "Apply",
BTCancel = "Cancel",
FormName = "Cut and Fill",
BTOpen = "Open"
    ;
    }
}
