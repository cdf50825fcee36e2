using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.MEP.Common
{
    /// <summary>
    /// Hangers of MEP elements: the parameters of hanger families.
    /// </summary>
    public static class HangersManager
    {
        /// <summary>
        /// The hanger family's angle parameter: how far its connection is turned from standing
        /// square to the element that it carries.
        /// </summary>
        public const string ConnectionRotated_ParameterName = "Connection Rotated";

        /// <summary>
        /// The profile (round, rectangular) of the MEP curve that a hanger carries; Invalid for an
        /// element that is not one or has no connector.
        /// </summary>
        public static ConnectorProfileType GetShape(Element host)
        {
            var connector = (host as MEPCurve)?.ConnectorManager.Connectors.Cast<Connector>().FirstOrDefault();
            return connector?.Shape ?? ConnectorProfileType.Invalid;
        }
    }
}
