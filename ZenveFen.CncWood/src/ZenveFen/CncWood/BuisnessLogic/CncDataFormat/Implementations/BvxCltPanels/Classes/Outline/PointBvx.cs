/*
 * Point of a contour: the X and Y from BaseOutlineType plus a bevel value and a creation state,
 * both written as attributes.
 */
using System.Xml;
using System.Xml.Serialization;

using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations
    .CutClassesFromSchemas;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline
{
    public class PointBvx : BaseOutlineType
    {
        [XmlAttribute]
        public double Bevel { get; set; }

        [XmlAttribute]
        public CuttingCreationState CuttingCreationState { get; set; }
    }
}
