// Part of the stand-in of the host's API: the host's general options.
namespace Inventor
{
    public interface GeneralOptions
    {
        double AnnotationScale { get; }
    }
}
