/*
 * Joint form; the two T variants carry XmlEnum text with a hyphen, T-Outer and T-Intermediate,
 * because identifiers cannot contain one.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum KlingschrotForm
    {

        OutsideWall,

        [XmlEnum("T-Outer")]
        TOuter,

        [XmlEnum("T-Intermediate")]
        TIntermediate,
    }
}
