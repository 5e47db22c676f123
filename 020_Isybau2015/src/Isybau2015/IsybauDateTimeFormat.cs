/*
 * Two identically numbered date-format enums; the data classes use IsybauDateTimeFormat.
 */
namespace Isybau2015
{
	public enum DateTimeIsybauFormat
	{
		Date = 0,
		YearMonth = 1,
		Year = 2,
		Time = 3
	}

	public enum IsybauDateTimeFormat
	{
		Date = 0,
		YearMonth = 1,
		Year = 2,
		Time = 3
	}
}
