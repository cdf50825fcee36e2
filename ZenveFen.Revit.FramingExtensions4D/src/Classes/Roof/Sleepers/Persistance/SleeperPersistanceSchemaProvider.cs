using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils.PersistanceUtils;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance
{
    public class SleeperPersistanceSchemaProvider : IProvider<GeneralElementSchema<SleeperInsertionInfo>>
    {
        public GeneralElementSchema<SleeperInsertionInfo> Provide()
        {
            // The Guid identifies stored data across sessions. Changing it makes earlier saved
            // sleeper data unreadable by this schema.
            var schema = new GeneralElementSchema<SleeperInsertionInfo>(new Guid("682FE3E9-195D-4716-A1D0-E0BBAAA031A6"), //The Schema Guid will be unique to the ProtoType class.
                                                      "Tools4Revit_Inserted_Sleeper_Info_Schema", //Schema Name
                                                      "Entity for persisting insertion information", //Schema Documentation
                                                      "SleeperInsertionInformation"); //a data field. Note that for an element where multiple objects will be saved (such as a floor or wall), multiple data fields should be registered for a schema.

            return schema;
        }
    }
}
