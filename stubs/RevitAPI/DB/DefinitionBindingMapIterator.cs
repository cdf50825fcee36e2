// Stand-in for Autodesk.Revit.DB.DefinitionBindingMapIterator (Revit API): walks the definitions of a
// binding map with their bindings.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<Definition, Binding>> _items;
        private int _index = -1;

        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, Binding>> items)
        {
            _items = items;
        }

        public bool MoveNext() => ++_index < _items.Count;

        public Definition Key => _items[_index].Key;

        public object Current => _items[_index].Value;
    }
}
