/*
 * Draws a straight line through the plug-in registered as "Line", with dash style and pen width
 * from PenStyleOverlayPluginBase. The two vertices are the start and end points themselves. Each
 * can be moved alone through DestroyAndCreatePropertyChanged. Filled is always false, and the
 * constructors also pass false for it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class LineOverlay :
		PenStyleOverlayPluginBase
	{
		/// <summary>
		/// Start and end become vertices 0 and 1 as given, with no check on their order or on the
		/// two points being distinct.
		/// </summary>
		public LineOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point start,
			System.Drawing.Point end,
			object tag)
			: base(text, canDrag, color, xorPaint, false, new System.Drawing.Point[]{start, end}, Display.InstalledOverlays["Line"], tag)
		{

		}

		public LineOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point start,
			System.Drawing.Point end) : this(text, canDrag, color, xorPaint, start, end, null)
		{
		}

		public LineOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point start,
			System.Drawing.Point end,
			DashStyle dashStyle,
			int penWidth,
			object tag)
			: base(text, canDrag, color, xorPaint, false, new System.Drawing.Point[]{start, end}, Display.InstalledOverlays["Line"], dashStyle, penWidth, tag)
		{
		}

		public LineOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point start,
			System.Drawing.Point end,
			DashStyle dashStyle,
			int penWidth) : this(text, canDrag, color, xorPaint, start, end, dashStyle, penWidth, null)
		{
		}

		public override OverlayPluginBase Clone()
		{
			// Copies the points and style but not the tag.
			return new LineOverlay(Text, IsDragable, Color, XORPainting, Start, End, DashStyle, PenWidth);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Specifies whether or not the overlay should be filled.")
		]
		public override bool Filled
		{
			get { return false; }
			// Ignores the assigned value, so Filled stays false.
			set { }
		}

		[
		Category("Appearance"),
		Description("Start point of the line.")
		]
		public Point Start
		{
			get { return vertices_[0]; }
			set
			{
				if (value == vertices_[0])
					return;
				vertices_[0] = value;
				// Moving the start leaves End where it is, so the line's length and direction
				// change.
				DestroyAndCreatePropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("End point of the line.")
		]
		public Point End
		{
			get { return vertices_[1]; }
			set
			{
				if (value == vertices_[1])
					return;
				vertices_[1] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion
	}

}
