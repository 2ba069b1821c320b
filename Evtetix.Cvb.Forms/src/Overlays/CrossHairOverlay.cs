/*
 * Draws a crosshair through the plug-in registered as "Crosshair", with dash style and pen width
 * handled by PenStyleOverlayPluginBase. Vertex 0 is the crosshair's position. Vertex 1 holds the
 * horizontal and vertical bar sizes as its X and Y, not a second point. Both setters go through
 * DestroyAndCreatePropertyChanged, and Filled is always false.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class CrossHairOverlay :
		PenStyleOverlayPluginBase
	{
		/// <summary>
		/// The size is stored as it is: size (40,20) makes vertex 1 (40,20), whatever the location.
		/// </summary>
		public CrossHairOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point location,
			System.Drawing.Size size,
			object tag)
			: base(text, canDrag, color, xorPaint, false, new System.Drawing.Point[]{location, new System.Drawing.Point(size.Width, size.Height)}, Display.InstalledOverlays["Crosshair"], tag)
		{

		}

		public CrossHairOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point location,
			System.Drawing.Size size) : this(text, canDrag, color, xorPaint, location, size, null)
		{
		}

		public CrossHairOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point location,
			System.Drawing.Size size,
			DashStyle dashStyle,
			int penWidth,
			object tag)
			: base(text, canDrag, color, xorPaint, false, new System.Drawing.Point[]{location, new System.Drawing.Point(size.Width, size.Height)}, Display.InstalledOverlays["Crosshair"], dashStyle, penWidth, tag)
		{
		}

		public CrossHairOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point location,
			System.Drawing.Size size,
			DashStyle dashStyle,
			int penWidth) : this(text, canDrag, color, xorPaint, location, size, dashStyle, penWidth, null)
		{
		}

		public override OverlayPluginBase Clone()
		{
			// The tag is not carried into the copy.
			return new CrossHairOverlay(Text, IsDragable, Color, XORPainting, Location, Size, DashStyle, PenWidth);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Crosshair overlays can never be filled.")
		]
		public override bool Filled
		{
			get { return false; }
			// Any assigned value is ignored.
			set { }
		}

		[
		Category("Appearance"),
		Description("Size of the horizontal (width) and vertical (height) bar of the crosshair.")
		]
		public Size Size
		{
			// Converts vertex 1 back through the Point-to-Size constructor, so X becomes Width and
			// Y becomes Height.
			get { return new Size(vertices_[1]); }
			set
			{
				if (value == new Size(vertices_[1]))
					return;
				vertices_[1] = new Point(value);
				DestroyAndCreatePropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Position of the crosshair.")
		]
		public Point Location
		{
			get { return vertices_[0]; }
			set
			{
				if (value == vertices_[0])
					return;
				// Moving the position leaves vertex 1, and so Size, unchanged.
				vertices_[0] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion
	}
}
