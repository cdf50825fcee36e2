/*
 * Describes the storage schema for GirderInsertionInfo on elements: a fixed GUID, schema name,
 * description and field name.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;

public class GirderPersistanceSchemaProvider : IProvider<GeneralElementSchema<GirderInsertionInfo>>
{
    public GeneralElementSchema<GirderInsertionInfo> Provide()
    {
        // A new object is built per call, but the GUID never changes, so every instance refers to
        // the same stored schema.
        return new GeneralElementSchema<GirderInsertionInfo>(
            new Guid("CA067173-E2E5-497D-BD78-302D8C7786C2"),
            "Tools4Revit_Inserted_Girder_Info_Schema",
            "Entity for persisting insertion information",
            "GirderInsertionInformation");
    }
}
