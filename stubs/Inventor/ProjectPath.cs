// Part of the stand-in of the host's API: one named library or workgroup folder of a design project.
namespace Inventor
{
    public interface ProjectPath
    {
        string Name { get; }
        string Path { get; }
    }
}
