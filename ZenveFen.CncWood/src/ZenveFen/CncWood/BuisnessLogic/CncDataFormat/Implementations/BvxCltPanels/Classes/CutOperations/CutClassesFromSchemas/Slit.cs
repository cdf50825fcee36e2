/*
 * Holds the attributes of one slit machining element as a plain XmlSerializer data class. Each
 * property wraps a private field and becomes an XML attribute of the same name, with no validation
 * or computation. Position, rotations, dimensions and depth are decimals, the two alignments use
 * AlignmentType, and Infinite and PlungeType are strings. Attributes not declared here are
 * preserved through AnyAttr, and unlike the pocket and saw cut classes, no constructor here
 * assigns Version.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Slit : OperationBaseBvx
    {
        /// <summary>
        /// The two alignment fields start at the zero value of AlignmentType, not at Center as
        /// Pocket's AlignX does.
        /// </summary>
        private string descriptionField;
        private decimal xField;
        private decimal yField;
        private decimal zField;
        private decimal rotationXField;
        private decimal rotationYField;
        private decimal rotationZField;
        private decimal dimensionXField;
        private decimal dimensionYField;
        private AlignmentType alignDimensionXField;
        private AlignmentType alignDimensionYField;
        private string infiniteField;
        private decimal depthField;
        private string plungeTypeField;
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

        /// <summary>
        /// X, Y and Z together with RotationX to RotationZ place the slit. As decimals they keep
        /// exact decimal digits, unlike the double coordinates of Pocket and the saw cuts.
        /// </summary>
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationX
        {
            get
            {
                return this.rotationXField;
            }
            set
            {
                this.rotationXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationY
        {
            get
            {
                return this.rotationYField;
            }
            set
            {
                this.rotationYField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationZ
        {
            get
            {
                return this.rotationZField;
            }
            set
            {
                this.rotationZField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DimensionX
        {
            get
            {
                return this.dimensionXField;
            }
            set
            {
                this.dimensionXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DimensionY
        {
            get
            {
                return this.dimensionYField;
            }
            set
            {
                this.dimensionYField = value;
            }
        }

        /// <summary>
        /// The attribute is named AlignDimensionX after the property, whereas Pocket writes the
        /// same enum as AlignX, so code mapping between the two must use the different names.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignDimensionX
        {
            get
            {
                return this.alignDimensionXField;
            }
            set
            {
                this.alignDimensionXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignDimensionY
        {
            get
            {
                return this.alignDimensionYField;
            }
            set
            {
                this.alignDimensionYField = value;
            }
        }

        /// <summary>
        /// A string rather than Pocket's bool: whatever text is stored is written as is, and a null
        /// leaves the attribute out, so no true/false format is imposed.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Infinite
        {
            get
            {
                return this.infiniteField;
            }
            set
            {
                this.infiniteField = value;
            }
        }

        /// <summary>
        /// Written even at 0, like the other decimals, and culture-independently, so the separator
        /// is always a point.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Depth
        {
            get
            {
                return this.depthField;
            }
            set
            {
                this.depthField = value;
            }
        }

        /// <summary>
        /// Free text; a null omits the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PlungeType
        {
            get
            {
                return this.plungeTypeField;
            }
            set
            {
                this.plungeTypeField = value;
            }
        }

        /// <summary>
        /// Unmatched attributes from the input land here and are written back when the object is
        /// serialized again.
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
