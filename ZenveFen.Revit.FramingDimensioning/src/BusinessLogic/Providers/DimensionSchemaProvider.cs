using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The schema that dimension groups are stored in: the one already registered under its Guid, or
    /// a new one made by the factory.
    /// </summary>
    public class DimensionSchemaProvider : IProvider<Schema>
    {
        private readonly Guid _schemaId;
        private readonly IFactory<Schema, Guid> _schemaFactory;

        public DimensionSchemaProvider(IFactory<Schema, Guid> schemaFactory)
            : this(schemaFactory, new Guid("7d3f2b6e-4a1c-4e8b-9f25-0c6d8a1e5b73"))
        {
        }

        protected DimensionSchemaProvider(IFactory<Schema, Guid> schemaFactory, Guid schemaId)
        {
            _schemaFactory = schemaFactory;
            _schemaId = schemaId;
        }

        public Schema Provide()
        {
            return Schema.Lookup(_schemaId) ?? _schemaFactory.Create(_schemaId);
        }
    }
}
