/*
 * Holds a file's path and a table of named attributes that callers set and read.
 */
using System.Collections;

namespace Sage.Data.File
{
	/// <summary>
	/// A plain file.
	/// </summary>
	public class FileNode : IFileSystemNode
	{
		private PathName pathName;
		/// <summary>
		/// Each node has its own table, which FileSet queries and the list control read and change.
		/// </summary>
		private Hashtable attributes = new Hashtable();

		public FileNode(string path)
		{
			pathName = new PathName( path );
		}

		#region IFileSystemNode members

		public PathName Name
		{
			get { return pathName; }
		}

		public Hashtable Attributes
		{
			get { return attributes; }
		}

		public bool FlagAttribute(string name)
		{
			object value = attributes[name];
			// A missing value, or one that is not a bool, counts as false.
			return value is bool && (bool)value;
		}

		#endregion
	}
}
