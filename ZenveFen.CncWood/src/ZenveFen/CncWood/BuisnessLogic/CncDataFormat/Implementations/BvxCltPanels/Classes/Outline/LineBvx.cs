/*
 * Straight segment of a contour: the X and Y from BaseOutlineType plus a stretch-out value, an
 * edge name and a creation state, all written as attributes.
 */
using System.Xml;
using System.Xml.Serialization;

using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations
    .CutClassesFromSchemas;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline
{
    public class LineBvx : BaseOutlineType
    {
        [XmlAttribute]
        public double StretchOut { get; set; }

        [XmlAttribute]
        public string EdgeName { get; set; }

        [XmlAttribute]
        public CuttingCreationState CuttingCreationState { get; set; }
    }
}
