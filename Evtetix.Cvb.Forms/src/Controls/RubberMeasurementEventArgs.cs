using System;
using System.Drawing;

namespace Evtetix.Cvb.Forms.Controls
{
    /// <summary>
    /// Events args for the new measurement event.
    /// </summary>
    public class RubberMeasurementEventArgs : EventArgs
    {
        private Point startPoint_;
        private Point endPoint_;

        private readonly double distance_;
        private readonly double angle_;

        /// <summary>
        /// This overload takes the angle in degrees and stores it in radians, the unit the public
        /// constructor gets from Atan2.
        /// </summary>
        internal RubberMeasurementEventArgs(Point startPoint, Point endPoint, double distance, double angle)
        {
            startPoint_ = startPoint;
            endPoint_ = endPoint;
            distance_ = distance;
            angle_ = angle * Math.PI / 180;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RubberMeasurementEventArgs"/> class, based on a <paramref name="startPoint"/> and
        /// an <paramref name="endPoint"/>.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        public RubberMeasurementEventArgs(Point startPoint, Point endPoint)
        {
            startPoint_ = startPoint;
            endPoint_ = endPoint;
            // Example: start (0,0) and end (3,4) give vec (3,4) and an angle of Atan2(4,3), about
            // 0.927 rad.
            Point2Dd vec = new Point2Dd(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
            distance_ = vec.Length;
            // Identical start and end points give a zero vector, so the angle is fixed at 0.
            if (vec.X == vec.Y && vec.Y == 0)
            {
                angle_ = 0;
            }
            else
            {
                // Y grows downwards in control coordinates, so a positive angle points down on
                // screen.
                angle_ = Math.Atan2(vec.Y, vec.X); 
            }
        }

        /// <summary>
        /// The start point of the measurement.
        /// </summary>
        public Point StartPoint
        {
            get
            {
                return startPoint_;
            }
        }

        /// <summary>
        /// The end point of the measurement.
        /// </summary>
        public Point EndPoint
        {
            get
            {
                return endPoint_;
            }
        }

        /// <summary>
        /// The length of the measurement.
        /// </summary>
        public double Distance
        {
            get
            {
                return distance_;
            }
        }

        /// <summary>
        /// The current angle of the added measurement. The angle is measured from the control's X axis.
        /// </summary>
        public Angle Angle
        {
            get
            {
                return Angle.FromRadians(angle_, true);
            }
        }
    }
}
