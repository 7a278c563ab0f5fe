// Part of the stand-in of the host program: the host's general options.
using Inventor;

namespace Host
{
    public class HostGeneralOptions : GeneralOptions
    {
        public double AnnotationScale { get; set; } = 1.0;
    }
}
