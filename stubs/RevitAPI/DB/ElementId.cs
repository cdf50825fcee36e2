// Stand-in for Autodesk.Revit.DB.ElementId (Revit API): the integer id of an element in a document.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public ElementId(BuiltInCategory category) : this((int)category) { }

        public ElementId(BuiltInParameter parameter) : this((int)parameter) { }

        public int IntegerValue { get; }

        public static ElementId InvalidElementId => new ElementId(-1);

        public bool Equals(ElementId other) => !ReferenceEquals(other, null) && other.IntegerValue == IntegerValue;

        public override bool Equals(object obj) => Equals(obj as ElementId);

        public override int GetHashCode() => IntegerValue.GetHashCode();

        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);

        public int Compare(ElementId id) => CompareTo(id);

        public static bool operator ==(ElementId left, ElementId right) =>
            ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);

        public static bool operator !=(ElementId left, ElementId right) => !(left == right);

        public override string ToString() => IntegerValue.ToString();
    }
}
