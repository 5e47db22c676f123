/*
 * Runs the profiler on a set of 066 axes. It loads the language file and prepares a project file
 * in the default project folder, asking whether to reuse an existing one. It copies every axis,
 * station and level from the 066 holder into Provider and shows MainForm modally. Afterwards it
 * writes the level lines chosen for export back into the 066 stations, replacing levels with the
 * same number. The finally block resets the shared singletons, so each call starts from fresh
 * state.
 */
using Format066Holder;
using Profiler.Construction;
using Profiler.Forms;
using Profiler.Language;
using Profiler.Settings;
using System;
using System.Diagnostics;
using System.IO;

namespace Profiler
{
	/// <summary>
	/// Hauptprogramm
	/// </summary>
	public static class Program
	{
		public static bool TEST_PROJECT = false;

		public static ProgramType SourceProgram { get; private set; }

		private static string version = "2.1.3";
		public static string Version
		{
			get { return version; }
		}

		public static string ProgramVersion { get; private set; }

		/// <summary>
		/// Stand-alone start: opens the editor on the 066 file given as the first argument, or
		/// chosen in a file dialog, through the same path as a start from CAD.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			// Only the first argument is used. Without one, a file dialog is shown, and cancelling
			// it ends the program.
			string file = args.Length > 0 ? args[0] : null;
			if (file == null)
			{
				var dialog = new System.Windows.Forms.OpenFileDialog() { Filter = "066 (*.066)|*.066|*.*|*.*" };
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
				file = dialog.FileName;
			}
			// Only the file name, not its folder, goes on, to name the project file. The returned
			// flag is ignored here.
			TestStartProfilerExternally(Path.GetFileName(file), File066.LoadFile(file), ProgramType.BRICSCAD);
		}
		public static bool LoadExistingProject { get; private set; }
		public static string ProjectName { get; private set; }
		public static bool DeleteOldPRJFile { get; private set; }

		public static bool TestStartProfilerExternally(string fileName, AxesHolder axes, ProgramType type)
		{
			try
			{
				string appAssembly = System.Reflection.Assembly.GetExecutingAssembly().Location;
				// Keeps the directory including its trailing separator, so the file name can be
				// appended directly.
				appAssembly = appAssembly.Substring(0, appAssembly.LastIndexOf(Path.DirectorySeparatorChar) + 1);
				string mainSetting = appAssembly + "language.xml";
				if (!File.Exists(mainSetting))
				{ Debug.Assert(false, "Language file not found"); }
				else LanguageLoader.LoadLanguageFile(mainSetting, Enums.Languages.German);

				SourceProgram = type;
				MainForm mainForm;
				// Set to true just before the check, so the project branch always runs.
				TEST_PROJECT = true;
				if (TEST_PROJECT)
				{
					string projDir = AppSettings.DefaultProjectFolder;
					string nameAdd = "test";
					string fileExt = ".123prj";
					string testPathAndName;

					if (!Directory.Exists(projDir)) Directory.CreateDirectory(projDir);
					// Example: projDir "C:\P\" and fileName "road.066" give "C:\P\road" and
					// project "C:\P\road.123prj". The folder is concatenated directly. A name
					// without a dot makes Substring throw, which the catch reports.
					nameAdd = projDir + fileName.Substring(0, fileName.LastIndexOf('.'));
					testPathAndName = fileName = nameAdd + fileExt;
					//compose fileName
					if (File.Exists(fileName))
					{
						int fileIndex = 0;
						// Finds the first free backup name: if "roadold0.123prj" exists,
						// ProjectName becomes "C:\P\roadold1.123prj". ProjectName is set only when
						// the project file already exists.
						while (true)
						{
							ProjectName = nameAdd + "old" + fileIndex.ToString() + fileExt;
							if (!File.Exists(ProjectName)) break;
							fileIndex++;
						}
						//ask to Load old file
						if (System.Windows.Forms.MessageBox.Show("Bestehendes Projekt laden?", "ProFiler-Projektverwaltung...",
							System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
						{
							// Yes copies the existing project to the backup name. No deletes it,
							// so a new project starts.
							LoadExistingProject = true;
							File.Copy(fileName, ProjectName);
						}
						else
						{
							LoadExistingProject = false;
							File.Delete(fileName);
						}
					}
					else LoadExistingProject = false;
					Project.Instance.StartCapturingSteps(testPathAndName);
				}

				foreach (Axis066 aF066 in axes.GetAllAxes())
				{
					Provider.Instance.CreateAxis(aF066.Id, aF066.Name);
					Axis a = Provider.Instance.GetAxis(aF066.Id);
					foreach (Station066 sF066 in aF066.GetStations())
					{
						// The station ID comes from the 066 distance. The export loop rebuilds the
						// same ID to find the station again.
						Station s = new Station(
							new ID(a.MyId, Station.CreateIdFromDistance(sF066.Distance), "", Enums.DisplaySide.MIDDLE),
							a, sF066.Name);
						foreach (Level066 lF066 in sF066.GetLevels())
						{
							s.AddNewLevelline(lF066.LevelNumber, lF066.Points, lF066.Name);
						}
						a.AddNewStation(s);
					}
					// Sorting after all stations are added keeps the station indexes consistent
					// with list order.
					a.SortStations();
				}

				mainForm = new MainForm();
				mainForm.ShowDialog();
				// A null export list means nothing goes back to CAD, and the 066 data stays
				// unchanged.
				if (MainForm.LevellinesForCADExport == null) return false;

				foreach (Axis066 aF066 in axes.GetAllAxes())
				{
					Axis a = Provider.Instance.GetAxis(aF066.Id);
					foreach (Station066 sF066 in aF066.GetStations())
					{
						Station s = a.GetStation(new ID(a.MyId, Station.CreateIdFromDistance(sF066.Distance), "", Enums.DisplaySide.MIDDLE));
						foreach (int ll in MainForm.LevellinesForCADExport)
						{
							// Levels absent from the profiler station are skipped, leaving any
							// same-numbered 066 level in place.
							if (!s.DoesLevellineExists(ll)) continue;
							Levelline sLL = s.StationLevel.GetLevelline(ll);

							// remove
							if (sF066.GetLevel(ll) != null) sF066.RemoveLevel(ll);
							// add
							Level066 lF066 = new Level066(sLL.Name, sLL.Level, sLL.GetPoints());
							sF066.AddLevel(lF066);
						}
					}
				}
				return true;
			}
			catch (Exception e)
			{
				// Shows the message and any inner exception's message, then reports failure.
				System.Windows.Forms.MessageBox.Show(e.Message + ">>>\n" + (e.InnerException != null ? e.InnerException.Message : ""));
				return false;
			}
			finally
			{
				// last clean-up
				Project.Instance.StopCapturingSteps();
				// The finally block runs on every return path. Provider.Dispose drops the
				// singleton, so the next Provider.Instance builds new axes.
				Provider.Dispose();
				AppSettings.Dispose();
				Select.Selection.Dispose();
				Select.SelectedObjects.Dispose();
				Messages.MessageHandler.Dispose();
				IntersectionPoint.IntersectionPoints.Dispose();
				Drawing.Drawer.Dispose();
				Condition.Conditions.Dispose();
				Construction.Level.Dispose();
			}
		}
	}
}
