using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CadPlugin.Common
{
	public class CADHatchHelpers
	{
		/// <summary>
		/// Gets all hatch patterns in default.pat file and names of others .pat files.
		/// </summary>
		/// <param name="customPatterns">All other file are stored here.</param>
		/// <param name="defaultPatterns">all hatch possible hatch patterns from default.pat are stored here.</param>
		/// <param name="loadDefault">Should hatch patterns from default.pat file be returned?</param>
		public static void GetAllHatchPatterns(ref List<string> defaultPatterns, ref List<string> customPatterns, bool loadDefault = true)
		{
			// Any failure ends the search silently, leaving both lists with whatever was added so
			// far.
			try
			{
				string defaultPatternFileName = "default.pat";
				// Only the folder that holds default.pat is searched for other pattern files.
				string path = HostApplicationServices.Current.FindFile(defaultPatternFileName, null,
					FindFileHint.Default | FindFileHint.PatternFile);
				if (String.IsNullOrEmpty(path))
					return;
				string directory = Path.GetDirectoryName(path);

				var patterns = Directory.GetFiles(directory, "*.pat");
				foreach (var patternPath in patterns)
				{
					string patternFileName = Path.GetFileName(patternPath);

					// Other pattern files contribute just their file name without extension, not
					// the patterns inside them.
					if (patternFileName != defaultPatternFileName)
						customPatterns.Add(Path.GetFileNameWithoutExtension(patternFileName));
					else if (loadDefault)
					{
						//Load pattern names
						using (FileStream fs = new FileStream(patternPath, FileMode.Open, FileAccess.Read))
						{
							StreamReader sr = new StreamReader(fs);
							while (true)
							{
								String line = sr.ReadLine();

								// The loop stops once the stream is at its end, so the last line
								// read is not parsed.
								if (sr.EndOfStream)
									break;

								if (string.IsNullOrEmpty(line))
									continue;  //we don't have anything in this line

								// Pattern headers start with '*'; the name runs from after the
								// star up to the first comma.
								if (line[0] == '*')
								{
									// Example: "*ANSI31, hatch" gives index 5, so Substring(1, 5)
									// yields ANSI31.
									int idx = line.IndexOf(',') - 1;
									if (idx < 0)
										continue; //there is no , in the line - for every case
									var patternName = line.Substring(1, idx);

									defaultPatterns.Add(patternName);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

	}
}
