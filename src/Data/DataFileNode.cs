using System.IO;

namespace Sage.Data.File
{
	/// <summary>
	/// A data file: a file whose extension is ".dat". Its parts live in the folder beside it
	/// named after it with "-data", so "Sales.dat" keeps its parts in "Sales-data".
	/// </summary>
	public class DataFileNode : FileNode
	{
		private const string DataFileExtension = ".dat";
		private const string DataDirSuffix = "-data";

		public DataFileNode(string path) : base( path )
		{
		}

		/// <summary>
		/// True when the path names a data file.
		/// </summary>
		internal static bool IsDataFile(string path)
		{
			return string.Compare( Path.GetExtension( path ), DataFileExtension, true ) == 0;
		}

		/// <summary>
		/// True when one of the folders in the name's path is a data directory. Only the name
		/// is read, never the disk.
		/// </summary>
		public static bool PartOfDataDir(PathName name)
		{
			string[] parts = name.Path.Split( '/', '\\' );
			// The last part is the node itself, not one of its folders.
			for ( int i = 0; i < parts.Length - 1; i++ )
			{
				if ( parts[i].ToLower().EndsWith( DataDirSuffix ) )
					return true;
			}
			return false;
		}
	}
}
