/*
 * Outer contour of a part as an ordered list of Arc, Line and Point elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline
{
    

    public class OutlineBvx
    {
        [XmlAttribute]
        public string Version { get; set; } = "2.1.0";

        [XmlAttribute]
        public string Key { get; set; } = $"{{{Guid.NewGuid()}}}";

        /// <summary>
        /// Items starts null; each entry's element name follows its runtime type, and any other
        /// type makes XmlSerializer throw.
        /// </summary>
        [XmlElement("Arc", typeof(ArcBvx))]
        [XmlElement("Line", typeof(LineBvx))]
        [XmlElement("Point", typeof(PointBvx))]
        public List<object> Items { get; set; }

    }
}
