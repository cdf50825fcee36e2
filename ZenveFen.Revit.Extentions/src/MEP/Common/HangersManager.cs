using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;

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
        /// The hanger family's parameter of the slope of the deck that it hangs from.
        /// </summary>
        public const string DeckSlope_ParameterName = "Deck Slope";

        /// <summary>
        /// The hanger family's parameter of its distance to the element that it is attached to.
        /// </summary>
        public const string DistanceTo_ParameterName = "Distance To";

        private static readonly Dictionary<ElementId, Tuple<ElementId, string>> _attachments = new Dictionary<ElementId, Tuple<ElementId, string>>();

        /// <summary>
        /// The profile (round, rectangular) of the MEP curve that a hanger carries; Invalid for an
        /// element that is not one or has no connector.
        /// </summary>
        public static ConnectorProfileType GetShape(this Element host)
        {
            var connector = (host as MEPCurve)?.ConnectorManager.Connectors.Cast<Connector>().FirstOrDefault();
            return connector?.Shape ?? ConnectorProfileType.Invalid;
        }

        /// <summary>
        /// Records that the hanger is attached to the element, by the kind of connection; a later record
        /// for the same hanger replaces it.
        /// </summary>
        public static void AddNewAttachment(Element hanger, Element attachedTo, string connectionType)
        {
            _attachments[hanger.Id] = Tuple.Create(attachedTo.Id, connectionType);
        }

        /// <summary>
        /// Records the attachment to the element of a point found on it.
        /// </summary>
        public static void AddNewAttachment(Element hanger, PointAndElement attachedTo, string connectionType)
        {
            AddNewAttachment(hanger, attachedTo.Element, connectionType);
        }
    }
}
