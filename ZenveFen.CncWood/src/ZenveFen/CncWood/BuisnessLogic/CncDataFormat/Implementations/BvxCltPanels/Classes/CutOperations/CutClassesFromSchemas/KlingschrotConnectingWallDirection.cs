/*
 * Direction of a connecting wall as a Y axis sign; the XML holds the signed text rather than the
 * member names.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum KlingschrotConnectingWallDirection
    {

        [XmlEnum("-Y")]
        Y,

        [XmlEnum("+Y")]
        Y1,
    }
}
