/*
 * Builds points and line connections from the controller's table in two passes that skip comment
 * rows. The first pass turns each row into a point and, when connections are used, maps each point
 * name to its row. The second pass reads the connection column. '+' links the row to the next data
 * row, '-' links the previous data row to this one, a known point name links to that point's row,
 * and "d+" or "d-" opens a block.
 */
using System.Windows.Forms;
using System.Globalization;

namespace _123ASCII;

public class LineConnectionDataCreator
{
	public static bool GetData(_123ASCIIController ascii, MaskController mask, bool useLineConnection)
	{
		LineConnectionData lineConnectionData = new();

		var success = true;
		Dictionary<string, int> pointsDict = new();

		// A coordinate that the mask marks as absent gets -1, and the parsing below turns that
		// into 0.0.
		int x = mask.XIs0 ? -1 : mask.XCoordinate;
		int y = mask.YIs0 ? -1 : mask.YCoordinate;
		int z = mask.ZIs0 ? -1 : mask.ZCoordinate;
		int nr = mask.LineConnectionSettings.PointNameColumnIndex;
		int lineConnectionSequenceIndex = mask.LineConnectionSettings.ConnectionPointColumnIndex;
		List<bool> commentMask = ascii.GetCommentMask();
		int lineIndex = -1;
		foreach (List<string> line in ascii.GetTable())
		{
			lineIndex++;
			if(commentMask[lineIndex]) continue;

			string pointName = nr >= 0 ? line[nr].Trim() : "";

			// Parsing uses the invariant culture with thousands separators, so "1,234.5" gives
			// 1234.5. An absent column or text that cannot be parsed gives 0.0.
			double xc = x == -1 || !double.TryParse(line[x], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double xv) ? 0.0 : xv;       //For developmental purposes the 0-coordinate may be missing in the Ascii file
			double yc = y == -1 || !double.TryParse(line[y], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double yv) ? 0.0 : yv;

			double zc = 0.0;
			if (z != -1 && !double.TryParse(line[z], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out zc))
			{
				zc = 0.0;
			}

			SinglePoint singlePoint = new(lineIndex, pointName, xc, yc, zc);

			lineConnectionData.Add(singlePoint);

			if(!useLineConnection) continue;

			// With no name column every name is empty, so the second data row already counts as a
			// duplicate. Once success is false, the message is not shown again.
			if(pointsDict.ContainsKey(pointName) || !success)
			{
				//When the point name is used for a change of the connection sequence and the point is identical with a point name in the Ascii data table
				//the pointname appears twice in the dictionary, which shouldn't happen otherwise
				if(success) MessageBox.Show("Point name already exists!");
				success = false;
			}
			else pointsDict.Add(pointName, lineIndex);
		}
		bool startOfSequenceSingleLine = false;
		bool startOfSequenceBlock = false;
		int lastIndex = -1;
		int lastLastIndex = -1;
		BlockDirection blockDirection = BlockDirection.FROM_POINT_1;
		SingleLine sl = null;
		lineIndex = -1;
		bool lastLineWasBlock = false;

		if (useLineConnection)
		{
		
			try
			{
				// A duplicate name jumps to the catch, which also shows the column error.
				if(!success) throw new FormatException();
				foreach (List<string> line in ascii.GetTable())
				{
					lineIndex++;

					if(commentMask[lineIndex]) continue;

					lastLineWasBlock = startOfSequenceBlock;
					if(startOfSequenceBlock)
					{
						startOfSequenceBlock = false;
						// The block takes the row before the 'd' row, the current row and the 'd'
						// row itself.
						sl = new SingleLine(lastLastIndex, lineIndex, lastIndex, blockDirection);
					}

					if(startOfSequenceSingleLine)
					{
						startOfSequenceSingleLine = false;
						sl = new SingleLine(lastIndex, lineIndex);
					}

					string conn = line.Count > lineConnectionSequenceIndex ?line[lineConnectionSequenceIndex].Trim() : "";
					if(!string.IsNullOrEmpty(conn))
					{
						char c = conn[0];
						if(c == '+')
						{
							startOfSequenceSingleLine = true;
						}
						else if(c == '-')
						{
							// Line Connection End	
							if (!lastLineWasBlock) sl = new SingleLine(lastIndex, lineIndex);
						}
						else if(pointsDict.ContainsKey(conn))
						{
							int i2 = pointsDict[conn];
							sl = new SingleLine(lineIndex, i2);
						}
						else if(conn.Length == 2)
						{
							char indicatorChar = conn[1];

							if(c != 'd') throw new FormatException();

							if (indicatorChar == '+' || indicatorChar == '-')
							{
								startOfSequenceBlock = true;

								if (indicatorChar == '+') blockDirection = BlockDirection.FROM_POINT_1;
								else blockDirection = BlockDirection.FROM_POINT_2;

								// Drops a line that a preceding '+' row opened; the block line is
								// built on the next row instead.
								sl = null;
							}
							else throw new FormatException();
						}
						else throw new FormatException();
					}
					if(sl != null)
					{
						// An endpoint of -1 means no earlier data row existed, such as a '-' on
						// the first data row.
						if(sl.Point1Index == -1 || sl.Point2Index == -1) throw new FormatException(); 

						if(mask.LineConnectionSettings.IsLineConnectionUsed) sl.GroupName = ascii.GetTable()[sl.Point1Index][mask.SelectedGroupingColumn];
						lineConnectionData.Add(sl);
						sl = null;
					}
					// Comment rows never get here, so these two hold the last two data rows.
					lastLastIndex = lastIndex;
					lastIndex = lineIndex;
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Problem mit der Spalte für die Linienverbindungen");
				success = false;
			}
		}
		// Points and lines added before a failure are stored even when false is returned.
		ascii.SetLineData(lineConnectionData);
		return success;
	}
}
