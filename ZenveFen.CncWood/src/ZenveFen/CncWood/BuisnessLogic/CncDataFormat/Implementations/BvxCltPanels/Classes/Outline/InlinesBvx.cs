/*
 * Model for a part's inner contours: InlinesBvx holds a list of Inline elements, and each
 * InlineBvx holds its own ordered sequence of Point, Arc and Line items.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline
{
    public class InlinesBvx
    {
        [XmlAttribute]
        public string Version { get; set; } = "2.1.0";

        [XmlAttribute]
        public string Key { get; set; } = $"{{{Guid.NewGuid()}}}";

        [XmlElement("Inline", typeof(InlineBvx))]
        public List<InlineBvx> Items { get; set; } = new List<InlineBvx>();
    }

    public class InlineBvx
    {
        [XmlAttribute]
        public string Version { get; set; } = "2.1.0";

        [XmlAttribute]
        public string Key { get; set; } = $"{{{Guid.NewGuid()}}}";

        /// <summary>
        /// Unlike the outer list this one starts null, and an object of any type other than the
        /// three listed makes serialization throw.
        /// </summary>
        [XmlElement("Point", typeof(PointBvx))]
        [XmlElement("Arc", typeof(ArcBvx))]
        [XmlElement("Line", typeof(LineBvx))]
        public List<object> Items { get; set; }
    }
}
