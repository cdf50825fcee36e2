// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.Field (Revit API): a named field of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(string fieldName, Type keyType, Type valueType)
        {
            FieldName = fieldName;
            KeyType = keyType;
            ValueType = valueType;
        }

        public string FieldName { get; }

        /// <summary>The key type of a map field; null for a simple field.</summary>
        public Type KeyType { get; }

        public Type ValueType { get; }

        public string Documentation { get; internal set; }
    }
}
