/*
 * Tests how the sample folder splits into files and data files, how CONDITIONS flags are matched,
 * how data-directory parts are recognized by path, and how the validator refuses them.
 */
using System;
using System.Resources;
using Sage.Data.File;
using Sage.Presentation.FileTools;
using Xunit;

namespace FileTools.Tests
{
	public class DataFileTests
	{
		/// <summary>
		/// Built per test instance over the shared sample folder, so attributes set in one test do
		/// not reach another.
		/// </summary>
		private FileSet files = new FileSet( Helpers.SampleFolder );

		private static string[] Names(IFileSystemNode[] nodes)
		{
			string[] names = new string[nodes.Length];
			for ( int i = 0; i < nodes.Length; i++ )
				names[i] = nodes[i].Name.BasenameExt;
			// Sorted so the results do not depend on the order the directory is listed in.
			Array.Sort( names );
			return names;
		}

		[Fact]
		public void FileSetSplitsFilesOfAllSubfoldersFromDataFiles()
		{
			// part1 is a plain FileNode because it lacks the ".dat" extension, and b.txt shows
			// that subfolders are read.
			Assert.Equal( new string[] { "a.txt", "b.txt", "part1" }, Names( files.Match( Match.FileNode ) ) );
			Assert.Equal( new string[] { "Sales.dat" }, Names( files.Match( Match.DataFileNode ) ) );
			// Three plain files plus one data file.
			Assert.Equal( 4, files.Match( Match.Or( Match.DataFileNode, Match.FileNode ) ).Length );
		}

		[Fact]
		public void ConditionsMatchNodesThatShareAFlag()
		{
			Helpers.Node( files, "a.txt" ).Attributes["CONDITIONS"] = OpConditions.DestinationExists;
			Helpers.Node( files, "b.txt" ).Attributes["CONDITIONS"] = OpConditions.None;

			Assert.Equal( new string[] { "a.txt" }, Names( files.Match( Match.Conditions( OpConditions.DestinationExists ) ) ) );
			// None is zero, so the AND with any flag is zero and no node matches, not even b.txt,
			// whose CONDITIONS is None.
			Assert.Empty( files.Match( Match.Conditions( OpConditions.None ) ) );
		}

		[Fact]
		public void PartOfDataDirReadsTheFoldersOfTheName()
		{
			Assert.True( DataFileNode.PartOfDataDir( new PathName( "/x/Sales-data/2024/part1" ) ) );
			Assert.True( DataFileNode.PartOfDataDir( new PathName( @"C:\x\Sales-data\part1" ) ) );
			// The last part is the node itself, so a data directory's own path does not count.
			Assert.False( DataFileNode.PartOfDataDir( new PathName( "/x/Sales-data" ) ) );
			// "data" does not end with "-data".
			Assert.False( DataFileNode.PartOfDataDir( new PathName( "/x/data/Sales.dat" ) ) );
		}

		[Fact]
		public void PartialDataFileValidatorRefusesOnlyPartsOfADataFile()
		{
			PartialDataFileValidator validator = new PartialDataFileValidator();
			// Prefilled so the test shows that Validate overwrites the message on refusal and
			// empties it on success.
			string message = "earlier";

			Assert.False( validator.Validate( Helpers.Node( files, "part1" ), ref message ) );
			Assert.Equal( new ResourceManager( "Sage.Presentation.FileTools.Strings", typeof(PartialDataFileValidator).Assembly ).GetString( "PARTIAL_DATA_FILE" ),
				message );
			Assert.True( validator.Validate( Helpers.Node( files, "Sales.dat" ), ref message ) );
			Assert.Equal( "", message );
		}
	}
}
