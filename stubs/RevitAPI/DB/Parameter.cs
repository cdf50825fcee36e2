// Stand-in for Autodesk.Revit.DB.Parameter (Revit API): a parameter of an element under its definition.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        /// <summary>Stand-in: a parameter under the definition, holding values of the storage type.</summary>
        public Parameter(Definition definition, StorageType storageType, bool isShared = false)
        {
            Definition = definition;
            StorageType = storageType;
            IsShared = isShared;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsShared { get; }
        public Element Element { get; internal set; }
    }
}
