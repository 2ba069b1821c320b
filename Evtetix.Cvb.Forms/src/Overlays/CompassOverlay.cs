/*
 * Draws a compass needle, with a base circle and an optional label, through the plug-in registered
 * as "NamedCompass". The needle's start (vertex 0) and end (vertex 1) form the geometry. angle_
 * and length_ are caches that the Angle and Length getters refresh from those vertices. The Angle
 * and Length setters rebuild vertex 1 from the caches through PlaceNeedleEnd. Location moves only
 * vertex 0 and goes through DestroyAndCreatePropertyChanged. The other setters call
 * OpiDataPropertyChanged, and CreatePluginData passes the style fields, the cached length, the
 * angle in degrees and the label text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;


using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class CompassOverlay :
		ExtendedOverlayPluginBase<CompassPlugInData>
	{
		/// <summary>
		/// These style settings go into CompassPlugInData unchanged, except opaqueLabel_, which is
		/// inverted. Only fontSize_ and penWidth_ are range-checked, and only through their
		/// setters.
		/// </summary>
		private bool showAngle_;
		private NeedleMode needleMode_;
		private bool opaqueLabel_;
		private int fontSize_;

		private int penWidth_;
		private int circleRadius_;
		private int baseRadius_;
		/// <summary>
		/// Cached needle direction and length. The vertices decide the real values, and the getters
		/// overwrite these fields before returning.
		/// </summary>
		private Angle angle_;
		private int length_;

		/// <summary>
		/// Vertex 1 is location plus length along the angle, truncated toward zero on each axis.
		/// Filled is always passed as true, and none of the radius, width or size arguments is
		/// validated here.
		/// </summary>
		public CompassOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point location,
			int length,
			Angle angle,
			int baseRadius,
			int circleRadius,
			int penWidth,
			int fontSize,
			bool opaqueLabel,
			Cvb.Forms.Overlays.NeedleMode mode,
			bool showAngle,
			object tag
			) :
			base(text, canDrag, color, xorPaint, true,
				new System.Drawing.Point[] { location, new System.Drawing.Point((int)(location.X + AngleMath.Cos(angle) * length), (int)(location.Y + AngleMath.Sin(angle) * length)) },
				Display.InstalledOverlays["NamedCompass"], tag)
		{
			length_ = length;
			angle_ = angle;
			baseRadius_ = baseRadius;
			circleRadius_ = circleRadius;
			penWidth_ = penWidth;
			fontSize_ = fontSize;
			opaqueLabel_ = opaqueLabel;
			needleMode_ = mode;
			showAngle_ = showAngle;

			// Called after every field is set, and with true, unlike the setters.
			OpiDataPropertyChanged(true);
		}

		public CompassOverlay(
			string text,
			bool canDrag,
			System.Drawing.Color color,
			bool xorPaint,
			System.Drawing.Point location,
			int length,
			Angle angle,
			int baseRadius,
			int circleRadius,
			int penWidth,
			int fontSize,
			bool opaqueLabel,
			Cvb.Forms.Overlays.NeedleMode mode,
			bool showAngle
			) : this(text, canDrag, color, xorPaint, location, length, angle, baseRadius, circleRadius, penWidth, fontSize, opaqueLabel, mode, showAngle, null)
		{
		}

		public override OverlayPluginBase Clone()
		{
			// Length and Angle are read through their getters, so the copy is built from the
			// current vertices rather than the caches. The tag is not passed on.
			return new CompassOverlay(Text, IsDragable, Color, XORPainting, Location, Length, Angle, BaseRadius, CircleRadius, PenWidth, FontSize, OpaqueLabel, NeedleMode, ShowAngle);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Indicates whether or not the overlay should display the current angle.")
		]
		public bool ShowAngle
		{
			get { return showAngle_; }
			set
			{
				if (value == showAngle_)
					return;
				showAngle_ = value;
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Indicates the compass needle behavior."),
		]
		public Cvb.Forms.Overlays.NeedleMode NeedleMode
		{
			get { return needleMode_; }
			set
			{
				if (value == needleMode_)
					return;
				needleMode_ = value;
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Indicates whether the compass label is opaque or transparent.")
		]
		public bool OpaqueLabel
		{
			get { return opaqueLabel_; }
			set
			{
				if (value == opaqueLabel_)
					return;
				opaqueLabel_ = value;
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Font size for the compass label.")
		]
		public int FontSize
		{
			get { return fontSize_; }
			set
			{
				if (value == fontSize_)
					return;
				// Values below 1 throw ArgumentException before the field changes.
				if (value < 1)
				{
					throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));
				}
				fontSize_ = value;

				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Width of the pen to be used for painting.")
		]
		public int PenWidth
		{
			get { return penWidth_; }
			set
			{
				if (value == penWidth_)
					return;
				// Zero and negative widths throw before penWidth_ changes.
				if (value <= 0)
				{
					throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));
				}
				penWidth_ = value;

				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Radius of the additional circle around the base.")
		]
		public int CircleRadius
		{
			get { return circleRadius_; }
			set
			{
				if (value == circleRadius_)
					return;
				circleRadius_ = value;
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Radius of the compass base.")
		]
		public int BaseRadius
		{
			get { return baseRadius_; }
			set
			{
				if (value == baseRadius_)
					return;
				baseRadius_ = value;
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Direction of the compass needle (in radians).")
		]
		public Angle Angle
		{
			get
			{
				// Gives the direction from vertex 0 to vertex 1. Reading Angle also refreshes
				// angle_, the cache that the Length setter uses.
				int cx = vertices_[1].X - vertices_[0].X;
				int cy = vertices_[1].Y - vertices_[0].Y;

				angle_ = AngleMath.Atan2(cy, cx);

				return angle_;
			}
			set
			{
				// Vertex 1 is rebuilt from the new angle and the current length, as in Length.
				if (value == Angle)
					return;
				// Refreshes length_ from the vertices, so PlaceNeedleEnd keeps the needle's
				// current length instead of an older cached one.
				length_ = Length;
				angle_ = value;
				PlaceNeedleEnd();
				OpiDataPropertyChanged();
			}
		}


		[
		Category("Appearance"),
		Description("Compass plugin will always be painted filled.")
		]
		public new bool Filled
		{
			get { return true; }
			// Any assigned value is ignored, and Filled stays true.
			set { }
		}


		[
		Category("Appearance"),
		Description("Compass plugin will always be painted filled.")
		]
		public new string Text
		{
			get { return base.Text; }
			set
			{
				if (value == Text)
					return;
				base.Text = value;
				// The text also reaches the plug-in as the label, so a change is signalled as
				// plug-in data rather than geometry.
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Length of the Compass Needle."),
		]
		public int Length
		{
			get
			{
				int cx = vertices_[1].X - vertices_[0].X;
				int cy = vertices_[1].Y - vertices_[0].Y;

				// Rounds to the nearest pixel: vertices (0,0) and (3,4) give sqrt(25) + 0.5, which
				// truncates to 5.
				length_ = (int)(Math.Sqrt(cx * cx + cy * cy) + 0.5);

				return length_;
			}
			set
			{
				// The check compares against the cached length_, not the getter, so it sees the
				// value from the last Length or Angle access.
				if (value == length_)
					return;
				length_ = value;

				// Vertex 1 is rebuilt from the cached angle_.
				PlaceNeedleEnd();

				OpiDataPropertyChanged();
			}
		}

		/// <summary>
		/// Rebuilds vertex 1 from angle_ and length_, adding 0.5 before truncating. The constructor
		/// truncates without adding.
		/// </summary>
		private void PlaceNeedleEnd()
		{
			vertices_[1].X = vertices_[0].X + (int)(AngleMath.Cos(angle_) * length_ + 0.5);
			vertices_[1].Y = vertices_[0].Y + (int)(AngleMath.Sin(angle_) * length_ + 0.5);
		}

		[
		Category("Appearance"),
		Description("Location of the Compass Needle.")
		]
		public Point Location
		{
			get { return vertices_[0]; }
			set
			{
				if (value == vertices_[0])
					return;
				// Only vertex 0 changes, so the needle end stays put and both Length and Angle
				// read differently afterwards.
				vertices_[0] = value;
				DestroyAndCreatePropertyChanged();
			}
		}


		#endregion

		protected override CompassPlugInData CreatePluginData()
		{
			// The transparency flag is the inverse of OpaqueLabel. NeedleMode maps to two flags,
			// one for Fixed and one for SnapBack, so any other mode sends both as false. Length
			// and angle come from the caches, so they reflect the last getter or setter use.
			return new CompassPlugInData(
				length_,
				angle_.Deg,
				baseRadius_,
				circleRadius_,
				penWidth_,
				fontSize_,
				!opaqueLabel_,
				Text,
				needleMode_ == NeedleMode.Fixed,
				needleMode_ == NeedleMode.SnapBack,
				showAngle_);
		}
	}
}
