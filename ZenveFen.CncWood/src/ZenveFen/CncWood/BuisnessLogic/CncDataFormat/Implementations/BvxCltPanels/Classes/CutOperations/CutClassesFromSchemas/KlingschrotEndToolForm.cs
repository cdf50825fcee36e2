/*
 * End tool form; OutsideWall is written by name, while TIntermediate is read and written as
 * T-Intermediate.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum KlingschrotEndToolForm
    {

        OutsideWall,

        [XmlEnum("T-Intermediate")]
        TIntermediate,
    }
}
