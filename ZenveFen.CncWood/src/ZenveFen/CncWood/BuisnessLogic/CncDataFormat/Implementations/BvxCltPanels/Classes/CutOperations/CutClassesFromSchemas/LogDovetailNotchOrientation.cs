/*
 * Y sign for a log dovetail notch; the XmlEnum text -Y and +Y binds to members Y and Y1.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum LogDovetailNotchOrientation
    {

        [XmlEnum("-Y")]
        Y,

        [XmlEnum("+Y")]
        Y1,
    }
}
