// Stand-in for Autodesk.Revit.DB.Parameter (RevitAPI.dll): stores the value it is set to and returns it.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;

        internal Parameter(Element element)
        {
            Element = element;
        }

        public Element Element { get; }

        public StorageType StorageType { get; private set; }

        public bool HasValue => _value != null;

        public bool Set(int value) => Store(value, StorageType.Integer);
        public bool Set(double value) => Store(value, StorageType.Double);
        public bool Set(string value) => Store(value, StorageType.String);
        public bool Set(ElementId value) => Store(value, StorageType.ElementId);

        public int AsInteger() => _value is int i ? i : 0;
        public double AsDouble() => _value is double d ? d : _value is int i ? i : 0;
        public string AsString() => _value as string;
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        private bool Store(object value, StorageType storageType)
        {
            _value = value;
            StorageType = storageType;
            return true;
        }
    }
}
