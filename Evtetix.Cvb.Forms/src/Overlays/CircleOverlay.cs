/*
 * Draws a circle overlay through the plug-in registered as "Circle", with dash style and pen width
 * handled by PenStyleOverlayPluginBase. The circle is held as two vertices, the center and one
 * point on the perimeter. The radius is derived from their distance rather than stored. Moving
 * either vertex goes through DestroyAndCreatePropertyChanged, and Radius itself has no setter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.ComponentModel;
using System.ComponentModel.Design;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class CircleOverlay :
		PenStyleOverlayPluginBase
	{
		/// <summary>
		/// The perimeter vertex is placed straight above the center, at the radius rounded to whole
		/// pixels. Center (100,100) and radius 10.4 give (100,90), and a negative radius is taken
		/// by its absolute value.
		/// </summary>
		public CircleOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			double radius,
			object tag)
			: base(text, canDrag, color, xorPaint, filled, new System.Drawing.Point[]{center, new System.Drawing.Point(center.X, center.Y - (int)(Math.Abs(radius) + 0.5))}, Display.InstalledOverlays["Circle"], tag)
		{

		}

		public CircleOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			double radius) : this(text, canDrag, color, xorPaint, filled, center, radius, null)
		{
		}

		public CircleOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			double radius,
			DashStyle dashStyle,
			int penWidth,
			object tag
			)
			: base(text, canDrag, color, xorPaint, filled, new System.Drawing.Point[]{center, new System.Drawing.Point(center.X, center.Y - (int)(Math.Abs(radius) + 0.5))}, Display.InstalledOverlays["Circle"], dashStyle, penWidth, tag)
		{
		}

		public CircleOverlay(
						string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			bool filled,
			System.Drawing.Point center,
			double radius,
			DashStyle dashStyle,
			int penWidth) : this(text, canDrag, color, xorPaint, filled, center, radius, dashStyle, penWidth, null)
		{
		}

		public override OverlayPluginBase Clone()
		{
			// Radius is computed from the current vertices. The copy therefore rebuilds its
			// perimeter point above the center, even if the original's point lies elsewhere, and
			// the tag is dropped.
			return new CircleOverlay(Text, IsDragable, Color, XORPainting, Filled, Center, Radius, DashStyle, PenWidth);
		}
		#region Properties

		[
		Category("Appearance"),
		Description("Radius of the circle.")
		]
		public double Radius
		{
			get
			{
				// This is the Euclidean distance between the two vertices: center (100,100) and
				// perimeter (103,104) give 5.
				double cx = vertices_[0].X - vertices_[1].X;
				double cy = vertices_[0].Y - vertices_[1].Y;

				return Math.Sqrt(cx * cx + cy * cy);
			}
		}

		[
		Category("Appearance"),
		Description("Center of the circle.")
		]
		public Point Center
		{
			get { return vertices_[0]; }
			set
			{
				if (value == vertices_[0])
					return;
				vertices_[0] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Pointer on the circle's perimeter, defining the circle's radius.")
		]
		public Point Perimeter
		{
			get { return vertices_[1]; }
			set
			{
				if (value == vertices_[1])
					return;
				// Moving the perimeter point changes Radius. Moving Center alone also changes it,
				// since the perimeter point stays where it is.
				vertices_[1] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion
	}
}
