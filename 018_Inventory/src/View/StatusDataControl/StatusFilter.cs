namespace Inventory.View.StatusDataControl;

/// <summary>
/// Inspection date filter of the condition tab; no chosen years (months) means all of them.
/// </summary>
public class StatusFilter
{
    public static StatusFilter Instance { get; } = new StatusFilter();

    private HashSet<int> years;
    private HashSet<int> months;

    public bool ShowInProgressOnly { get; set; }

    public bool IsYearIncluded(int year) => years == null || years.Contains(year);
    public bool IsMonthIncluded(int month) => months == null || months.Contains(month);
    public void SetAllYears() => years = null;
    public void SetYears(int[] chosen) => years = new HashSet<int>(chosen);
    public void SetAllMonths() => months = null;
    public void SetMonths(int[] chosen) => months = new HashSet<int>(chosen);
}
