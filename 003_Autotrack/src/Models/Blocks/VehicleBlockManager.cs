using Autotrack.Models.VehicleBuilders;

namespace Autotrack.Models.Blocks
{
	/// <summary>
	/// Tracks vehicle blocks as .dwg files in a shared folder under Common Program Files, keyed by
	/// file name without extension.
	/// </summary>
	public class VehicleBlockManager
	{
		private HashSet<string> blockNames = new HashSet<string>();

		public VehicleBlockManager()
		{
			RefreshBlocks();
		}

		/// <summary>
		/// Checks if a block has already been generated for the given <paramref name="builder"/>.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		public bool BlocksExist(ComplexBuilder builder)
		{
			// A builder without a truck builder is never reported as having a block, even if a
			// file of its name exists.
			if (builder.TruckBuilder == null) return false;
			// Uses the name set cached by RefreshBlocks, so files added later are not seen until
			// another refresh.
			if (!blockNames.Contains(builder.Name)) return false;
			return true;
		}

		private string getBlockDirectoryPath()
		{ 
			string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
			path += "\\TALNORIO Blöcke\\Vehicles\\";
			return path;
		}

		/// <summary>
		/// Looks for the file containing the generated block for the given <paramref name="builder"/>.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns>The path of the block. If non was found, null.</returns>
		public string GetBlockPath(ComplexBuilder builder)
		{
			// Unlike BlocksExist, this checks the file system directly each time instead of using
			// the cached names.
			string path = getBlockDirectoryPath();
			if (!Directory.Exists(path))
				return null;
			string name = builder.Name;
			// The builder name is used unchanged as the file name, so it must be a valid file
			// name.
			string dwg = path + name + ".dwg";
			if (!File.Exists(dwg))
				return null;

			return dwg;
		}

		/// <summary>
		/// Determines the name of the block created for a complex vehicle built from the given <paramref name="builder"/>.
		/// Only returns the name of the block. The block might not actually exist.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		public string GetBlockName(ComplexBuilder builder) => builder.Name;

		/// <summary>
		/// Reloads the list of known block names.
		/// </summary>
		public void RefreshBlocks()
		{
            string path = getBlockDirectoryPath();
			if (!Directory.Exists(path))
				blockNames = new HashSet<string>();
			else
			{
				// Only the top-level folder is searched for .dwg files; subfolders are ignored.
				var files = Directory.GetFiles(path, "*.dwg");
				List<string> names = files.Select(x => Path.GetFileNameWithoutExtension(x)).ToList();
				blockNames = new HashSet<string>(names);
			}
		}
	}
}
