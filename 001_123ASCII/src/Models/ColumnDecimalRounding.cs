/*
 * Rewrites numeric cells of the loaded table in place so each configured column shows a fixed
 * number of decimal places. Point masks are left alone. Every non-comment row is visited. For each
 * attribute of the mask's group or groups that has a decimal count, the cell in that attribute's
 * column is reformatted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace _123ASCII.Models
{
    internal class ColumnDecimalRounding
    {
        public static void ApplyDecimalPlaces(_123ASCIIController ascii, MaskController mask)
        {
            if (mask.Type == MaskType.POINT) return;

            var table = ascii.GetTable();
            var commentMask = ascii.GetCommentMask();

            for (int r = 0; r < table.Count; r++)
            {
                if (commentMask[r]) continue;

                var row = table[r];

                // SINGLE uses only the mask's one group, and MULTIPLE uses every group in the
                // list.
                IEnumerable<Group> groups = null;
                switch (mask.GroupBlock)
                {
                    case BlockGoup.SINGLE:
                        groups = new Group[] { mask.SingleGroup };
                        break;
                    case BlockGoup.MULTIPLE:
                        groups = mask.Groups.ToArray();
                        break;
                }

                foreach (Group group in groups)
                {
                    foreach (MyAttribute attr in group.GetAttributes())
                    {
                        // A count of -1 means the attribute has no decimal count, so the cell
                        // keeps its text.
                        if (attr.DecimalPlaces == -1) continue;

                        int col = attr.Column;
                        // Rows can be shorter than the column index, so such rows are skipped for
                        // that attribute.
                        if (col < 0 || col >= row.Count) continue;

                        // A cell is rewritten only if it parses as an invariant-culture float.
                        // Text cells stay unchanged.
                        if (double.TryParse(row[col], NumberStyles.Float, CultureInfo.InvariantCulture,
                                            out double val))
                        {
                            // With DecimalPlaces 2 the format is "0.00", so "3.14159" becomes
                            // "3.14" and "7" becomes "7.00".
                            row[col] = val.ToString("0." + new string('0', attr.DecimalPlaces),
                                                     CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }
    }
}
