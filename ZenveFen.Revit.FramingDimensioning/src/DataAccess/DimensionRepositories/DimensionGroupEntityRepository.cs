/*
 * Keeps DimensionGroup objects in an element's extensible storage and, on delete, also removes the
 * Revit elements that the group lists. The stored XML is read before the entry is dropped, so the
 * group's dimension ids are still known. Deleting document elements means this has to run inside
 * an open Revit transaction.
 */
using System;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.DataAccess.EntityRepository;
using ZenveFen.Utilities;
using SerializationUtils = ZenveFen.Utilities.SerializationUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    public class DimensionGroupEntityRepository : EntityRepository<DimensionGroup>
    {
        public DimensionGroupEntityRepository(IProvider<Element> element, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> idProvider)
            : base(element, schemaProvider, idProvider)
        {
        }

        public override void Delete(object id)
        {
            // The id must be a boxed Guid; any other type throws InvalidCastException.
            Guid groupId = (Guid)id;

            var mapping = GetMapping();

            // An unknown id leaves both the storage and the document untouched.
            if (!mapping.ContainsKey(groupId))
                return;

            var group = SerializationUtils.Serializer.DeserializeXml(mapping[groupId], typeof(DimensionGroup), true) as DimensionGroup;

            mapping.Remove(groupId);

            if (group != null)
            {
                foreach (var dimensionId in group.Dimensions)
                {
                    var elementId = new ElementId(dimensionId);
                    // Ids whose element no longer exists are skipped, so Delete does not fail on
                    // dimensions removed earlier.
                    if (_doc.GetElement(elementId) != null)
                        _doc.Delete(elementId);
                }
            }

            // The entry is only removed from storage once the mapping is written back here.
            SetMapping(mapping);
        }
    }
}
