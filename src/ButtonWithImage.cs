/*
 * Paints a button's image itself when it uses the system flat style. After the base painting it
 * places the image at the left, right, top or bottom edge with a 4-pixel margin, as ImageAlign
 * asks. On an axis where no edge is named, the image is centred.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Sage.Presentation.FileTools
{
	/// <summary>
	/// A Button that shows its Image at its ImageAlign even with FlatStyle.System, where the
	/// base button draws no image.
	/// </summary>
	public class ButtonWithImage : System.Windows.Forms.Button
	{
		private const int ImageMargin = 4;
		private const ContentAlignment AnyLeft = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;
		private const ContentAlignment AnyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
		private const ContentAlignment AnyTop = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
		private const ContentAlignment AnyBottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint( e );
			// For other styles, or with no image, only the base painting is kept.
			if ( FlatStyle != FlatStyle.System || Image == null )
				return;

			Rectangle area = ClientRectangle;
			// Centred by default: a 16×16 image on a 75×40 button lands at x 29, y 12.
			int x = area.Left + ( area.Width - Image.Width ) / 2;
			int y = area.Top + ( area.Height - Image.Height ) / 2;
			// The Any masks let one test cover all three alignments on a side; MiddleRight on that
			// button gives x = 75 − 16 − 4 = 55.
			if ( ( ImageAlign & AnyLeft ) != 0 )
				x = area.Left + ImageMargin;
			else if ( ( ImageAlign & AnyRight ) != 0 )
				x = area.Right - Image.Width - ImageMargin;
			if ( ( ImageAlign & AnyTop ) != 0 )
				y = area.Top + ImageMargin;
			else if ( ( ImageAlign & AnyBottom ) != 0 )
				y = area.Bottom - Image.Height - ImageMargin;
			e.Graphics.DrawImage( Image, x, y, Image.Width, Image.Height );
		}
	}
}
