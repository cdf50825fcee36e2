// Stand-in for Autodesk.Revit.DB.BindingMap (Revit API): the parameters bound to elements of the
// document. Binding an external (shared) definition adds its SharedParameterElement to the document;
// the map keeps the internal definitions, as Revit does.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class BindingMap
    {
        private readonly Document _document;
        private readonly List<KeyValuePair<Definition, Binding>> _items = new List<KeyValuePair<Definition, Binding>>();

        internal BindingMap(Document document)
        {
            _document = document;
        }

        public int Size => _items.Count;

        public bool Insert(Definition definition, Binding binding)
        {
            if (_items.Exists(i => i.Key.Name == definition.Name)) return false;
            ElementId id = ElementId.InvalidElementId;
            if (definition is ExternalDefinition external)
            {
                var shared = new SharedParameterElement(external.Name, external.GUID);
                _document.AddElement(shared);
                id = shared.Id;
            }
            else if (definition is InternalDefinition internalDefinition)
            {
                id = internalDefinition.Id;
            }
            _items.Add(new KeyValuePair<Definition, Binding>(new InternalDefinition(definition.Name, id), binding));
            return true;
        }

        /// <summary>Inserts the binding with the definition's parameters under the given group.</summary>
        public bool Insert(Definition definition, Binding binding, BuiltInParameterGroup parameterGroup)
        {
            definition.ParameterGroup = parameterGroup;
            return Insert(definition, binding);
        }

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(_items);
    }
}
