/*
 * Builds a positions manager from a fixed-column text file. The first two characters of each line
 * pick the record kind. Header records fill in project metadata, and code 11 records create groups
 * and subgroups, tracked in a dictionary. Code 21 records create a position under the matching
 * group, and the 22/23, 25 and 26 records after it attach price, title and description. The two
 * cursors groupSegment and dataSegment carry the current group and position from line to line, so
 * records have to appear in that order.
 */
using Inventory.Positions;
using Inventory.Positions.Definitions;
using MyExceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Models.Importing
{
	/// <summary>
	/// Imports positions from D8X files.
	/// </summary>
	internal class D8X
	{
		public static PositionsManager LoadFromFile(string fileName)
		{
			using FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			using var sr = new StreamReader(fs, Encoding.GetEncoding("iso-8859-1"));

			bool dependsOnPricing = false;
			PositionsManager mgr = new PositionsManager();

			int lineIndex = 0;
			SegmentNode groupSegment = null;
			SegmentData dataSegment = null;

			// Groups are keyed by their trimmed code (e.g. "01") and subgroups by group code plus
			// subgroup code (e.g. "0102"), so both levels share one lookup.
			Dictionary<string, SegmentNode> dictOfBranches = new Dictionary<string, SegmentNode>();

			while (!sr.EndOfStream)
			{
				var line = sr.ReadLine();

				line = FixEncodingIssues(line);
				lineIndex++;

				// Lines shorter than two characters have no record code and are skipped. The
				// Substring calls below still throw ArgumentOutOfRangeException if the line is too
				// short for their columns, e.g. shorter than 74 characters for the 72-column text
				// fields.
				if (line.Length < 2) continue;

				string start = line.Substring(0, 2);

				switch (start)
				{
					case "T1":  // Project Description line 1
						mgr.ProjectDescription += line.Substring(2, 72) + "\r\n";
						break;

					case "T9":  // Project Description line 9
						mgr.ProjectDescription += "\r\n";
						break;


					case "01":  // Service Info && Document creating date
						string st_info = line.Substring(2, 40).Trim();

						st_info = st_info.Trim();

						mgr.ServiceInfo = st_info;
						// The date sits in columns 42 to 49 as dd.MM.yy. If it does not parse,
						// ProjectDate keeps its previous value.
						var dateString = line.Substring(42, 8);
						if (DateTime.TryParseExact(dateString, "dd.MM.yy", 
							CultureInfo.CurrentCulture, DateTimeStyles.None, out var date))
							mgr.ProjectDate = date;
						break;

					case "02":  // project name
						string projectName = line.Substring(2, 72).TrimEnd();

						projectName = projectName.Trim();

						mgr.ProjectName = projectName;
						break;

					case "03":  // project purschaser
						string st03 = line.Substring(2, 72).TrimEnd();
						
						st03 = st03.Trim();

						mgr.PurchaserName = st03;
						break;

					case "04":  // company name
						string s04 = line.Substring(2, 72).TrimEnd();
						
						s04 = s04.Trim();

						mgr.CompanyName = s04;
						break;

					case "08":  // currency
						string s08 = line.Substring(2, 6).Trim();
						
						s08 = s08.Trim();

						mgr.Currency = s08;
						break;
					case "11": //spare position - Group
						// Padding a line of six or fewer characters lets Substring(2, 4) succeed
						// when the subgroup code is missing. For example, "1101" becomes "1101
						// ", giving q1 = "01" and an empty q2.
						string fixLine = (line.Length > 6) ? line : line + "    ";
						var groupAndSubgroup = fixLine.Substring( 2, 4 );
						var q1 = groupAndSubgroup.Substring( 0, 2 ).Trim();
						var q2 = groupAndSubgroup.Substring( 2, 2 ).Trim();

						if ( String.IsNullOrEmpty( q1 ) )
							throw new D8xFormatException( $"Group id (code 11) can not be empty! Line index: {lineIndex}" );

						SegmentNode next = null;

						if ( !dictOfBranches.ContainsKey( q1 ) )
						{
							next = new SegmentNode( q1, null );
							dictOfBranches.Add( q1, next );

							mgr.AddSegment( next );
						}
						next = dictOfBranches[ q1 ];
						groupSegment = next;

						// there is some code
						if ( !String.IsNullOrEmpty( q2 ) )
						{
							var branchCode = q1 + q2;

							SegmentNode nextNext = null;
							if ( !dictOfBranches.ContainsKey( branchCode ) ) 
							{
								// The subgroup is created with the group as its parent and added
								// to the group's children. Only top-level groups are passed to
								// mgr.AddSegment.
								nextNext = new SegmentNode( q2, next );
								next.AddChild( nextNext );
								dictOfBranches.Add( branchCode, nextNext );				
							}
							nextNext = dictOfBranches[ branchCode ];
							groupSegment = nextNext;   // group segment has the latest code
						}

						// Clearing the position cursor sends any following 26 records to this
						// group's description instead of the previous position's.
						dataSegment = null;
						break;

					case "12":      //spare position - Group:Description            
						if (groupSegment == null) throw new MyExceptions.NullReferenceException();
						string desc = line.Substring(2, 72).TrimEnd() ;

						groupSegment.Title += ( groupSegment.Title == "" ? "" : " " ) + desc;

						break;

					case "21":
						// Columns 2 to 9 hold the group, subgroup and position codes as 2, 2 and 4
						// characters. For example, "01020030" gives position "0030" under subgroup
						// "0102", while "0102" with the last four columns blank gives position
						// "02" directly under group "01".
						var posLineFix = (line.Length > 10) ? line : line + "          ";
						var chapterPositionNumbers = posLineFix.Substring(2, 8 );
						var num1 = chapterPositionNumbers.Substring(0, 2).Trim();
						var num2 = chapterPositionNumbers.Substring(2, 2).Trim();
						var num3 = chapterPositionNumbers.Substring(4, 4).Trim();

						if ( String.IsNullOrEmpty( num1 ) )
							throw new D8xFormatException( $"Group id (code 11) can not be empty! Line index: {lineIndex}" );

						int numLength = String.IsNullOrEmpty(num3) ? 2 : 3;

						SegmentNode next2 = null;

						// Group branch ////////////////////////////////
						if (!dictOfBranches.ContainsKey(num1))
						{
							// Positions under an undeclared group are skipped; their rows go to a
							// detached position, so they do not update the previous position.
							dataSegment = new SegmentData(num2, null);
							continue;
						}
						else next2 = dictOfBranches[num1];

						groupSegment = next2;
						SegmentNode parentSegment = next2;

						// SubGroup branch /////////////////////////////
						if (numLength > 2)  // if SubGropu is exist
						{
							var branchCode2 = num1 + num2;

							SegmentNode nextNext2 = null;
							if (!dictOfBranches.ContainsKey(branchCode2))
							{
								dataSegment = new SegmentData(num3, null);
								continue;
							}
							else nextNext2 = dictOfBranches[branchCode2];

							groupSegment = nextNext2;
							parentSegment = nextNext2;
						}

						dataSegment = new SegmentData( (numLength > 2) ? num3 : num2, parentSegment );
						parentSegment.AddChild(dataSegment);

						// Columns 23 to 33 hold the quantity in thousandths and columns 34 to 42
						// hold the unit, so "2500" becomes 2.5. A quantity that is not an integer
						// leaves Quantity at its default.
						var unitGroup = line.Substring(23, 20);
						var unitString = unitGroup.Substring( 11 ).Trim();
						var quantityString = unitGroup.Substring( 0, 11 ).Trim();

						if ( int.TryParse(quantityString, out int q3) )
						{
							dataSegment.Quantity = (double)q3 / 1000;
						}
						dataSegment.UnitOfMeasurement = unitString;
						
						break;

					case "22":
					case "23":
						if ( dataSegment == null )
							throw new D8xFormatException($"Prices row belong to no positions! At line {lineIndex}");

						// The first field (columns 12 to 22) is read in hundredths, so "12345"
						// gives 123.45. The second field (columns 24 to 35) is read in tenths, and
						// only when the first is not an integer. If neither parses the price
						// becomes 0, and a later 22 or 23 row overwrites an earlier one.
						var firstPriceString = line.Substring(12, 11).Trim();
						var secondPriceString = line.Substring(24, 12).Trim();
						double price = 0;
						if ( int.TryParse(firstPriceString, out int priceValue) )
							price = priceValue / 100d;
						else if ( int.TryParse(secondPriceString, out priceValue) )
							price = priceValue / 10d;
						dataSegment.UnitPrice = price;
						break;

					case "25":      // Long description for the last Po segment
						if ( dataSegment == null )
							throw new D8xFormatException($"No current segment data found! At line {lineIndex}");

						var s25 = line.Substring(2, 72).TrimEnd() ;

						// A 25 row replaces the title rather than appending to it, so only the
						// last such row is kept.
						dataSegment.Title = s25;
						break;

					case "26":
						string s26 = line.Substring(2, 72).TrimEnd() ;						

						// When no position is open, e.g. right after a code 11 record, the text
						// goes to the current group. If there is neither, the line is dropped.
						if ( dataSegment != null )
							dataSegment.Description += s26 + "\r\n";
						else if ( groupSegment != null )
							groupSegment.Description += s26 + "\r\n";
						break;
				}				
			}
			mgr.CheckAndFixStructure();

			return mgr;
		}

		/// <summary>
		/// Replaces each character whose code is a key in the table with the mapped letter and
		/// leaves all other characters alone. The string keeps its length, so the fixed column
		/// offsets still apply afterwards.
		/// </summary>
		private static string FixEncodingIssues(string s)
		{
			var dict_ = new Dictionary<int, char>()
			{
				{ 132, 'ä'},
				{ 148, 'ö'},
				{ 129, 'ü'},
				{ 225, 'ß'},

				{ 142, 'Ä'},
				{ 153, 'Ö'},
				{ 154, 'Ü'}
			};

			var buffer = s.ToArray();
			for (var i = 0; i < buffer.Length; i++)
			{
				var c = buffer[i];
				if (dict_.ContainsKey(c))
					buffer[i] = dict_[c];
			}
			return new string(buffer);
		}
	}

	class D8xFormatException : MyExceptions.Exception
	{
		public D8xFormatException(string msg) : base(msg)
		{
		}
	}
}
