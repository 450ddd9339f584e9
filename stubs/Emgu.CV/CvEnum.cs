// Stand-in for Emgu CV 2.x (not served by any registry here): the enum values Form1 passes.
namespace Emgu.CV.CvEnum
{
    public enum CHAIN_APPROX_METHOD
    {
        CV_CHAIN_APPROX_SIMPLE = 2
    }

    public enum RETR_TYPE
    {
        CV_RETR_EXTERNAL = 0
    }
}
