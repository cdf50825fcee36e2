// Stand-in for Autodesk.Revit.DB.ElementId (RevitAPI.dll): an element's integer id within its document.
namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public ElementId(BuiltInCategory category) : this((int)category) { }

        public int IntegerValue { get; }

        public static ElementId InvalidElementId => new ElementId(-1);

        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;

        public static bool operator ==(ElementId left, ElementId right) =>
            ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);

        public static bool operator !=(ElementId left, ElementId right) => !(left == right);

        public override string ToString() => IntegerValue.ToString();
    }
}
