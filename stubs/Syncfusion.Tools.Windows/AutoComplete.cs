// A stand-in for Syncfusion's AutoComplete component of its Windows Forms tools, which no
// registry here serves. It holds only the members that NameTextBox calls, written from
// those callers: a list of remembered items, appended to the text of a control as it is
// typed, and saved for its CategoryName in the user's application data folder.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How the remembered items complete a control's text.
	/// </summary>
	public enum AutoCompleteModes
	{
		AutoAppend
	}

	/// <summary>
	/// Remembers items and completes a control's text with them.
	/// </summary>
	public class AutoComplete : Component, ISupportInitialize
	{
		private ArrayList items = new ArrayList();
		private TextBoxBase textBox;
		private int typedLength;
		private bool appending;

		#region Settings, kept as plain values

		public string AccessibleDescription;
		public string AccessibleName;
		public AccessibleRole AccessibleRole;
		public bool AdjustHeightToItemCount;
		public bool AutoAddItem;
		public bool AutoSerialize;
		public string CategoryName = "";
		public int PreferredHeight;

		#endregion

		#region ISupportInitialize members

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		#endregion

		/// <summary>
		/// Completes the control's text with the remembered items in the given mode.
		/// </summary>
		public void SetAutoComplete(Control control, AutoCompleteModes mode)
		{
			textBox = (TextBoxBase)control;
			textBox.TextChanged += new EventHandler( textBox_TextChanged );
		}

		/// <summary>
		/// Remembers an item, the latest first.
		/// </summary>
		public void AddHistoryItem(string item)
		{
			items.Remove( item );
			items.Insert( 0, item );
		}

		/// <summary>
		/// With AutoSerialize, writes the remembered items for the CategoryName.
		/// </summary>
		public void SaveCurrentState()
		{
			if ( !AutoSerialize )
				return;
			Directory.CreateDirectory( Path.GetDirectoryName( StatePath ) );
			File.WriteAllLines( StatePath, (string[])items.ToArray( typeof(string) ) );
		}

		/// <summary>
		/// With AutoSerialize, replaces the remembered items with those saved for the
		/// CategoryName, or with none when nothing was saved.
		/// </summary>
		public void LoadCurrentState()
		{
			if ( !AutoSerialize )
				return;
			items.Clear();
			if ( File.Exists( StatePath ) )
				items.AddRange( File.ReadAllLines( StatePath ) );
		}

		private string StatePath
		{
			get
			{
				string folder = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
				return Path.Combine( Path.Combine( folder, "AutoComplete" ), CategoryName + ".txt" );
			}
		}

		/// <summary>
		/// When the typed text grows and a remembered item starts with it, appends the rest of
		/// that item and selects it.
		/// </summary>
		private void textBox_TextChanged(object sender, EventArgs e)
		{
			if ( appending )
				return;
			string text = textBox.Text;
			bool grew = text.Length > typedLength;
			typedLength = text.Length;
			if ( !grew )
				return;
			foreach ( string item in items )
			{
				if ( item.Length > text.Length && item.StartsWith( text, StringComparison.OrdinalIgnoreCase ) )
				{
					appending = true;
					textBox.Text = text + item.Substring( text.Length );
					textBox.Select( text.Length, item.Length - text.Length );
					appending = false;
					return;
				}
			}
		}
	}
}
