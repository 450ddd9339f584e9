// Stand-in for Emgu CV 2.x (not served by any registry here): the members of Image that Form1 calls,
// doing their work in plain C#. Pixels are held as bytes, the only depth Form1 uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    public class Image<TColor, TDepth> : IDisposable where TColor : struct, IColor
    {
        // Clockwise on screen (y grows downwards), starting east.
        private static readonly Point[] Steps =
            { new Point(1, 0), new Point(1, 1), new Point(0, 1), new Point(-1, 1),
              new Point(-1, 0), new Point(-1, -1), new Point(0, -1), new Point(1, -1) };

        // An image and the views that GetSubRect makes of it share _data.
        private readonly byte[] _data;
        private readonly int _channels;
        private readonly int _offset;
        private readonly int _stride;

        private Image(byte[] data, int offset, int stride, Size size)
        {
            _channels = new TColor().Dimension;
            _data = data;
            _offset = offset;
            _stride = stride;
            Size = size;
        }

        /// <summary>
        /// An image of the given size with every pixel zero.
        /// </summary>
        public Image(Size size)
            : this(new byte[size.Width * size.Height * new TColor().Dimension], 0, size.Width * new TColor().Dimension, size)
        {
        }

        /// <summary>
        /// A copy of the bitmap's pixels.
        /// </summary>
        public Image(Bitmap bitmap)
            : this(bitmap.Size)
        {
            BitmapData bits = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] bgra = new byte[bits.Stride * bits.Height];
            Marshal.Copy(bits.Scan0, bgra, 0, bgra.Length);
            bitmap.UnlockBits(bits);
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    int p = y * bits.Stride + x * 4, i = Index(y, x);
                    if (_channels == 1)
                        _data[i] = (byte)Math.Round(0.114 * bgra[p] + 0.587 * bgra[p + 1] + 0.299 * bgra[p + 2]);
                    else
                        Array.Copy(bgra, p, _data, i, 3);
                }
        }

        /// <summary>
        /// The pixels are managed memory, which the garbage collector frees.
        /// </summary>
        public void Dispose()
        {
        }

        public Size Size { get; private set; }

        public int Width => Size.Width;

        public int Height => Size.Height;

        public TColor this[int row, int column]
        {
            get
            {
                double[] values = new double[_channels];
                for (int c = 0; c < _channels; c++)
                    values[c] = _data[Index(row, column) + c];
                return FromChannels(values);
            }
            set
            {
                double[] values = value.Channels;
                for (int c = 0; c < _channels; c++)
                    _data[Index(row, column) + c] = (byte)Math.Max(0, Math.Min(255, Math.Round(values[c])));
            }
        }

        /// <summary>
        /// A view of the rectangle that shares this image's pixels.
        /// </summary>
        public Image<TColor, TDepth> GetSubRect(Rectangle rect)
        {
            return new Image<TColor, TDepth>(_data, Index(rect.Y, rect.X), _stride, rect.Size);
        }

        /// <summary>
        /// The outer boundaries of the 8-connected nonzero regions, as CV_RETR_EXTERNAL gives them: a
        /// region inside a hole of another is left out. With CV_CHAIN_APPROX_SIMPLE only the end points
        /// of horizontal, vertical and diagonal runs are kept. Returns the first contour, or null.
        /// </summary>
        public Contour<Point> FindContours(CHAIN_APPROX_METHOD method, RETR_TYPE type)
        {
            int w = Width, h = Height;
            Func<int, int, bool> set = (x, y) => x >= 0 && y >= 0 && x < w && y < h && _data[Index(y, x)] != 0;

            // The background that reaches the image's edge through 4-connected zero pixels.
            bool[] outside = new bool[w * h];
            Stack<Point> stack = new Stack<Point>();
            for (int x = 0; x < w; x++) { stack.Push(new Point(x, 0)); stack.Push(new Point(x, h - 1)); }
            for (int y = 0; y < h; y++) { stack.Push(new Point(0, y)); stack.Push(new Point(w - 1, y)); }
            while (stack.Count > 0)
            {
                Point p = stack.Pop();
                if (p.X < 0 || p.Y < 0 || p.X >= w || p.Y >= h || outside[p.Y * w + p.X] || set(p.X, p.Y))
                    continue;
                outside[p.Y * w + p.X] = true;
                for (int d = 0; d < 8; d += 2)
                    stack.Push(new Point(p.X + Steps[d].X, p.Y + Steps[d].Y));
            }

            bool[] seen = new bool[w * h];
            Contour<Point> first = null, last = null;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    if (!set(x, y) || seen[y * w + x])
                        continue;
                    // (x, y) is the region's top-left pixel; the zero above it tells whether the region
                    // lies in the outer background or in a hole.
                    if (y == 0 || outside[(y - 1) * w + x])
                    {
                        Contour<Point> contour = new Contour<Point>(Simplify(TraceBorder(new Point(x, y), set)));
                        if (last == null) first = contour; else last.HNext = contour;
                        last = contour;
                    }
                    stack.Push(new Point(x, y));
                    while (stack.Count > 0)
                    {
                        Point p = stack.Pop();
                        if (!set(p.X, p.Y) || seen[p.Y * w + p.X])
                            continue;
                        seen[p.Y * w + p.X] = true;
                        foreach (Point s in Steps)
                            stack.Push(new Point(p.X + s.X, p.Y + s.Y));
                    }
                }
            return first;
        }

        /// <summary>
        /// Draws the contour's outline at the given thickness, or fills all of its inside when the
        /// thickness is negative.
        /// </summary>
        public void Draw(Contour<Point> contour, TColor color, int thickness)
        {
            int n = contour.Total;
            if (thickness < 0)
            {
                // Each row: the pixels between pairs of crossings of the polygon's edges.
                for (int y = 0; y < Height; y++)
                {
                    List<double> crossings = new List<double>();
                    for (int i = 0; i < n; i++)
                    {
                        Point a = contour[i], b = contour[(i + 1) % n];
                        if ((a.Y <= y && y < b.Y) || (b.Y <= y && y < a.Y))
                            crossings.Add(a.X + (double)(y - a.Y) * (b.X - a.X) / (b.Y - a.Y));
                    }
                    crossings.Sort();
                    for (int i = 0; i + 1 < crossings.Count; i += 2)
                        for (int x = (int)Math.Ceiling(crossings[i]); x <= crossings[i + 1]; x++)
                            Plot(x, y, color, 1);
                }
            }
            for (int i = 0; i < n; i++)
            {
                Point a = contour[i], b = contour[(i + 1) % n];
                int steps = Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
                for (int s = 0; s <= steps; s++)
                    Plot(a.X + (steps == 0 ? 0 : (int)Math.Round((double)(b.X - a.X) * s / steps)),
                         a.Y + (steps == 0 ? 0 : (int)Math.Round((double)(b.Y - a.Y) * s / steps)),
                         color, Math.Max(1, thickness));
            }
        }

        /// <summary>
        /// The mean colour of the pixels where the mask is nonzero.
        /// </summary>
        public TColor GetAverage(Image<Gray, byte> mask)
        {
            double[] sum = new double[_channels];
            int count = 0;
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if (mask[y, x].Intensity != 0)
                    {
                        count++;
                        for (int c = 0; c < _channels; c++)
                            sum[c] += _data[Index(y, x) + c];
                    }
            for (int c = 0; c < _channels; c++)
                sum[c] = count == 0 ? 0 : sum[c] / count;
            return FromChannels(sum);
        }

        private int Index(int row, int column)
        {
            return _offset + row * _stride + column * _channels;
        }

        private void Plot(int x, int y, TColor color, int thickness)
        {
            for (int dy = -(thickness - 1) / 2; dy <= thickness / 2; dy++)
                for (int dx = -(thickness - 1) / 2; dx <= thickness / 2; dx++)
                    if (x + dx >= 0 && y + dy >= 0 && x + dx < Width && y + dy < Height)
                        this[y + dy, x + dx] = color;
        }

        private static TColor FromChannels(double[] values)
        {
            IColor color = new TColor();
            color.Channels = values;
            return (TColor)color;
        }

        /// <summary>
        /// Moore-neighbour tracing of a region's outer boundary, clockwise from its top-left pixel,
        /// until the first step would be taken again.
        /// </summary>
        private static List<Point> TraceBorder(Point start, Func<int, int, bool> set)
        {
            List<Point> points = new List<Point> { start };
            Point current = start;
            int back = 4; // the pixel west of the top-left pixel is background
            while (true)
            {
                int k = 1;
                while (k <= 8 && !set(current.X + Steps[(back + k) % 8].X, current.Y + Steps[(back + k) % 8].Y))
                    k++;
                if (k > 8)
                    return points; // a single pixel
                Point step = Steps[(back + k) % 8], behind = Steps[(back + k - 1) % 8];
                Point next = new Point(current.X + step.X, current.Y + step.Y);
                if (current == start && points.Count > 1 && next == points[1])
                    break;
                // The background pixel checked just before next is where the search around next starts.
                back = Array.IndexOf(Steps, new Point(behind.X - step.X, behind.Y - step.Y));
                points.Add(next);
                current = next;
            }
            points.RemoveAt(points.Count - 1); // the start, reached again
            return points;
        }

        /// <summary>
        /// Keeps the points where the boundary changes direction.
        /// </summary>
        private static List<Point> Simplify(List<Point> points)
        {
            int n = points.Count;
            if (n < 2)
                return points;
            List<Point> kept = new List<Point>();
            for (int i = 0; i < n; i++)
            {
                Point prev = points[(i + n - 1) % n], p = points[i], next = points[(i + 1) % n];
                if (p.X - prev.X != next.X - p.X || p.Y - prev.Y != next.Y - p.Y)
                    kept.Add(p);
            }
            return kept;
        }
    }
}
