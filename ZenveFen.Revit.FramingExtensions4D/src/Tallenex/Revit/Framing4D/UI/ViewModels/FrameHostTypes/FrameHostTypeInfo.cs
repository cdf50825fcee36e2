using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// The host type (wall, floor or roof type) that a layer configuration is kept for: its id and name.
    /// </summary>
    public class FrameHostTypeInfo
    {
        public FrameHostTypeInfo()
        {
        }

        public FrameHostTypeInfo(HostObjAttributes hostType)
        {
            FrameHostType = hostType;
            Guid = hostType.UniqueId;
            TypeName = hostType.Name;
        }

        /// <summary>The type itself, set when the configuration is read from it; not kept.</summary>
        [XmlIgnore]
        public HostObjAttributes FrameHostType { get; set; }

        /// <summary>The type's unique id.</summary>
        public string Guid { get; set; } = "";

        public string TypeName { get; set; } = "";

        /// <summary>Whether the centre line of a curtain wall of the type runs through its core layer.</summary>
        public bool CurtainWallCenterlineIsInCoreLayer { get; set; }
    }
}
