/*
 * Draws an ellipse of fixed extent through the plug-in registered as "FixCircle", with dash style
 * and pen width from PenStyleOverlayPluginBase. Vertex 0 is the center. Vertex 1 stores the axis
 * extents as X and Y rather than a second point, so moving the center leaves Axis unchanged. Both
 * setters go through DestroyAndCreatePropertyChanged.
 */
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class FixedSizeEllipseOverlay :
		PenStyleOverlayPluginBase
	{
		/// <summary>
		/// The axis Size is copied into vertex 1 unchanged, so axis (30,10) gives vertex 1 (30,10)
		/// for any center.
		/// </summary>
		public FixedSizeEllipseOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			System.Drawing.Size axis,
			object tag)
			: base(text, canDrag, color, xorPaint, filled, new System.Drawing.Point[]{center, new System.Drawing.Point(axis.Width, axis.Height)}, Display.InstalledOverlays["FixCircle"], tag)
		{

		}

		public FixedSizeEllipseOverlay(
					string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			System.Drawing.Size axis) : this(text, canDrag, color, xorPaint, filled, center, axis, null)
		{
		}

		public FixedSizeEllipseOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			System.Drawing.Size axis,
			DashStyle dashStyle,
			int penWidth,
			object tag
			)
			: base(text, canDrag, color, xorPaint, filled, new System.Drawing.Point[]{center, new System.Drawing.Point(axis.Width, axis.Height)}, Display.InstalledOverlays["FixCircle"], dashStyle, penWidth, tag)
		{
		}

		public FixedSizeEllipseOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			System.Drawing.Size axis,
			DashStyle dashStyle,
			int penWidth) : this(text, canDrag, color, xorPaint, filled, center, axis, dashStyle, penWidth, null)
		{
		}

		public override OverlayPluginBase Clone()
		{
			// Built from the current Center, Axis and style values; the tag is not carried over.
			return new FixedSizeEllipseOverlay(Text, IsDragable, Color, XORPainting, Filled, Center, Axis, DashStyle, PenWidth);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Extent of the two main axises of the ellipse.")
		]
		public Size Axis
		{
			// Reads vertex 1's X and Y back as Width and Height.
			get { return new Size(vertices_[1].X, vertices_[1].Y); }
			set
			{
				if (value == new Size(vertices_[1].X, vertices_[1].Y))
					return;
				vertices_[1] = new Point(value.Width, value.Height);
				DestroyAndCreatePropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Position of the center of the ellipse.")
		]
		public Point Center
		{
			get { return vertices_[0]; }
			set
			{
				if (value == vertices_[0])
					return;
				// Only the center vertex moves, because the axis entry does not depend on it.
				vertices_[0] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion
	}
}
