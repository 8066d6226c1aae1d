/*
 * Tests the resolution list against the sample folder: which rows a reset shows, the destination
 * column, Include and Skip through buttons, menu and double-click, column sorting, renamed states
 * and validator refusals. Each test gets a new control and FileSet, shows the control on a form,
 * and disposes that form afterwards. Controls, menu items and message boxes are reached by name or
 * through reflection.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using Sage.Data.File;
using Sage.Presentation.FileTools;
using Xunit;

namespace FileTools.Tests
{
	public class SimpleResolutionTests : IDisposable
	{
		private SimpleResolution resolution = new SimpleResolution();
		private FileSet files = new FileSet( Helpers.SampleFolder );
		private Form form;
		private ListView listView;

		public SimpleResolutionTests()
		{
			// Found before the form is shown; Find searches nested controls.
			listView = (ListView)resolution.Controls.Find( "listView", true )[0];
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private void ShowAndReset()
		{
			form = Helpers.Show( resolution );
			// The reset follows the show.
			resolution.Reset( files );
		}

		private ListViewItem Row(string name)
		{
			foreach ( ListViewItem item in listView.Items )
			{
				// Column 1 holds the file name; column 0 holds the state text.
				if ( item.SubItems[1].Text == name )
					return item;
			}
			return null;
		}

		private void Click(string buttonName)
		{
			( (Button)resolution.Controls.Find( buttonName, true )[0] ).PerformClick();
		}

		private void ClickMenu(string menuName)
		{
			( (MenuItem)Helpers.Field( resolution, menuName ) ).PerformClick();
		}

		private string Strings(string name)
		{
			// Reading the control's own resources keeps the assertions independent of the wording.
			return new ResourceManager( "Sage.Presentation.FileTools.Strings", typeof(SimpleResolution).Assembly ).GetString( name );
		}

		[Fact]
		public void ResetListsEveryFileAndDataFileWithItsState()
		{
			// Set before the reset so the row starts in the Skip state.
			Helpers.Node( files, "b.txt" ).Attributes["SKIP"] = true;
			ShowAndReset();

			// Without the destination column there are three columns: state, name and source path.
			Assert.Equal( 3, listView.Columns.Count );
			Assert.Equal( "Source Path", listView.Columns[2].Text );
			// All four files are listed, the data-directory part included.
			Assert.Equal( 4, listView.Items.Count );
			IFileSystemNode a = Helpers.Node( files, "a.txt" );
			Assert.Equal( new string[] { "Include", "a.txt", a.Name.Path }, Texts( Row( "a.txt" ) ) );
			Assert.Equal( "Skip", Row( "b.txt" ).Text );
			Assert.NotNull( Row( "Sales.dat" ) );
			Assert.NotNull( Row( "part1" ) );
		}

		private static string[] Texts(ListViewItem item)
		{
			string[] texts = new string[item.SubItems.Count];
			for ( int i = 0; i < texts.Length; i++ )
				texts[i] = item.SubItems[i].Text;
			return texts;
		}

		[Fact]
		public void ResetWithConditionsListsOnlyTheNodesTheyHit()
		{
			Helpers.Node( files, "Sales.dat" ).Attributes["CONDITIONS"] = OpConditions.DestinationExists;
			form = Helpers.Show( resolution );
			// Only Sales.dat carries the DestinationExists flag, so it is the single row.
			resolution.Reset( OpConditions.DestinationExists, files );

			Assert.Equal( "Sales.dat", ( (ListViewItem)Assert.Single( listView.Items ) ).SubItems[1].Text );
		}

		[Fact]
		public void DestinationColumnShowsEachNodesDestination()
		{
			// The sub folder holds only b.txt, so the destination set has one file.
			FileSet destFiles = new FileSet( System.IO.Path.Combine( Helpers.SampleFolder, "sub" ) );
			IFileSystemNode a = Helpers.Node( files, "a.txt" );
			a.Attributes["CONDITIONS"] = OpConditions.DestinationExists;
			IFileSystemNode destB = Helpers.Node( destFiles, "b.txt" );
			a.Attributes["DESTINATION"] = destB;
			// The destination set's own hits fill the column of the source file of their name.
			Helpers.Node( files, "b.txt" ).Attributes["CONDITIONS"] = OpConditions.DestinationExists;
			destB.Attributes["CONDITIONS"] = OpConditions.DestinationExists;
			resolution.DisplayDestinationColumn = true;
			form = Helpers.Show( resolution );
			resolution.Reset( OpConditions.DestinationExists, files, destFiles );

			Assert.Equal( "Destination Path", listView.Columns[2].Text );
			// Only a.txt and b.txt carry the flag in the source set.
			Assert.Equal( 2, listView.Items.Count );
			// With the destination shown, the columns are state, name, destination path and source
			// path.
			Assert.Equal( new string[] { "Include", "a.txt", destB.Name.Path, a.Name.Path }, Texts( Row( "a.txt" ) ) );
			Assert.Equal( destB.Name.Path, Row( "b.txt" ).SubItems[2].Text );
		}

		[Fact]
		public void IncludeAndSkipSetTheRowStateAndTheSkipAttribute()
		{
			ShowAndReset();
			ListViewItem row = Row( "a.txt" );
			IFileSystemNode node = (IFileSystemNode)row.Tag;
			// The Include and Skip actions work on the selected rows.
			row.Selected = true;

			Click( "buttonSkip" );
			Assert.Equal( "Skip", row.Text );
			Assert.True( node.FlagAttribute( "SKIP" ) );
			Click( "buttonAction" );
			Assert.Equal( "Include", row.Text );
			Assert.False( node.FlagAttribute( "SKIP" ) );
			ClickMenu( "menuSkip" );
			Assert.Equal( "Skip", row.Text );
			ClickMenu( "menuAction" );
			Assert.Equal( "Include", row.Text );
			// A double-click toggles the selected row; b.txt, unselected, keeps its state.
			Helpers.Raise( listView, "OnDoubleClick", EventArgs.Empty );
			Assert.Equal( "Skip", row.Text );
			Assert.Equal( "Include", Row( "b.txt" ).Text );

			// None skips every row and All includes every one, whatever was selected.
			Click( "buttonNone" );
			foreach ( ListViewItem item in listView.Items )
				Assert.True( ( (IFileSystemNode)item.Tag ).FlagAttribute( "SKIP" ) );
			Click( "buttonAll" );
			foreach ( ListViewItem item in listView.Items )
				Assert.Equal( "Include", item.Text );

			resolution.Clear();
			Assert.Empty( listView.Items );
		}

		[Fact]
		public void ColumnClickSortsAndASecondClickReverses()
		{
			ShowAndReset();

			Helpers.Raise( listView, "OnColumnClick", new ColumnClickEventArgs( 1 ) );
			// Ascending by name: "part1" sorts before "Sales.dat" because p comes before s.
			Assert.Equal( new string[] { "a.txt", "b.txt", "part1", "Sales.dat" }, Names() );
			// A second click on the same column toggles the comparer's order and reverses the
			// rows.
			Helpers.Raise( listView, "OnColumnClick", new ColumnClickEventArgs( 1 ) );
			Assert.Equal( new string[] { "Sales.dat", "part1", "b.txt", "a.txt" }, Names() );
		}

		private string[] Names()
		{
			string[] names = new string[listView.Items.Count];
			for ( int i = 0; i < names.Length; i++ )
				names[i] = listView.Items[i].SubItems[1].Text;
			return names;
		}

		[Fact]
		public void StateNamesRenameRowsMenuAndButtons()
		{
			Helpers.Node( files, "b.txt" ).Attributes["SKIP"] = true;
			ShowAndReset();

			// Renaming updates rows that already exist.
			resolution.ActionStateName = "Copy";
			resolution.SkipStateName = "Leave";
			Assert.Equal( "Copy", Row( "a.txt" ).Text );
			Assert.Equal( "Leave", Row( "b.txt" ).Text );
			Assert.Equal( "Copy", ( (MenuItem)Helpers.Field( resolution, "menuAction" ) ).Text );
			Assert.Equal( "Leave", ( (MenuItem)Helpers.Field( resolution, "menuSkip" ) ).Text );
			Assert.Equal( "&Copy", resolution.Controls.Find( "buttonAction", true )[0].Text );
			// The All button's mnemonic moves to the next letter so it does not clash with the
			// single-row button's.
			Assert.Equal( "C&opy All", resolution.Controls.Find( "buttonAll", true )[0].Text );
			Assert.Equal( "&Leave", resolution.Controls.Find( "buttonSkip", true )[0].Text );
			Assert.Equal( "L&eave All", resolution.Controls.Find( "buttonNone", true )[0].Text );

			// An empty name falls back; the mnemonic passes over the N of None.
			resolution.ActionStateName = "";
			Assert.Equal( "Include", Row( "a.txt" ).Text );
			Assert.Equal( "In&clude All", resolution.Controls.Find( "buttonAll", true )[0].Text );
		}

		[Fact]
		public void ValidatorRefusesToIncludeAPartOfADataFile()
		{
			// Set before the reset.
			resolution.ActionValidator = new PartialDataFileValidator();
			ShowAndReset();
			// Skipping everything first means both selected rows need including.
			Click( "buttonNone" );
			Row( "part1" ).Selected = true;
			Row( "a.txt" ).Selected = true;

			// Queued before the click because the message box blocks it until CloseMessageBox
			// closes the box.
			new Later( form, new MethodInvoker( CloseMessageBox ) );
			Click( "buttonAction" );
			Assert.Equal( Strings( "FILE_TOOLS" ), messageCaption );
			// The refusal names the state and the file, then a blank line, then the validator's
			// message.
			Assert.Equal( string.Format( Strings( "CANNOT_PERFORM_ACTION" ), "Include", "part1" ) + "\n\n" + Strings( "PARTIAL_DATA_FILE" ),
				messageText );
			// The refused row stays skipped while the other selected row is still included.
			Assert.Equal( "Skip", Row( "part1" ).Text );
			Assert.True( ( (IFileSystemNode)Row( "part1" ).Tag ).FlagAttribute( "SKIP" ) );
			Assert.Equal( "Include", Row( "a.txt" ).Text );
		}

		private string messageCaption;
		private string messageText;

		private void CloseMessageBox()
		{
			foreach ( Form open in Application.OpenForms )
			{
				// The message box is found among the open forms by its type name.
				if ( open.GetType().Name == "MessageBoxForm" )
				{
					messageCaption = open.Text;
					// Mono's message box paints its text and keeps it in this field.
					messageText = (string)Helpers.Field( open, "msgbox_text" );
					open.Close();
					return;
				}
			}
		}
	}
}
