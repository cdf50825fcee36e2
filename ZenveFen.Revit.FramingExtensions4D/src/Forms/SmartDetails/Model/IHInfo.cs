using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// What a host element keeps of the smart details inserted on it, one entry a configuration;
    /// stored on the element in an extensible storage schema.
    /// </summary>
    public class IHInfo
    {
        private static readonly GeneralElementSchema<IHInfo> Schema = new GeneralElementSchema<IHInfo>(
            new Guid("40DCF99D-4318-4181-87E8-73BC4BB89E47"),
            "Tools4Revit_Inserted_SmartDetails_Info_Schema",
            "Entity for persisting the smart details inserted on a host",
            "SmartDetailsInsertionInformation");

        public List<IEInfo> InsertedConfigurations { get; set; } = new List<IEInfo>();

        public List<IEInfo> GetAllInsertedConfigurations()
        {
            return InsertedConfigurations ?? new List<IEInfo>();
        }

        public List<SmartDetailsConfiguration> GetAllSmartDetailConfigurations()
        {
            return GetAllInsertedConfigurations().Select(info => info.Rule).Where(rule => rule != null).ToList();
        }

        /// <summary>
        /// The host with what it keeps of its smart details; HostInfo is null when it keeps none.
        /// </summary>
        public static SmartDetailHost GetPersisteDetailHost(Element host)
        {
            return new SmartDetailHost { Host = host, HostInfo = Schema.GetInfo(host) };
        }
    }
}
