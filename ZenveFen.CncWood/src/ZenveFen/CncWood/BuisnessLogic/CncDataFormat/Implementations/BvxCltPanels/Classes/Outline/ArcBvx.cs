/*
 * Arc segment of a contour. It inherits X and Y from BaseOutlineType and adds a direction, a
 * LargeArc flag, a radius, a bevel, a stretch-out value, an edge name and a creation state. All of
 * these are written as attributes, with the enums written as member names.
 */
using System.Xml;
using System.Xml.Serialization;

using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations
    .CutClassesFromSchemas;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline
{
    public class ArcBvx : BaseOutlineType
    {
        [XmlAttribute]
        public ContourArcDirection Direction { get; set; }

        [XmlAttribute]
        public bool LargeArc { get; set; }

        [XmlAttribute]
        public double Radius { get; set; }

        [XmlAttribute]
        public double Bevel { get; set; }

        [XmlAttribute]
        public double StretchOut { get; set; }

        [XmlAttribute]
        public string EdgeName { get; set; }

        [XmlAttribute]
        public CuttingCreationState CuttingCreationState { get; set; }
    }
}
