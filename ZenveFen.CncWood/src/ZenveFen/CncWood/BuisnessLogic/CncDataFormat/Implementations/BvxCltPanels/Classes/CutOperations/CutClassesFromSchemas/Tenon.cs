/*
 * Describes a tenon machining operation for XmlSerializer as attributes on a single root element.
 * Core geometry (position, rotations, length, width, depth, alignment, offset, rotation angle) has
 * no Specified flag and is always written. Shape, corner radius, chamfer depth, chamfer offset and
 * the two corrections follow the serializer's Specified pattern and are written only when their
 * companion flag is true. AnyAttr keeps unrecognised attributes so they survive a round trip. The
 * class holds values only, and its setters neither check anything nor change anything else.
 */
using System.Xml;
using System.Xml.Serialization;


namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// XmlRoot with an empty namespace and IsNullable false makes Tenon a root element with no
    /// namespace and no xsi:nil form.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Tenon : OperationBaseBvx
    {
        private string descriptionField;

        private decimal xField;

        private decimal yField;

        private decimal zField;

        private decimal rotationXField;

        private decimal rotationYField;

        private decimal rotationZField;

        /// <summary>
        /// Length, Width and Depth are plain decimals with no flag, so an unset tenon still exports
        /// them as 0.
        /// </summary>
        private decimal lengthField;

        private decimal widthField;

        private decimal depthField;

        /// <summary>
        /// AlignLength reuses the shared AlignmentType enum. With no Specified flag it is always
        /// exported, as the enum's default when never assigned.
        /// </summary>
        private AlignmentType alignLengthField;

        private decimal offsetField;

        private decimal rotationAngleField;

        /// <summary>
        /// Optional shape. Only shapeFieldSpecified decides whether it reaches the XML.
        /// </summary>
        private ShapeType shapeField;

        /// <summary>
        /// False by default, so a new Tenon omits Shape until this flag is turned on.
        /// </summary>
        private bool shapeFieldSpecified;

        private decimal cornerRadiusField;

        private bool cornerRadiusFieldSpecified;

        /// <summary>
        /// Chamfer is a plain string, so it is omitted while null. Its related ChamferDepth and
        /// ChamferOffset are decimals with their own independent flags.
        /// </summary>
        private string chamferField;

        private decimal chamferDepthField;

        private bool chamferDepthFieldSpecified;

        private decimal chamferOffsetField;

        private bool chamferOffsetFieldSpecified;

        /// <summary>
        /// LengthCorrection and WidthCorrection each pair with their own flag below. A correction
        /// of 0 with the flag set is exported, while the flag left false exports nothing.
        /// </summary>
        private decimal lengthCorrectionField;

        private bool lengthCorrectionFieldSpecified;

        private decimal widthCorrectionField;

        private bool widthCorrectionFieldSpecified;

        /// <summary>
        /// Holds unmatched attributes for AnyAttr, or null when there were none.
        /// </summary>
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignLength
        {
            get
            {
                return this.alignLengthField;
            }
            set
            {
                this.alignLengthField = value;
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
        public decimal RotationAngle
        {
            get
            {
                return this.rotationAngleField;
            }
            set
            {
                this.rotationAngleField = value;
            }
        }

        /// <summary>
        /// Assigning Shape does not set ShapeSpecified. Code that builds a Tenon must set both, or
        /// the shape is silently dropped on export.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ShapeType Shape
        {
            get
            {
                return this.shapeField;
            }
            set
            {
                this.shapeField = value;
            }
        }

        /// <summary>
        /// XmlIgnore hides the flag from the XML. XmlSerializer links it to Shape by name, uses it
        /// when writing, and sets it to true when reading a Shape attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShapeSpecified
        {
            get
            {
                return this.shapeFieldSpecified;
            }
            set
            {
                this.shapeFieldSpecified = value;
            }
        }

        /// <summary>
        /// Same pairing as Shape: CornerRadius is written only while CornerRadiusSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal CornerRadius
        {
            get
            {
                return this.cornerRadiusField;
            }
            set
            {
                this.cornerRadiusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CornerRadiusSpecified
        {
            get
            {
                return this.cornerRadiusFieldSpecified;
            }
            set
            {
                this.cornerRadiusFieldSpecified = value;
            }
        }

        /// <summary>
        /// Unlike the decimals around it, Chamfer has no Specified flag. It is controlled only by
        /// being null or not.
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

        /// <summary>
        /// ChamferDepth needs this flag set to be exported, independently of whether Chamfer is
        /// present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChamferDepthSpecified
        {
            get
            {
                return this.chamferDepthFieldSpecified;
            }
            set
            {
                this.chamferDepthFieldSpecified = value;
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
        /// ChamferOffset has its own flag too, so depth and offset can be exported separately.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChamferOffsetSpecified
        {
            get
            {
                return this.chamferOffsetFieldSpecified;
            }
            set
            {
                this.chamferOffsetFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LengthCorrection
        {
            get
            {
                return this.lengthCorrectionField;
            }
            set
            {
                this.lengthCorrectionField = value;
            }
        }

        /// <summary>
        /// Set to true by the serializer when LengthCorrection appears in the input, and must be
        /// set by hand to export it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LengthCorrectionSpecified
        {
            get
            {
                return this.lengthCorrectionFieldSpecified;
            }
            set
            {
                this.lengthCorrectionFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal WidthCorrection
        {
            get
            {
                return this.widthCorrectionField;
            }
            set
            {
                this.widthCorrectionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WidthCorrectionSpecified
        {
            get
            {
                return this.widthCorrectionFieldSpecified;
            }
            set
            {
                this.widthCorrectionFieldSpecified = value;
            }
        }

        /// <summary>
        /// XmlAnyAttribute gathers every input attribute no property claims and writes those
        /// attributes back unchanged on output.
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
