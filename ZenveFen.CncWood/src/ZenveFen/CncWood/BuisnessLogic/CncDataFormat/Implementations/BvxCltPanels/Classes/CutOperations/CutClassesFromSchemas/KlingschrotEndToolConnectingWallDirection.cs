/*
 * Y axis sign of the connecting wall at an end tool; C# names cannot hold + or -, so XmlEnum
 * supplies the XML text.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum KlingschrotEndToolConnectingWallDirection
    {

        [XmlEnum("-Y")]
        Y,

        [XmlEnum("+Y")]
        Y1,
    }
}
