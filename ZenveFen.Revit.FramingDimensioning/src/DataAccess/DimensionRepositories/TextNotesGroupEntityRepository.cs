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
    /// <summary>
    /// Same layout as the dimension-group repository: removing a stored group also deletes each
    /// element it lists, when still present.
    /// </summary>
    public class TextNotesGroupEntityRepository : EntityRepository<DimensionGroup>
    {
        public TextNotesGroupEntityRepository(IProvider<Element> element, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> idProvider)
            : base(element, schemaProvider, idProvider)
        {
        }

        public override void Delete(object id)
        {
            Guid dimensionId = (Guid)id;

            var mapping = GetMapping();

            if (!mapping.ContainsKey(dimensionId))
                return;

            // Deserialized before removal so the listed element ids are still available to delete.
            var dimGroup = SerializationUtils.Serializer.DeserializeXml(mapping[dimensionId], typeof(DimensionGroup), true) as DimensionGroup;

            mapping.Remove(dimensionId);

            if (dimGroup != null)
            {
                foreach (var d in dimGroup.Dimensions)
                {
                    var eid = new ElementId(d);
                    // Elements deleted by the user earlier are skipped instead of making the
                    // document delete call fail.
                    if (_doc.GetElement(eid) != null)
                        _doc.Delete(eid);
                }
            }

            SetMapping(mapping);
        }
    }
}
