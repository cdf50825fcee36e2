using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The schema that text notes keep their dimension group in, under a Guid of its own.
    /// </summary>
    public class TextNoteSchemaProvider : DimensionSchemaProvider
    {
        public TextNoteSchemaProvider(IFactory<Schema, Guid> schemaFactory)
            : base(schemaFactory, new Guid("b2c94e17-6f3a-4d58-8e0b-3a7f1c9d2e46"))
        {
        }
    }
}
