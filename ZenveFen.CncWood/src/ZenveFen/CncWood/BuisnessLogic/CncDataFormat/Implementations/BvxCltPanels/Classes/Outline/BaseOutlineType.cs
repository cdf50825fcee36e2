/*
 * Shared base for the Point, Line and Arc contour elements: it supplies X and Y, defaults Version
 * to 2.1.1 and gives each instance a new braced Guid Key.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline
{
    public class BaseOutlineType
    {
        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute]
        public double Y { get; set; }

        [XmlAttribute]
        public string Version { get; set; } = "2.1.1";

        [XmlAttribute]
        public string Key { get; set; } = $"{{{Guid.NewGuid()}}}";
    }
}
