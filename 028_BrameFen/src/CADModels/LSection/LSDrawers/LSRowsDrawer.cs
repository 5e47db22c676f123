/*
 * Writes shaft and pipe values as text into the section's table rows, using the RowDimensions
 * assigned by the caller. Pipe length and slope text is drawn at once for each pipe. PipeData text
 * is buffered in materialRows and drawn only by DrawMergedColumns, which joins neighbouring pipes
 * with equal text into one span and then empties the buffer. A section's DrawPipeRows calls
 * therefore need one DrawMergedColumns before the next section starts.
 */
using Bricscad.ApplicationServices;
using C123InteropWrapper;
using BrameFen.SewageElements;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.LSection.LSDrawers;

public class LSRowsDrawer
{
    /// <summary>
    /// One buffered span for a row: start and end LS stations plus its text. The copy constructor
    /// lets merging stretch EndLS without changing the buffered entry.
    /// </summary>
    private class PipeMergedStationsData
    {
        public double StartLS { get; set; }
        public double EndLS { get; set; }
        public string? Text { get; set; }
        public SingleSewageRow LSRow { get; set; }

        public PipeMergedStationsData() { }

        public PipeMergedStationsData(PipeMergedStationsData source)
        {
            StartLS = source.StartLS;
            EndLS = source.EndLS;
            Text = source.Text;
            LSRow = source.LSRow;
        }
    }
    private List<PipeMergedStationsData> materialRows = new List<PipeMergedStationsData>();

    /// <summary>
    /// Must be set before any draw call, since every row is found by its SewageRowType in Rows.
    /// </summary>
    public RowDimensions Dimensions { get; set; }

    public void DrawPipeRows(Document doc, COM123CADWrapper ls, Shaft startShaft, Shaft endShaft, Pipe? lastPipe, CreatedObjectsIdsList created)
    {
        // The stations use each shaft's CenterSMP X and Y with its CenterDMP Z, then become LS
        // stations bounding the pipe text.
        var start3d = new Interop.C123YardXRXLib.C123COMPoint3d()
        {
            dX = startShaft.CenterSMP.X,
            dY = startShaft.CenterSMP.Y,
            dZ = startShaft.CenterDMP.Z
        };
        var end3d = new Interop.C123YardXRXLib.C123COMPoint3d()
        {
            dX = endShaft.CenterSMP.X,
            dY = endShaft.CenterSMP.Y,
            dZ = endShaft.CenterDMP.Z
        };

        double station = ls.SectTerrain.GetStationAt3d(ref start3d);
        double stationEnd = ls.SectTerrain.GetStationAt3d(ref end3d);

        double startLS = ls.SectTerrain.GetStationAsLSStation(station);
        double endLS = ls.SectTerrain.GetStationAsLSStation(stationEnd);

        using (TransactionWrapper transaction = doc.StartTransaction())
        {
            var row = Dimensions.Rows.FirstOrDefault(x => x.Type == SewageRowType.PipeLength2d)!;
            row.TextBetweenStation(transaction, startLS, endLS, row.GetTextPipe(startShaft, lastPipe, endShaft), created);

            row = Dimensions.Rows.FirstOrDefault(x => x.Type == SewageRowType.PipeData)!;
            materialRows.Add(new PipeMergedStationsData()
            {
                StartLS = startLS,
                EndLS = endLS,
                Text = row.GetTextPipe(startShaft, lastPipe, endShaft).Trim(),
                LSRow = row,
            });

            row = Dimensions.Rows.FirstOrDefault(x => x.Type == SewageRowType.PipeSlope)!;
            row.TextBetweenStation(transaction, startLS, endLS, row.GetTextPipe(startShaft, lastPipe, endShaft), created);

            transaction.Commit();
        }
    }

    public void DrawMergedColumns(Document doc, CreatedObjectsIdsList created)
    {
        var fullPipeData = new List<PipeMergedStationsData>();
        
        int i = 0;
        // The inner loop starts at the span's own entry, which always matches, and stops at the
        // first different text, which then opens the next span. Texts A, A, B give one A span from
        // the first entry's start to the second's end, then a B span.
        while (i < materialRows.Count)
        {
            var newStation = new PipeMergedStationsData(materialRows[i]);
            fullPipeData.Add(newStation);

            for (; i < materialRows.Count; i++)
            {
                var currentStation = materialRows[i];
                if (newStation.Text == currentStation.Text)
                {
                    newStation.EndLS = currentStation.EndLS;
                    continue;
                }
                break;
            }
        }
        materialRows.Clear();

        using (TransactionWrapper transaction = doc.StartTransaction(true))
        {
            foreach (var pipeData in fullPipeData)
            {
                pipeData.LSRow.TextBetweenStation(transaction, pipeData.StartLS, pipeData.EndLS, pipeData.Text!, created);
            }
        }
    }

    /// <summary>
    /// Name text is placed horizontally and depth and SMP text vertically at the shaft's LS
    /// station.
    /// </summary>
    public void DrawShaftRows(Document doc, COM123CADWrapper ls, double stationLS, Shaft shaft, CreatedObjectsIdsList created, bool isStartShaft = false, bool isEndShaft = false)
    {
        ls.SectTableRow.GetDimensions(out var _, out var height, out var width, out _);

        using (TransactionWrapper transaction = doc.StartTransaction())
        {
            var row = Dimensions.Rows.First(x => x.Type == SewageRowType.ShaftName);
            row.TextOnStationHorizontal(transaction, stationLS, row.GetTextShaft(shaft), created);

            row = Dimensions.Rows.First(x => x.Type == SewageRowType.Depth);
            row.TextOnStationVertical(transaction, stationLS, row.GetTextShaft(shaft), created);

            row = Dimensions.Rows.First(x => x.Type == SewageRowType.SMP);
            row.TextOnStationVertical(transaction, stationLS, row.GetTextShaft(shaft), created);

            RowShaftRAP? rapRow = Dimensions.Rows.FirstOrDefault(x => x.Type == SewageRowType.RAP) as RowShaftRAP;
            string textIn = rapRow!.GetTextPipeIn(shaft);
            string textOut = rapRow.GetTextPipeOut(shaft);

            // The start shaft gets no in text and the end shaft no out text. The last flag is
            // false for the in text, and true for the out text only when the in text was drawn
            // too.
            if (!isStartShaft)
                rapRow.TextOnStationVertical(transaction, stationLS, textIn, created, false);

            if (!isEndShaft)
                rapRow.TextOnStationVertical(transaction, stationLS, textOut, created, !isStartShaft);

            transaction.Commit();
        }
    }
}
