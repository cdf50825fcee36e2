/*
 * Holds the attributes of one complex profile machining element as a plain XmlSerializer data
 * class. Each property wraps a private field and maps to an XML attribute of the same name, and
 * nothing here computes or checks values. Dimensions and angles are decimals, Position is an
 * enum-typed attribute and Chamfer is a string. Undeclared attributes survive a round trip through
 * AnyAttr.
 */
using System;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ProfileComplex : OperationBaseBvx
    {
        /// <summary>
        /// The XML attribute names come from the public properties below, so renaming a property
        /// changes the output while renaming a field does not.
        /// </summary>
        private string descriptionField;
        private decimal xField;
        private Position positionField;
        private decimal offsetField;
        private decimal lengthField;
        private decimal startDepthField;
        private decimal maxDepthField;
        private decimal minDepthField;
        private decimal endDepthField;
        private decimal offcutAngleField;
        private string chamferField;
        private decimal chamferDepthField;
        private decimal chamferOffsetField;
        private System.Xml.XmlAttribute[] anyAttrField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        /// <summary>
        /// Written as the Position member name; an unknown name in the input makes deserialization
        /// throw.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Position Position
        {
            get
            {
                return this.positionField;
            }
            set
            {
                this.positionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Offset
        {
            get
            {
                return this.offsetField;
            }
            set
            {
                this.offsetField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        /// <summary>
        /// StartDepth, MaxDepth, MinDepth and EndDepth are stored independently, and no ordering
        /// between them, such as MinDepth not exceeding MaxDepth, is enforced here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal StartDepth
        {
            get
            {
                return this.startDepthField;
            }
            set
            {
                this.startDepthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MaxDepth
        {
            get
            {
                return this.maxDepthField;
            }
            set
            {
                this.maxDepthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MinDepth
        {
            get
            {
                return this.minDepthField;
            }
            set
            {
                this.minDepthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal EndDepth
        {
            get
            {
                return this.endDepthField;
            }
            set
            {
                this.endDepthField = value;
            }
        }

        /// <summary>
        /// Like the other decimals in this class, this value is written with a point as separator
        /// regardless of locale. It is always emitted, even at 0, since a value type has no null to
        /// signal absence.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal OffcutAngle
        {
            get
            {
                return this.offcutAngleField;
            }
            set
            {
                this.offcutAngleField = value;
            }
        }

        /// <summary>
        /// A string rather than a bool: its text is copied to the XML unchanged and a null leaves
        /// the attribute out. ChamferDepth and ChamferOffset are written even when Chamfer is null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Chamfer
        {
            get
            {
                return this.chamferField;
            }
            set
            {
                this.chamferField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ChamferDepth
        {
            get
            {
                return this.chamferDepthField;
            }
            set
            {
                this.chamferDepthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ChamferOffset
        {
            get
            {
                return this.chamferOffsetField;
            }
            set
            {
                this.chamferOffsetField = value;
            }
        }

        /// <summary>
        /// When reading, receives the element's attributes that match no property above, and
        /// re-emits them on writing. While null, none are written.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr
        {
            get
            {
                return this.anyAttrField;
            }
            set
            {
                this.anyAttrField = value;
            }
        }
    }
}
