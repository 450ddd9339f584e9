// Stand-in for Emgu CV 2.x (not served by any registry here): the colour types Form1 uses.
using System.Drawing;

namespace Emgu.CV.Structure
{
    /// <summary>
    /// A pixel colour as channel values, so that Image can read and write any colour type.
    /// </summary>
    public interface IColor
    {
        int Dimension { get; }
        double[] Channels { get; set; }
    }

    public struct Bgr : IColor
    {
        public double Blue;
        public double Green;
        public double Red;

        public Bgr(Color color)
        {
            Blue = color.B;
            Green = color.G;
            Red = color.R;
        }

        public int Dimension { get { return 3; } }

        public double[] Channels
        {
            get { return new[] { Blue, Green, Red }; }
            set { Blue = value[0]; Green = value[1]; Red = value[2]; }
        }

        public bool Equals(Bgr other)
        {
            return Blue == other.Blue && Green == other.Green && Red == other.Red;
        }

        public override bool Equals(object obj)
        {
            return obj is Bgr && Equals((Bgr)obj);
        }

        public override int GetHashCode()
        {
            return Blue.GetHashCode() ^ Green.GetHashCode() ^ Red.GetHashCode();
        }
    }

    public struct Gray : IColor
    {
        public double Intensity;

        public Gray(double intensity)
        {
            Intensity = intensity;
        }

        public int Dimension { get { return 1; } }

        public double[] Channels
        {
            get { return new[] { Intensity }; }
            set { Intensity = value[0]; }
        }
    }
}
