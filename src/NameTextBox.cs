/*
 * A user control that pairs a name text box with an Append button whose pop-up menu inserts a
 * date/time or numeric placeholder token into the name. Each menu choice rewrites the text,
 * joining the token to the trimmed name with a hyphen. Text changes are passed on through
 * NameTextChanged. Names are kept in an autocomplete history under a category name.
 * SaveAutoComplete records the name only when it holds a token, and Reset clears the text and
 * reloads the saved history.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Sage.Presentation.FileTools
{
	public class NameTextBox : System.Windows.Forms.UserControl
	{
		private const string SpecialDateTime = "%dt%";
		private const string SpecialNumericValue = "%nv%";
		private const string DateTimeFormat = "yyyy-MM-dd-HHmm";

		private ButtonWithImage appendButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox nameTxtBox;
		private AutoComplete nameAutoComplete;
		private System.Windows.Forms.ContextMenu insertMenu;
		private System.Windows.Forms.MenuItem menuDateTime;
		private System.Windows.Forms.MenuItem menuNumeric;

		private System.ComponentModel.Container components = null;

		public NameTextBox()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NameTextBox));
			this.appendButton = new Sage.Presentation.FileTools.ButtonWithImage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.nameTxtBox = new System.Windows.Forms.TextBox();
			this.nameAutoComplete = new Syncfusion.Windows.Forms.Tools.AutoComplete();
			this.insertMenu = new System.Windows.Forms.ContextMenu();
			this.menuDateTime = new System.Windows.Forms.MenuItem();
			this.menuNumeric = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.nameAutoComplete)).BeginInit();
			this.SuspendLayout();
			// 
			// appendButton
			// 
			this.appendButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.appendButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.appendButton.Image = ((System.Drawing.Image)(resources.GetObject("appendButton.Image")));
			this.appendButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.appendButton.Location = new System.Drawing.Point(237, 0);
			this.appendButton.Name = "appendButton";
			this.appendButton.Size = new System.Drawing.Size(75, 40);
			this.appendButton.TabIndex = 3;
			this.appendButton.Text = "&Append";
			this.appendButton.Click += new System.EventHandler(this.appendButton_Click);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(231, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(6, 40);
			this.panel1.TabIndex = 2;
			// 
			// nameTxtBox
			// 
			this.nameAutoComplete.SetAutoComplete(this.nameTxtBox, Syncfusion.Windows.Forms.Tools.AutoCompleteModes.AutoAppend);
			this.nameTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nameTxtBox.Location = new System.Drawing.Point(0, 0);
			this.nameTxtBox.Name = "nameTxtBox";
			this.nameTxtBox.Size = new System.Drawing.Size(231, 20);
			this.nameTxtBox.TabIndex = 1;
			this.nameTxtBox.Text = "";
			this.nameTxtBox.TextChanged += new System.EventHandler(this.nameTxtBox_TextChanged);
			// 
			// nameAutoComplete
			// 
			this.nameAutoComplete.AccessibleDescription = null;
			this.nameAutoComplete.AccessibleName = null;
			this.nameAutoComplete.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.nameAutoComplete.AdjustHeightToItemCount = true;
			this.nameAutoComplete.AutoAddItem = false;
			this.nameAutoComplete.AutoSerialize = true;
			this.nameAutoComplete.CategoryName = "";
			this.nameAutoComplete.PreferredHeight = 200;
			// 
			// insertMenu
			// 
			this.insertMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuDateTime,
																					   this.menuNumeric});
			// 
			// menuDateTime
			// 
			this.menuDateTime.Index = 0;
			this.menuDateTime.Text = "Date/Time Stamp";
			this.menuDateTime.Click += new System.EventHandler(this.menuDateTime_Click);
			// 
			// menuNumeric
			// 
			this.menuNumeric.Index = 1;
			this.menuNumeric.Text = "Unique Numeric Value";
			this.menuNumeric.Click += new System.EventHandler(this.menuNumeric_Click);
			// 
			// NameTextBox
			// 
			this.Controls.Add(this.nameTxtBox);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.appendButton);
			this.Name = "NameTextBox";
			this.Size = new System.Drawing.Size(312, 40);
			((System.ComponentModel.ISupportInitialize)(this.nameAutoComplete)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Public properties and events

		public string FileName
		{
			// Only trailing spaces are removed, so "report  " gives "report", while leading spaces
			// and tabs stay.
			get { return nameTxtBox.Text.TrimEnd( ' ' ); }
			set { nameTxtBox.Text = value; }
		}

		public string NameAutoCompleteCategoryName
		{
			get { return nameAutoComplete.CategoryName; }
			set { nameAutoComplete.CategoryName = value; }
		}

		public void Reset()
		{
			nameTxtBox.ResetText();
			nameAutoComplete.LoadCurrentState();
		}

		public void SaveAutoComplete()
		{
			string fileName = nameTxtBox.Text;
			// The raw text is searched, but the trimmed FileName is stored, so names without any
			// token never enter the history.
			if ( fileName.IndexOf( SpecialDateTime ) >= 0 || fileName.IndexOf( SpecialNumericValue ) >= 0 )
			{
				nameAutoComplete.AddHistoryItem( FileName );
				nameAutoComplete.SaveCurrentState();
			}
		}

		public event EventHandler NameTextChanged;
		#endregion

		#region Event Handlers

		private void appendButton_Click(object sender, System.EventArgs e)
		{
			// The point is in button coordinates, so the menu opens just below the button's
			// lower-left corner.
			Point showAt = new Point( 0, appendButton.Height );
			insertMenu.Show( appendButton, showAt );
		}

		private void menuDateTime_Click(object sender, System.EventArgs e)
		{
			// For example, "report " becomes "report-%dt%", while empty text becomes just "%dt%"
			// with no leading hyphen.
			if ( FileName.Length > 0 )
				nameTxtBox.Text = string.Format( "{0}-{1}", FileName, SpecialDateTime );
			else
				nameTxtBox.Text = SpecialDateTime;
		}

		private void menuNumeric_Click(object sender, System.EventArgs e)
		{
			if ( FileName.Length > 0 )
				nameTxtBox.Text = string.Format( "{0}-{1}", FileName, SpecialNumericValue );
			else
				nameTxtBox.Text = SpecialNumericValue;
		}

		private void nameTxtBox_TextChanged(object sender, System.EventArgs e)
		{
			// The event is null when nothing is subscribed, and handlers get the inner text box as
			// sender rather than this control.
			if ( NameTextChanged != null )
				NameTextChanged( sender, e );
		}
		#endregion
	}
}
