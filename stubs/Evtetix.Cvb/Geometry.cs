// Stand-in for the geometry types of the maker's core .NET library (not available here):
// only the members that Evtetix.Cvb.Forms calls, computed for real.
using System;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb
{
  /// <summary>Integer point.</summary>
  public struct Point2D
  {
    public static readonly Point2D Empty = new Point2D(0, 0);

    public Point2D(int x, int y) { X = x; Y = y; }

    public int X { get; set; }
    public int Y { get; set; }

    public override string ToString() => $"({X}, {Y})";
  }

  /// <summary>Point or vector with double coordinates; blittable, as it is part of <see cref="Area2D"/>.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Point2Dd
  {
    private double x_;
    private double y_;

    public Point2Dd(double x, double y) { x_ = x; y_ = y; }

    public Point2Dd(Point2D p) : this(p.X, p.Y) { }

    public double X { get => x_; set => x_ = value; }
    public double Y { get => y_; set => y_ = value; }

    public double Length => Math.Sqrt(x_ * x_ + y_ * y_);

    public static Point2Dd operator +(Point2Dd a, Point2Dd b) => new Point2Dd(a.X + b.X, a.Y + b.Y);
    public static Point2Dd operator -(Point2Dd a, Point2Dd b) => new Point2Dd(a.X - b.X, a.Y - b.Y);
    public static Point2Dd operator *(double f, Point2Dd p) => new Point2Dd(f * p.X, f * p.Y);

    public override string ToString() => $"({X}, {Y})";
  }

  /// <summary>Axis-parallel rectangle; Right and Bottom are coordinates, not width and height.</summary>
  public struct Rect : IEquatable<Rect>
  {
    public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

    public Rect(Point2D location, System.Drawing.Size size) : this(location.X, location.Y, location.X + size.Width, location.Y + size.Height) { }

    public static Rect FromLTRB(int left, int top, int right, int bottom) => new Rect(left, top, right, bottom);

    public int Left { get; set; }
    public int Top { get; set; }
    public int Right { get; set; }
    public int Bottom { get; set; }
    public int Width => Right - Left;
    public int Height => Bottom - Top;

    /// <summary>True if the point lies in [Left, Right) x [Top, Bottom).</summary>
    public bool Contains(Point2Dd p) => p.X >= Left && p.X < Right && p.Y >= Top && p.Y < Bottom;

    public bool Equals(Rect other) => Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;
    public override bool Equals(object obj) => obj is Rect r && Equals(r);
    public override int GetHashCode() => Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
    public static bool operator ==(Rect a, Rect b) => a.Equals(b);
    public static bool operator !=(Rect a, Rect b) => !a.Equals(b);

    public override string ToString() => $"({Left}, {Top}, {Right}, {Bottom})";
  }

  /// <summary>Parallelogram given by P0 and the ends of its two sides, P1 and P2; passed by value to the display renderer.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Area2D : IEquatable<Area2D>
  {
    private Point2Dd p0_;
    private Point2Dd p1_;
    private Point2Dd p2_;

    public static readonly Area2D Empty = new Area2D();

    public Area2D(Point2Dd p0, Point2Dd p1, Point2Dd p2) { p0_ = p0; p1_ = p1; p2_ = p2; }

    public Area2D(Rect rect) : this(new Point2Dd(rect.Left, rect.Top), new Point2Dd(rect.Right, rect.Top), new Point2Dd(rect.Left, rect.Bottom)) { }

    public Point2Dd P0 { get => p0_; set => p0_ = value; }
    public Point2Dd P1 { get => p1_; set => p1_ = value; }
    public Point2Dd P2 { get => p2_; set => p2_ = value; }

    public bool Equals(Area2D o) => p0_.X == o.p0_.X && p0_.Y == o.p0_.Y && p1_.X == o.p1_.X && p1_.Y == o.p1_.Y && p2_.X == o.p2_.X && p2_.Y == o.p2_.Y;
    public override bool Equals(object obj) => obj is Area2D a && Equals(a);
    public override int GetHashCode() => p0_.GetHashCode() ^ (p1_.GetHashCode() << 1) ^ (p2_.GetHashCode() << 2);
    public static bool operator ==(Area2D a, Area2D b) => a.Equals(b);
    public static bool operator !=(Area2D a, Area2D b) => !a.Equals(b);

    public override string ToString() => $"[{P0}, {P1}, {P2}]";
  }

  /// <summary>An angle, kept in radians.</summary>
  public struct Angle : IEquatable<Angle>
  {
    private readonly double rad_;

    private Angle(double rad) { rad_ = rad; }

    /// <summary>With <paramref name="trim"/> the angle is brought into (-pi, pi].</summary>
    public static Angle FromRadians(double rad, bool trim)
    {
      if (trim)
      {
        rad = Math.IEEERemainder(rad, 2 * Math.PI);
        if (rad <= -Math.PI) rad += 2 * Math.PI;
      }
      return new Angle(rad);
    }

    public double Rad => rad_;
    public double Deg => rad_ * 180.0 / Math.PI;

    public bool Equals(Angle other) => rad_ == other.rad_;
    public override bool Equals(object obj) => obj is Angle a && Equals(a);
    public override int GetHashCode() => rad_.GetHashCode();
    public static bool operator ==(Angle a, Angle b) => a.Equals(b);
    public static bool operator !=(Angle a, Angle b) => !a.Equals(b);
  }

  public static class AngleMath
  {
    public static Angle Atan2(double y, double x) => Angle.FromRadians(Math.Atan2(y, x), false);
    public static double Sin(Angle a) => Math.Sin(a.Rad);
    public static double Cos(Angle a) => Math.Cos(a.Rad);
  }

  /// <summary>2x2 matrix given by its two column vectors.</summary>
  public struct Matrix2D
  {
    private readonly Point2Dd c0_;
    private readonly Point2Dd c1_;

    public Matrix2D(Point2Dd column0, Point2Dd column1) { c0_ = column0; c1_ = column1; }

    public static Point2Dd operator *(Matrix2D m, Point2Dd p) => new Point2Dd(m.c0_.X * p.X + m.c1_.X * p.Y, m.c0_.Y * p.X + m.c1_.Y * p.Y);
  }
}

namespace Evtetix.Cvb.Extensions
{
  using System.Drawing;

  public static class PointExtensions
  {
    public static Point2Dd ToPoint2D(this Point p) => new Point2Dd(p.X, p.Y);
    public static Point ToPoint(this Point2Dd p) => new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
    public static Point2Dd Add(this Point2Dd a, Point b) => new Point2Dd(a.X + b.X, a.Y + b.Y);
  }
}

namespace Evtetix.Cvb.Collections.Generic
{
  public static class ArrayExtensions
  {
    public static void Swap<T>(this T[] array, int i, int j)
    {
      var t = array[i];
      array[i] = array[j];
      array[j] = t;
    }
  }
}
