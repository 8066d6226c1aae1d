/*
 * Takes a source folder and an optional destination folder from the command line and lists every
 * file of the source on one form, under a box for a name. When a destination is given, source
 * files whose relative path also exists under it are paired with their destination file and
 * flagged as DestinationExists before the form opens. That way the list can show only those files,
 * with a destination column. The name box and the list are reset when the form is shown. On close,
 * the name history is saved and each source file is printed with its Include or Skip state.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Sage.Data.File;
using Sage.Presentation.FileTools;

namespace FileToolsExample
{
	/// <summary>
	/// Hosts a NameTextBox and a SimpleResolution on one form for the files of a folder.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Static so the static event handlers can reach what Main built.
		/// </summary>
		private static Form form;
		private static NameTextBox nameBox;
		private static SimpleResolution resolution;
		private static FileSet files;
		private static FileSet destFiles;

		[STAThread]
		public static int Main(string[] args)
		{
			// Without a source folder, prints usage and exits with code 1 before any form is made.
			if ( args.Length == 0 )
			{
				Console.WriteLine( "usage: FileToolsExample SOURCE [DESTINATION]" );
				return 1;
			}

			files = new FileSet( args[0] );
			if ( args.Length > 1 )
			{
				destFiles = new FileSet( args[1] );
				// Runs before the form exists, so the CONDITIONS attributes are already in place
				// when form_Shown resets the list with DestinationExists.
				MarkDestinations( args[0], args[1] );
			}

			form = new Form();
			resolution = new SimpleResolution();
			resolution.Dock = DockStyle.Fill;
			resolution.ActionValidator = new PartialDataFileValidator();
			resolution.DisplayDestinationColumn = destFiles != null;
			nameBox = new NameTextBox();
			nameBox.Dock = DockStyle.Top;
			nameBox.NameAutoCompleteCategoryName = "FileToolsExample";
			nameBox.NameTextChanged += new EventHandler( nameBox_NameTextChanged );
			// The Fill control is added before the Top one so that the name box claims its strip
			// and the list fills what remains.
			form.Controls.Add( resolution );
			form.Controls.Add( nameBox );
			form.Shown += new EventHandler( form_Shown );
			form.Closed += new EventHandler( form_Closed );
			Application.Run( form );
			return 0;
		}

		/// <summary>
		/// Sets DESTINATION and CONDITIONS on each source node whose path relative to the
		/// source folder also exists under the destination folder, as a copy would find it.
		/// </summary>
		private static void MarkDestinations(string source, string destination)
		{
			string sourceRoot = Path.GetFullPath( source );
			string destRoot = Path.GetFullPath( destination );
			Hashtable destByPath = new Hashtable();
			// Keys are paths relative to the destination root, so they line up with the source's
			// relative paths looked up below.
			foreach ( IFileSystemNode node in AllNodes( destFiles ) )
				destByPath[RelativePath( destRoot, node )] = node;

			foreach ( IFileSystemNode node in AllNodes( files ) )
			{
				// A source file with no counterpart gets null here and is left unmarked.
				IFileSystemNode destNode = destByPath[RelativePath( sourceRoot, node )] as IFileSystemNode;
				if ( destNode != null )
				{
					node.Attributes["DESTINATION"] = destNode;
					node.Attributes["CONDITIONS"] = OpConditions.DestinationExists;
				}
			}
		}

		private static IFileSystemNode[] AllNodes(FileSet set)
		{
			// TypeMatch compares exact types, so Match.FileNode alone would leave out
			// DataFileNodes; both are needed to get every file.
			return set.Match( Match.Or( Match.FileNode, Match.DataFileNode ) );
		}

		/// <summary>
		/// The node's path below root, a full path.
		/// </summary>
		private static string RelativePath(string root, IFileSystemNode node)
		{
			// With root "/src" and node "/src/sub/b.txt", the substring is "/sub/b.txt" and
			// trimming the separator gives "sub/b.txt".
			return node.Name.Path.Substring( root.Length ).TrimStart( Path.DirectorySeparatorChar );
		}

		private static void nameBox_NameTextChanged(object sender, EventArgs e)
		{
			form.Text = nameBox.FileName;
		}

		private static void form_Shown(object sender, EventArgs e)
		{
			nameBox.Reset();
			if ( destFiles == null )
				resolution.Reset( files );
			else
				resolution.Reset( OpConditions.DestinationExists, files, destFiles );
		}

		private static void form_Closed(object sender, EventArgs e)
		{
			nameBox.SaveAutoComplete();
			Console.WriteLine( "Name: " + nameBox.FileName );
			// A missing or non-bool SKIP attribute prints as Include.
			foreach ( IFileSystemNode node in AllNodes( files ) )
				Console.WriteLine( ( node.FlagAttribute( "SKIP" ) ? "Skip" : "Include" ) + " " + node.Name.Path );
		}
	}
}
