// Part of the stand-in of the host program: a colour with opacity.
using Inventor;

namespace Host
{
    public class HostColor : Color
    {
        public HostColor(byte red, byte green, byte blue, double opacity = 1.0)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Opacity = opacity;
        }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        public double Opacity { get; }
    }
}
