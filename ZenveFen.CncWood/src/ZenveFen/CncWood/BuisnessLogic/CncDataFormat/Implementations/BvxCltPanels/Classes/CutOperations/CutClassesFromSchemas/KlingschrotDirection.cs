/*
 * X axis sign for the joint; XmlEnum maps the XML text -X to member X and +X to member X1.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum KlingschrotDirection
    {

        [XmlEnum("-X")]
        X,

        [XmlEnum("+X")]
        X1,
    }
}
