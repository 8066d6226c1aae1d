using System.Collections;
using System.IO;

namespace Sage.Data.File
{
	/// <summary>
	/// The files under a folder and its subfolders: a DataFileNode for each data file and a
	/// FileNode for any other file.
	/// </summary>
	public class FileSet
	{
		private ArrayList nodes = new ArrayList();

		public FileSet(string folder)
		{
			foreach ( string path in Directory.GetFiles( Path.GetFullPath( folder ), "*", SearchOption.AllDirectories ) )
			{
				if ( DataFileNode.IsDataFile( path ) )
					nodes.Add( new DataFileNode( path ) );
				else
					nodes.Add( new FileNode( path ) );
			}
		}

		/// <summary>
		/// Returns the nodes that the match accepts, in the set's order.
		/// </summary>
		public IFileSystemNode[] Match(Match match)
		{
			ArrayList hits = new ArrayList();
			foreach ( IFileSystemNode node in nodes )
			{
				if ( match.Accepts( node ) )
					hits.Add( node );
			}
			return (IFileSystemNode[])hits.ToArray( typeof(IFileSystemNode) );
		}
	}
}
