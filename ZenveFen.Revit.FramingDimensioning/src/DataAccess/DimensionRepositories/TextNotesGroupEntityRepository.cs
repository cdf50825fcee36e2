/*
 * Stores DimensionGroup objects in extensible storage and removes the group's listed elements from
 * the document on delete. It follows the same steps as DimensionGroupEntityRepository. It reads
 * the group, drops the entry, deletes every listed element that still exists, then writes the
 * mapping back. Because elements are deleted, it needs an open Revit transaction.
 */
using System;
using System.Collections.Generic;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.DataAccess.EntityRepository;
using ZenveFen.CollectionExtensions;
using ZenveFen.Utilities;
using SerializationUtils = ZenveFen.Utilities.SerializationUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    public class TextNotesGroupEntityRepository : EntityRepository<DimensionGroup>
    {
        public TextNotesGroupEntityRepository(IProvider<Element> element, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> idProvider)
            : base(element, schemaProvider, idProvider)
        {
        }

        public override void Delete(object id)
        {
            // id has to be a boxed Guid, or the cast throws.
            Guid groupId = (Guid)id;

            var mapping = GetMapping();

            if (!mapping.ContainsKey(groupId))
                return;

            // The XML is turned back into a DimensionGroup to get its element ids; if that returns
            // null, only the storage entry is removed.
            var dimGroup = SerializationUtils.Serializer.DeserializeXml(mapping[groupId], typeof(DimensionGroup), true) as DimensionGroup;

            mapping.Remove(groupId);

            if (dimGroup != null)
            {
                foreach (var dimensionId in dimGroup.Dimensions)
                {
                    var elementId = new ElementId(dimensionId);
                    // Elements already gone from the document are skipped.
                    if (_doc.GetElement(elementId) != null)
                        _doc.Delete(elementId);
                }
            }

            // Storage changes take effect only once the mapping is saved back here.
            SetMapping(mapping);
        }
    }
}
