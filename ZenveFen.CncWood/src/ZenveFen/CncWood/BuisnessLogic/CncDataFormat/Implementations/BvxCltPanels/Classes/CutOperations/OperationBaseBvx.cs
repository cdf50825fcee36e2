/*
 * Base classes for operation elements: BvxBase gives a Version attribute and a braced Guid Key,
 * and OperationBaseBvx adds FrameId and OperationNumber.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations
{
    public class OperationBaseBvx : BvxBase
    {
        [XmlAttribute]
        public int FrameId { get; set; }

        /// <summary>
        /// Having no XmlAttribute, it is written as a child element OperationNumber rather than as
        /// an attribute.
        /// </summary>
        public int OperationNumber { get; set; }
    }

    public class BvxBase
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";
    }
}
