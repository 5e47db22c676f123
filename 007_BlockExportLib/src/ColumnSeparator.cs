/// <summary>
/// Holds the separator text placed between exported columns; the value is stored as given,
/// including null.
/// </summary>
public class ColumnSeparator
{
    //better would be wrapper class for separator, this is simple

    private string _separator;

    public string GetSeparator()
    {
        return _separator;
    }

    public ColumnSeparator(string separator)
    {
        _separator = separator;
    }
}
