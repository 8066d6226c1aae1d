using System;
using System.Collections;
using System.Windows.Forms;

namespace Sage.Presentation.FileTools
{
	/// <summary>
	/// Compares ListViewItems by the text of one column, ascending until the order is toggled.
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		private int column;
		private int order = 1;

		public ListViewItemComparer(int column)
		{
			this.column = column;
		}

		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Turns ascending to descending and back.
		/// </summary>
		public void ToggleSortOrder()
		{
			order = -order;
		}

		public int Compare(object x, object y)
		{
			string a = ( (ListViewItem)x ).SubItems[column].Text;
			string b = ( (ListViewItem)y ).SubItems[column].Text;
			return order * String.Compare( a, b );
		}
	}
}
