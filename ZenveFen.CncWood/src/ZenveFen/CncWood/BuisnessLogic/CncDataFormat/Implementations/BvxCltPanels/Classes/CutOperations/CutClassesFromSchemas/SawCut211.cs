/*
 * Data-only saw cut element for schema version 2.1.1, holding position, rotation, bevel and angle
 * as XML attributes, with no factory method.
 */
using System;
using System.Xml.Serialization;

using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SawCut211 : OperationBaseBvx
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Rotation { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bevel { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle { get; set; }

        /// <summary>
        /// Attributes read from the input that match no property are kept here and written back
        /// out.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr { get; set; }

        /// <summary>
        /// Runs for every instance, including ones XmlSerializer creates, so the output carries
        /// this Version without callers setting it.
        /// </summary>
        public SawCut211()
        {
            Version = "2.1.1";
        }
    }
}
