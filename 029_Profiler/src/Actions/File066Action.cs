/*
 * Loads levellines from a 066 file into the single loaded axis, or saves that axis's exported
 * levellines to a 066 file, depending on Type. On load, the path comes from Data during
 * construction loading, or from a file dialog otherwise. The file's first axis is copied station
 * by station into the loaded axis. On save, a new AxesHolder is built from the stations sorted by
 * distance and only the exported levellines sorted by level, and it is handed to File066 together
 * with the sorted exported level numbers and the Export066Order from Data.
 */
using Format066Holder;
using Profiler.Construction;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Profiler.Actions
{
    public class File066Action : Action
    {
        
        public override void Execute()
        {
            switch(Type)
            {
                case ActionType.LOAD:
                    load066file();
                    break;
                case ActionType.SAVE:
                    save066File();
                    break;
            }
        }
        private void load066file()
        {
            string file = "";
            if (ConstructionLoading)
                file = ((OtherActionData<string>)Data).value;
            else
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.InitialDirectory = AppSettings.Default066Folder;
                dialog.Filter = "066 files (*.66, *.066)|*.66;*.066|All files|*.*";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                file = dialog.FileName;
            }
            // An empty path from replay data stops here before any station is touched.
            if (file == "") return;
            // Both loading and saving require exactly one loaded axis; with zero or several axes
            // only a message is shown.
            if(Provider.Instance.AxesCount != 1)
            {
                MessageBox.Show("Loading 66 file allowed only when one axis is loaded!");
                return;
            }
            AxesHolder axes = File066.LoadFile(file);
            int station_index = 0;
            
            // Only the first axis of the file is used.
            Axis066 axis = axes.GetAllAxes()[0];
            Axis A = Provider.Instance.GetAllAxes()[0];
            // A file with more stations than the axis is accepted and its extra stations are
            // ignored; a file with fewer is rejected before any change.
            if (axis.GetStations().Count() < A.NumberOfStations)
            {
                MessageBox.Show("066 file has fewer stations than the loaded axis!");
                return;
            }
            // Stations are paired by index j, not by distance, so station 0 of the file fills
            // station 0 of the axis.
            for(int j = 0; j < A.NumberOfStations; j++)
            {
                    Station066 station = axis.GetStations()[j];
                    
                    Station s = A.GetAllStations()[j];
                    foreach (Level066 level in station.GetLevels())
                    {
                        // A level number that already exists on the station keeps its current
                        // levelline; the file's points for that level are skipped.
                        if (s.DoesLevellineExists(level.LevelNumber))
                        {
                            continue;
                        }
                        s.AddNewLevelline(level.LevelNumber, level.Points);
                    }
                }
                
            // The file path is stored in the recorded action's ID, which lets a replay load the
            // same file.
            Project.Instance.AddAction(this, new ID(0,0, file));
        }
        
        private void save066File()
        {
            string file = "";
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "066 files (*.66, *.066)|*.066;*.66|All files (*.*)|*.*";
            dialog.InitialDirectory = AppSettings.Default066Folder;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            file = dialog.FileName;
            if (file == "") return;
            if(Provider.Instance.AxesCount != 1)
            {
                MessageBox.Show("Saving 066 file allowed only when one axis is loaded!");
                return;
            }
            // Data must hold an Export066Order; it is read only after the dialog and the axis
            // check succeed.
            Export066Order order = ((OtherActionData<Export066Order>)Data).value;

            // The set removes duplicate level numbers before they are sorted into ascending order
            // below.
            HashSet<int> hashLevelline = new HashSet<int>();
            foreach (var levellineId in Selection.GetAllLevellines())
                if(Selection.IsLevellineExported(levellineId))
                    hashLevelline.Add(levellineId);
            List<int> listLevellines = hashLevelline.ToList();
            listLevellines.Sort((i1, i2) => { return i1 - i2; });

            AxesHolder axes = new AxesHolder();
            Axis066 axis066 = new Axis066("");
                Axis axis = Provider.Instance.GetAllAxes()[0];
                List<Station> stations = new List<Station>();
                foreach (Station station in axis.GetAllStations())
                {
                    
                        stations.Add(station);
                   
                }
                // Stations are ordered by ascending distance; when the difference satisfies IsZero
                // they count as equal.
                stations.Sort((s1, s2) =>
                {
                    // -1 is less, 0 is equal, 1 is more
                    if (s1.DistanceOfStation - s2.DistanceOfStation < 0.0)
                        return -1;
                    else if ((s1.DistanceOfStation - s2.DistanceOfStation).IsZero())
                        return 0;
                    else
                        return 1;
                });
                foreach (Station station in stations)
                {
                    Station066 station066 = new Station066(station.DistanceOfStation);
                    List<Levelline> levellines = new List<Levelline>();
                    foreach (Levelline levelline in station.GetAllLevellines())
                    {
                        // Levellines that are not marked for export are left out of this station.
                        if (!Selection.IsLevellineExported(levelline.Level))
                            continue;
                        levellines.Add(levelline);
                    }
                    // Within a station, levels are written in ascending level number.
                    levellines.Sort((l1, l2) =>
                    {
                        return l1.Level - l2.Level;
                    });
                    
                    foreach (Levelline levelline in levellines)
                    {
                        Level066 level066 = new Level066(levelline.Name, levelline.Level, levelline.GetPoints());
                        station066.AddLevel(level066);
                    }
                    axis066.AddStation(station066);
                 }
                
            axes.AddAxis(axis066);
            // The built axis goes into File066's static axis field right before SaveFile is
            // called.
            File066.axis = axes.GetAllAxes()[0];
            File066.SaveFile(file, listLevellines, order);
        }
    }
}
