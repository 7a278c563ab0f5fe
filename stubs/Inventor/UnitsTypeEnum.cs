// Part of the stand-in of the host's API: the units an expression is evaluated in.
namespace Inventor
{
    public enum UnitsTypeEnum
    {
        kDatabaseLengthUnits,
        kDefaultDisplayLengthUnits,
        kDatabaseAngleUnits,
        kDefaultDisplayAngleUnits,
    }
}
