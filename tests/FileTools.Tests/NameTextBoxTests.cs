/*
 * Tests the name box hosted on a shown form, found through its inner text box and private menu
 * fields by name. The tests cover trailing-space trimming, change events, the Append menu's
 * placement and placeholders, the system-style image button, and name history completing in a
 * later box of the same category. Each test gets a new box and form, disposed afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sage.Presentation.FileTools;
using Xunit;

namespace FileTools.Tests
{
	public class NameTextBoxTests : IDisposable
	{
		private NameTextBox nameBox = new NameTextBox();
		private Form form;
		private TextBox textBox;
		private int changes;

		public NameTextBoxTests()
		{
			form = Helpers.Show( nameBox );
			// Find searches nested controls, since the text box sits inside the user control.
			textBox = (TextBox)nameBox.Controls.Find( "nameTxtBox", true )[0];
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private void AssertAppends(string menuName, string typed, string expected)
		{
			textBox.Text = typed;
			( (MenuItem)Helpers.Field( nameBox, menuName ) ).PerformClick();
			Assert.Equal( expected, nameBox.FileName );
		}

		[Fact]
		public void FileNameIsTheTypedNameWithoutTrailingSpaces()
		{
			nameBox.NameTextChanged += new EventHandler( nameBox_NameTextChanged );
			textBox.Text = "  Backup  ";
			// Only trailing spaces are dropped; leading ones stay.
			Assert.Equal( "  Backup", nameBox.FileName );
			nameBox.FileName = "Other";
			Assert.Equal( "Other", textBox.Text );
			// One change for the typed text and one for setting FileName.
			Assert.Equal( 2, changes );
		}

		private void nameBox_NameTextChanged(object sender, EventArgs e)
		{
			changes++;
		}

		[Fact]
		public void AppendMenuOpensBelowTheButtonAndAppendsPlaceholders()
		{
			Button appendButton = (Button)nameBox.Controls.Find( "appendButton", true )[0];
			// Queued before the click because the menu runs a modal loop that keeps PerformClick
			// from returning until CloseMenu shuts it.
			new Later( form, new MethodInvoker( CloseMenu ) );
			appendButton.PerformClick();
			// The menu opens at the button's bottom-left corner.
			Assert.Equal( appendButton.PointToScreen( new Point( 0, appendButton.Height ) ), menuShownAt );

			// A placeholder goes after a hyphen when text is present, alone when the box is empty.
			AssertAppends( "menuDateTime", "Backup", "Backup-%dt%" );
			AssertAppends( "menuDateTime", "", "%dt%" );
			AssertAppends( "menuNumeric", "Backup", "Backup-%nv%" );
			AssertAppends( "menuNumeric", "", "%nv%" );
		}

		[Fact]
		public void SystemStyleButtonDrawsItsImageAtItsAlignment()
		{
			ButtonWithImage button = new ButtonWithImage();
			button.FlatStyle = FlatStyle.System;
			button.Size = new Size( 75, 40 );
			button.Image = new Bitmap( 16, 16 );
			using ( Graphics graphics = Graphics.FromImage( button.Image ) )
				graphics.Clear( Color.Red );
			button.ImageAlign = ContentAlignment.MiddleRight;

			Bitmap drawn = new Bitmap( 75, 40 );
			button.DrawToBitmap( drawn, new Rectangle( 0, 0, 75, 40 ) );
			// The image spans x 55 to 70 and y 12 to 27, so pixel (62, 20) is red.
			Assert.Equal( Color.Red.ToArgb(), drawn.GetPixel( 62, 20 ).ToArgb() );
			// The button's centre would be red if the image were centred at x 29 to 44.
			Assert.NotEqual( Color.Red.ToArgb(), drawn.GetPixel( 37, 20 ).ToArgb() );
		}

		[Fact]
		public void SavedPlaceholderNamesCompleteInALaterBoxOfTheCategory()
		{
			// A unique category keeps the saved history file apart from other runs.
			string category = "NameTextBoxTests." + Guid.NewGuid().ToString( "N" );
			nameBox.NameAutoCompleteCategoryName = category;
			nameBox.FileName = "Plain";
			nameBox.SaveAutoComplete();
			// The trailing spaces are dropped before saving, as the completion below shows.
			nameBox.FileName = "Backup-%dt%  ";
			nameBox.SaveAutoComplete();

			NameTextBox later = new NameTextBox();
			using ( Form laterForm = Helpers.Show( later ) )
			{
				TextBox laterText = (TextBox)later.Controls.Find( "nameTxtBox", true )[0];
				later.NameAutoCompleteCategoryName = category;
				later.FileName = "Stale";
				// Reset clears the stale text and loads the saved history for the category.
				later.Reset();
				Assert.Equal( "", laterText.Text );
				later.FileName = "Back";
				// Typing "Back" completes to the remembered "Backup-%dt%".
				Assert.Equal( "Backup-%dt%", laterText.Text );
				// Emptying first makes "Pla" count as grown text, so completion is attempted; it
				// stays "Pla" because "Plain", with no placeholder, was not remembered.
				later.FileName = "";
				later.FileName = "Pla";
				Assert.Equal( "Pla", laterText.Text );
			}
		}

		private Point menuShownAt;

		/// <summary>
		/// Notes where the open Append menu stands on the screen, and closes it.
		/// </summary>
		private void CloseMenu()
		{
			Menu insertMenu = (Menu)Helpers.Field( nameBox, "insertMenu" );
			// Mono keeps a context menu's window and its tracker in these fields.
			menuShownAt = ( (Control)Helpers.Field( typeof(Menu), insertMenu, "Wnd" ) ).Location;
			// Deactivating the tracker closes the menu so the click in the test returns.
			Helpers.Call( Helpers.Field( typeof(Menu), insertMenu, "tracker" ), "Deactivate" );
		}
	}
}
