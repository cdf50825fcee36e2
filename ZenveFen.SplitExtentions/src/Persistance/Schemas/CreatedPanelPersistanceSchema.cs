using System;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.SplitExtentions.Persistance.Schemas
{
    /// <summary>
    /// The extensible-storage schema that a panel made from a host keeps its SidePanel data in.
    /// </summary>
    public static class CreatedPanelPersistanceSchema
    {
        private static readonly GeneralElementSchema<SidePanel> Schema = new GeneralElementSchema<SidePanel>(
            new Guid("D40B79D1-43EC-4533-9676-F2C22A5A4E28"),
            "ZenveFen_Created_Panel_Schema",
            "Entity for persisting the host a panel was made from",
            "CreatedPanelInformation");

        /// <summary>The panel data the element keeps; null when it keeps none.</summary>
        public static SidePanel GetInfoFromElement(Element element)
        {
            return Schema.GetInfo(element);
        }
    }
}
