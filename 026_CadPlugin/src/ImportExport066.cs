/*
 * Writes and reads the fixed-column "66" profile text for a list of TStation cross-sections, with
 * distances and coordinates stored as integer thousandths. SaveFile writes each station's
 * ground-level points in lines of up to four points, plus one crown line. LoadFileSimple reads
 * those columns back. It groups points first by distance into stations, then by line code into
 * lists that each start with a header point holding the code. LoadFileSpecific runs LoadFileSimple
 * and moves the lists coded 10, 20, 30 and 40 into each station's GL, COTR, PPREAS and PDREAS
 * data.
 */
using CadPlugin.Profilers;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Text;

namespace CadPlugin
{
    public static class ImportExport066
    {
        /// <summary>
        /// save 066 data file with right spacing
        /// </summary>
        /// <param name="stations">complete list of stations with all points</param>
        /// <param name="groundlevel">set to -1 if no ground level points were written</param>
        /// <param name="crownOfTheRoad">set to -1 if no crown of the road points were written</param>
        /// <returns>content for file</returns>
        public static string SaveFile(List<TStation> stations, ref int groundlevel,
            ref int crownOfTheRoad)
        {
            // The ref parameters are set to -1 only when no station wrote that kind of line;
            // otherwise they keep the value the caller passed in.
            bool GL = false;
            bool COTR = false;

            StringBuilder stringBuilder = new StringBuilder();
            foreach (TStation station in stations)
            {
                // The first station without ground-level points ends the loop, so that station and
                // every later station are left out of the output.
                if (station.NumberOfGLPoints <= 0)
                    break;

                GL = true;

                // This is the rounded-up quotient for four points per line: 6 points give 1 + 1 =
                // 2 lines, holding points 0–3 and 4–5, while 8 points give exactly 2.
                int numberOfGLLines = station.NumberOfGLPoints / 4 + (station.NumberOfGLPoints % 4 == 0 ? 0 : 1);
                int numberOfGLPoints = station.NumberOfGLPoints;

                // Columns are "66" plus five spaces, the code in 2, the distance in 9, the 1-based
                // line number in 2, a space, then X and Y in 7 each. These are the offsets 7, 9,
                // 18, 21 and 28 that LoadFileSimple reads. Values are scaled by 1000 and
                // truncated, so 12.3456 is written as 12345. Formatting pads but never cuts, so a
                // wider value shifts every later column.
                for (int j = 0; j < numberOfGLLines; j++)
                {
                    // base for GL line
                    stringBuilder.Append("66     " +
                        String.Format("{0,2}", station.GL) +
                        String.Format("{0,9}", (int)(station.Distance * 1000)) +
                        String.Format("{0,2}", (j + 1)) + " " +
                        String.Format("{0,7}", (int)(station.GetGLPoint(j * 4).X * 1000)) +
                        String.Format("{0,7}", (int)(station.GetGLPoint(j * 4).Y * 1000)));


                    // add missing points
                    if (j * 4 + 1 < numberOfGLPoints)
                        stringBuilder.Append(" " +
                            String.Format("{0,7}", (int)(station.GetGLPoint(j * 4 + 1).X * 1000)) +
                            String.Format("{0,7}", (int)(station.GetGLPoint(j * 4 + 1).Y * 1000)));



                    // Each extra point adds a space and two 7-column fields, placing points two to
                    // four at offsets 36, 51 and 66; the loader's length checks of 50, 65 and 80
                    // follow from this.
                    if (j * 4 + 2 < numberOfGLPoints)
                        stringBuilder.Append(" " +
                            String.Format("{0,7}", (int)(station.GetGLPoint(j * 4 + 2).X * 1000)) +
                            String.Format("{0,7}", (int)(station.GetGLPoint(j * 4 + 2).Y * 1000)));



                    if (j * 4 + 3 < numberOfGLPoints)
                        stringBuilder.Append(" " +
                            String.Format("{0,7}", (int)(station.GetGLPoint(j * 4 + 3).X * 1000)) +
                            String.Format("{0,7}", (int)(station.GetGLPoint(j * 4 + 3).Y * 1000)));


                    stringBuilder.Append("\r\n");
                }

                // The crown line always carries line number 1 and reads points 0 to 2, so at least
                // three crown points are expected.
                if (station.NumberOfCOTRPoints > 0)
                {
                    COTR = true;

                    // add COTR line
                    stringBuilder.Append("66     " +
                        String.Format("{0,2}", station.COTR) +
                        String.Format("{0,9}", (int)(station.Distance * 1000)) +
                        " 1 " +
                        String.Format("{0,7}", (int)(station.GetCOTRPoint(0).X * 1000)) +
                        String.Format("{0,7}", (int)(station.GetCOTRPoint(0).Y * 1000)));


                    // add missing points
                    stringBuilder.Append(" " +
                        String.Format("{0,7}", (int)(station.GetCOTRPoint(1).X * 1000)) +
                        String.Format("{0,7}", (int)(station.GetCOTRPoint(1).Y * 1000)));

                    stringBuilder.Append(" " +
                        String.Format("{0,7}", (int)(station.GetCOTRPoint(2).X * 1000)) +
                        String.Format("{0,7}", (int)(station.GetCOTRPoint(2).Y * 1000)));
                }

                // Ends the crown line; a station without crown points gets an empty line here
                // instead, which the loader skips as too short.
                stringBuilder.Append("\r\n");
            }

            if (!COTR)
                crownOfTheRoad = -1;
            if (!GL)
                groundlevel = -1;

            return stringBuilder.ToString();
        }

        /// <summary>
        /// simple to advance loading. 
        /// </summary>
        /// <param name="content">66 data file content</param>
        /// <returns>list of stations listing all stations</returns>
        public static List<TStation> LoadFileSpecific(string[] content)
        {
            List<TStation> list = LoadFileSimple(content);

            foreach (TStation station in list)
            {
                List<Point2d> glPoints = null;
                List<Point2d> cotrPoints = null;
                List<Point2d> ppreasPoints = null;
                List<Point2d> pdreasPoints = null;

                // Each list's header point holds its code in X; if two lists share a code the
                // later one wins, and lists with any other code stay among the other points.
                foreach (List<Point2d> point2ds in station.GetOtherPoints())
                {
                    if (point2ds.Count == 0)
                        continue;

                    switch (point2ds[0].X)
                    {
                        case 10:
                            glPoints = point2ds;
                            break;
                        case 20:
                            cotrPoints = point2ds;
                            break;
                        case 30:
                            ppreasPoints = point2ds;
                            break;
                        case 40:
                            pdreasPoints = point2ds;
                            break;
                        default:
                            break;
                    }
                }

                // The list is removed only after the scan over GetOtherPoints has finished, then
                // its header is dropped so only coordinates remain; GL gets 10, the code SaveFile
                // writes back out.
                if (glPoints != null)
                {
                    station.RemoveOtherPointsLine(glPoints);
                    glPoints.Remove(glPoints[0]);
                    station.SetGLPoints(glPoints);
                    station.GL = 10;
                }

                if (cotrPoints != null)
                {
                    station.RemoveOtherPointsLine(cotrPoints);
                    cotrPoints.Remove(cotrPoints[0]);
                    station.SetCOTRPoints(cotrPoints);
                    station.COTR = 20;
                }
                // The 30 and 40 lists are added to the existing PPREAS and PDREAS collections, and
                // no code field is set for them.
                if (ppreasPoints != null)
                {
                    station.RemoveOtherPointsLine(ppreasPoints);
                    ppreasPoints.Remove(ppreasPoints[0]);
                    station.PPREASPoints.AddRange(ppreasPoints);
                }
                if (pdreasPoints != null)
                {
                    station.RemoveOtherPointsLine(pdreasPoints);
                    pdreasPoints.Remove(pdreasPoints[0]);
                    station.PDREASPoints.AddRange(pdreasPoints);
                }


            }

            return list;
        }
        public static List<TStation> LoadFileSimple(string[] content)
        {
            List<TStation> stations = new List<TStation>();

            int linecode;
            double distance;
            int type;
            double[] x = new double[4];
            double[] y = new double[4];

            // State kept between lines: onePointLine is the list being filled, fullPointLines
            // holds the finished lists of the current station, and currentStation and currentValue
            // hold the previous parsed line's distance and code.
            List<Point2d> onePointLine = new List<Point2d>();
            List<List<Point2d>> fullPointLines = new List<List<Point2d>>();

            int currentValue = 0;
            double currentStation = -1;
            for (int i = 0; i < content.Length; i++)
            {

                // Trimmed in place, which changes the caller's array; removing trailing spaces
                // makes the length checks count only filled columns.
                content[i] = content[i].Trim();

                string coordinate = content[i];

                // Lines of 20 characters or fewer are skipped, and a longer line needs at least
                // one full point (35 characters) or Substring throws. Int32.Parse accepts the
                // padding spaces and throws on non-numeric fields.
                if (coordinate.Length > 20)
                {

                    linecode = Int32.Parse(coordinate.Substring(7, 2));

                    distance = Int32.Parse(coordinate.Substring(9, 9)) / 1000d;
                    // Rounded to three decimals because stations are split by exact equality of
                    // distance.
                    distance = Math.Round(distance, 3);

                    type = Int32.Parse(coordinate.Substring(18, 2));

                    x[0] = Int32.Parse(coordinate.Substring(21, 7)) / 1000d;
                    y[0] = Int32.Parse(coordinate.Substring(28, 7)) / 1000d;

                    int numberOfPoints = 1;
                    if (coordinate.Length >= 50)
                    {
                        x[1] = Int32.Parse(coordinate.Substring(36, 7)) / 1000d;
                        y[1] = Int32.Parse(coordinate.Substring(43, 7)) / 1000d;
                        numberOfPoints++;

                        if (coordinate.Length >= 65)
                        {
                            x[2] = Int32.Parse(coordinate.Substring(51, 7)) / 1000d;
                            y[2] = Int32.Parse(coordinate.Substring(58, 7)) / 1000d;
                            numberOfPoints++;

                            if (coordinate.Length >= 80)
                            {
                                x[3] = Int32.Parse(coordinate.Substring(66, 7)) / 1000d;
                                y[3] = Int32.Parse(coordinate.Substring(73, 7)) / 1000d;
                                numberOfPoints++;
                            }
                        }

                    }

                    // The list is empty only at the first parsed line; after that, a new distance
                    // flushes the open list and the previous station. Example: lines at 12.5 with
                    // codes 10, 10, 20, then one at 15.0, give a station at 12.5 with a code-10
                    // list holding both lines' points and a code-20 list.
                    if (onePointLine.Count > 0)
                    {
                        // different distance => save point
                        if (currentStation != distance)
                        {
                            // content within one station of the same line
                            if (onePointLine.Count > 0)
                                fullPointLines.Add(onePointLine);

                            // sort and save line
                            TStation station = new TStation(currentStation, -1, -1, null, null, -1, -1, null, null, fullPointLines);
                            stations.Add(station);

                            // reset values
                            onePointLine = new List<Point2d>();
                            fullPointLines = new List<List<Point2d>>();
                        }
                    }
                    else
                    {
                        currentValue = linecode;
                    }

                    // A new code at the same distance closes the open list; the new list then gets
                    // the header Point2d(code, 0) before its points.
                    if (currentValue != linecode)
                    {
                        // content within one station of the same line
                        if (onePointLine.Count > 0)
                            fullPointLines.Add(onePointLine);
                        onePointLine = new List<Point2d>();
                    }

                    // sort and save line
                    if (onePointLine.Count == 0)
                        onePointLine.Insert(0, new Point2d(linecode, 0));

                    for (int j = 0; j < numberOfPoints; j++)
                        onePointLine.Add(new Point2d(x[j], y[j]));


                    // save values for next run
                    currentStation = distance;
                    currentValue = linecode;
                }

                // Runs for the last line even when it is short: it flushes the open list and adds
                // the final station. If lines exist but none was parsed, it still adds one station
                // at distance -1 with no lists.
                if (i == content.Length - 1)
                {
                    // content within one station of the same line
                    if (onePointLine.Count > 0)
                        fullPointLines.Add(onePointLine);

                    // sort and save line
                    TStation station = new TStation(currentStation, -1, -1, null, null, -1, -1, null, null, fullPointLines);
                    stations.Add(station);
                }
            }

            return stations;
        }
    }
}
