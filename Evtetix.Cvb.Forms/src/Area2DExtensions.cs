/*
 * Computes the integer bounding box of a parallelogram Area2D. It completes the fourth corner as
 * P2 + (P1 - P0), floors the smallest X and Y, ceils the largest, and passes them to Rect.
 */
using Evtetix.Cvb.Aux;

namespace Evtetix.Cvb.Forms
{
  internal static class Area2DExtensions
  {
    internal static Rect GetBoundingRect(this Area2D a)
    {
      var p4 = a.P2 + (a.P1 - a.P0);
      var minX = System.Math.Min(System.Math.Min(System.Math.Min(a.P0.X, a.P1.X), a.P2.X), p4.X);
      var maxX = System.Math.Max(System.Math.Max(System.Math.Max(a.P0.X, a.P1.X), a.P2.X), p4.X);
      var minY = System.Math.Min(System.Math.Min(System.Math.Min(a.P0.Y, a.P1.Y), a.P2.Y), p4.Y);
      var maxY = System.Math.Max(System.Math.Max(System.Math.Max(a.P0.Y, a.P1.Y), a.P2.Y), p4.Y);
      return new Rect((int)System.Math.Floor(minX), (int)System.Math.Floor(minY), (int)System.Math.Ceiling(maxX), (int)System.Math.Ceiling(maxY));
    }
  }
}
