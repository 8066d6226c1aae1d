namespace Sage.Data.File
{
	/// <summary>
	/// The path of a node in the file system.
	/// </summary>
	public class PathName
	{
		private string path;

		public PathName(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// The full path.
		/// </summary>
		public string Path
		{
			get { return path; }
		}

		/// <summary>
		/// The last part of the path, with its extension.
		/// </summary>
		public string BasenameExt
		{
			get { return System.IO.Path.GetFileName( path ); }
		}
	}
}
