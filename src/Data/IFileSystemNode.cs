using System.Collections;

namespace Sage.Data.File
{
	/// <summary>
	/// A file or a data file of a FileSet, with the attributes that a file operation keeps on it.
	/// </summary>
	public interface IFileSystemNode
	{
		/// <summary>
		/// The node's path.
		/// </summary>
		PathName Name { get; }

		/// <summary>
		/// Values kept on the node by name, such as "SKIP", "DESTINATION" and "CONDITIONS".
		/// </summary>
		Hashtable Attributes { get; }

		/// <summary>
		/// True only when the named attribute holds the bool true.
		/// </summary>
		bool FlagAttribute(string name);
	}
}
