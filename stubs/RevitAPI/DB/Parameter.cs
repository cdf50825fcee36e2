// Stand-in for Autodesk.Revit.DB.Parameter (Revit API): a named value held by an element.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds one value of a fixed storage type, read through the As methods and changed through
    /// Set, which records an undo step in the element's document. Unlike Revit, a parameter that is
    /// not built in takes an Id made from a hash of its name, and AsValueString gives the bare
    /// number in invariant culture, ignoring DisplayUnitType and the project's units.
    /// </summary>
    public class Parameter
    {
        private object _value;

        /// <summary>A parameter of the host's own kind (built-in).</summary>
        public Parameter(BuiltInParameter builtInParameter, StorageType storageType, object value = null)
            : this(builtInParameter.ToString(), storageType, value)
        {
            Id = new ElementId(builtInParameter);
        }

        /// <summary>A built-in parameter with the name that Revit shows for it.</summary>
        public Parameter(BuiltInParameter builtInParameter, string name, StorageType storageType, object value = null)
            : this(name, storageType, value)
        {
            Id = new ElementId(builtInParameter);
        }

        /// <summary>A project or shared parameter; a shared one has a GUID.</summary>
        public Parameter(string name, StorageType storageType, object value = null, Guid? sharedGuid = null)
        {
            // Stand-in: a string parameter is a text parameter.
            Definition = new Definition(name) { ParameterType = storageType == StorageType.String ? ParameterType.Text : ParameterType.Invalid };
            StorageType = storageType;
            Id = new ElementId(Math.Abs(name.GetHashCode() % 1000000) + 1);
            if (sharedGuid.HasValue)
            {
                IsShared = true;
                GUID = sharedGuid.Value;
            }
            _value = value;
        }

        public Definition Definition { get; }
        public ElementId Id { get; }
        public StorageType StorageType { get; }
        public bool IsShared { get; }
        public Guid GUID { get; }
        public bool IsReadOnly { get; set; }
        public Element Element { get; internal set; }
        public bool HasValue => _value != null;

        /// <summary>Stand-in: the unit the value is shown in, as the host set it.</summary>
        public DisplayUnitType DisplayUnitType { get; set; } = DisplayUnitType.DUT_UNDEFINED;

        public string AsString() => StorageType == StorageType.String ? (string)_value : null;
        public double AsDouble() => StorageType == StorageType.Double && _value != null ? Convert.ToDouble(_value) : 0d;
        public int AsInteger() => StorageType == StorageType.Integer && _value != null ? Convert.ToInt32(_value) : 0;
        public ElementId AsElementId() => StorageType == StorageType.ElementId ? (_value as ElementId ?? ElementId.InvalidElementId) : null;

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double: return HasValue ? AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture) : null;
                case StorageType.Integer: return HasValue ? AsInteger().ToString() : null;
                case StorageType.ElementId: return AsElementId()?.ToString();
                case StorageType.String: return AsString();
                default: return null;
            }
        }

        /// <summary>Stand-in: the parameter with its value, for a copy of its element.</summary>
        internal Parameter CopyStandIn() => (Parameter)MemberwiseClone();

        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(int value) => SetValue(StorageType.Integer, value);
        public bool Set(string value) => SetValue(StorageType.String, value);
        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        private bool SetValue(StorageType storageType, object value)
        {
            if (IsReadOnly) throw new InvalidOperationException("The parameter is read-only.");
            if (storageType != StorageType)
            {
                return false;
            }
            Element?.Document?.EnsureModifiable();
            object before = _value;
            Element?.Document?.RecordChange(() => _value = before);
            _value = value;
            if (Element != null) Element.Document?.OpenTransaction?.RecordParameterChanged(Element, Id);
            return true;
        }
    }
}
