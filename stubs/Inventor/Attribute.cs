// Part of the stand-in of the host's API: one named value in an attribute set.
namespace Inventor
{
    public interface Attribute
    {
        ValueTypeEnum ValueType { get; }
        object Value { get; set; }
        void Delete();
    }
}
