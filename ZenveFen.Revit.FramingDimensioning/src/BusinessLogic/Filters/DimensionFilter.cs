/*
 * Restricts Revit element selection to elements whose extensible-storage entity, for the schema
 * given by the provider, holds a dictionary from Guid to string in the field named "name".
 * References are not filtered.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Filters
{
    public class DimensionFilter : ISelectionFilter
    {
        private IProvider<Schema> _schemaProvider;

        public DimensionFilter(IProvider<Schema> schemaProvider)
        {
            _schemaProvider = schemaProvider;
        }

        public bool AllowElement(Element elem)
        {
            // The field name is the literal "name", so elements are allowed or rejected by that
            // single stored mapping.
            return ContainsMapping(elem, "name");
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Every reference passes, so only the element test limits what the user can pick.
            return true;
        }

        protected bool ContainsMapping(Element element, string name)
        {
            var entity = GetEntity(element);
            // Elements without an entity for the schema, or with an invalid one, are rejected
            // before the field is read.
            if (entity == null || !entity.IsValid()) return false;
            return entity.Get<IDictionary<Guid, string>>(name) != null;
        }

        protected Entity GetEntity(Element element)
        {
            var schema = _schemaProvider.Provide();
            return element.GetEntity(schema);
        }
    }
}
