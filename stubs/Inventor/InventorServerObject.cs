// Part of the stand-in of the host's API: the server object's own view of the host: version and units.
namespace Inventor
{
    public interface InventorServerObject
    {
        SoftwareVersion SoftwareVersion { get; }
        UnitsOfMeasure UnitsOfMeasure { get; }
    }
}
