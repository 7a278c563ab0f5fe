// Part of the stand-in of the host's API: evaluates and converts expressions with units.
namespace Inventor
{
    public interface UnitsOfMeasure
    {
        object GetValueFromExpression(string Expression, object UnitsSpecifier);
        string GetDatabaseUnitsFromExpression(string Expression, object UnitsSpecifier);
        double ConvertUnits(double Value, object FromUnits, object ToUnits);
    }
}
