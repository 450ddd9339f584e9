// Stand-in for Emgu CV 2.x (not served by any registry here): the members of Contour that Form1 calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// One contour of Image.FindContours: its points in image coordinates, and the next outer contour.
    /// </summary>
    public class Contour<T> where T : struct
    {
        private readonly List<T> _points;

        internal Contour(List<T> points)
        {
            _points = points;
        }

        public Contour<T> HNext { get; internal set; }

        public int Total => _points.Count;

        public T this[int index] => _points[index];

        /// <summary>
        /// The area that the polygon of the points encloses (shoelace formula), positive.
        /// </summary>
        public double Area
        {
            get
            {
                double twice = 0;
                for (int i = 0; i < _points.Count; i++)
                {
                    Point a = (Point)(object)_points[i], b = (Point)(object)_points[(i + 1) % _points.Count];
                    twice += (double)a.X * b.Y - (double)b.X * a.Y;
                }
                return Math.Abs(twice) / 2;
            }
        }
    }
}
