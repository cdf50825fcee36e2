/*
 * Names the four CAD position forms; IncludeInSchema = false keeps this type out of any XML schema
 * exported from these classes.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes
{

    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        CADPositionBase,

        CADPositionZXY,

        CADPositionXYZ,

        CADPositionMatrix,
    }
}
