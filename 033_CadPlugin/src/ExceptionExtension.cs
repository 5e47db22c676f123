/*
 * Formats an exception as its message followed by one tab-indented "key : value" line per Data
 * entry, without inner exceptions.
 */
using System;
using System.Text;

public static class ExceptionExtension
{
    public static string ToStringData(this Exception e) 
    {
        var sb = new StringBuilder();

        sb.AppendLine(e.Message);

        foreach (System.Collections.DictionaryEntry item in e.Data)
            sb.AppendLine($"\t{item.Key} : {item.Value}");

        return sb.ToString();
    }
}
