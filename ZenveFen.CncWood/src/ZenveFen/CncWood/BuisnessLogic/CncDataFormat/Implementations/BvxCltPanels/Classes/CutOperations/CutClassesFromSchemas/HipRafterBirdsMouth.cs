/*
 * XML-serializable hip rafter birds mouth operation holding only data: a placement in X and Y, a
 * side, a bevel and two angles, and a depth given as a type plus a value. It also holds a purlin
 * width written as an infinite flag or left and right widths, an optional free cut type, and the
 * shared production flags. Each private field is read and written directly by its property, with
 * no validation and no link between related values. FreeCutType is the only attribute gated by a
 * Specified flag. Attributes no property maps are kept in AnyAttr across a read and write cycle.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class HipRafterBirdsMouth : OperationBaseBvx
    {

        private string descriptionField;

        /// <summary>
        /// X and Y are decimals with no Specified companion in this class, so both are written even
        /// at 0.
        /// </summary>
        private decimal xField;

        private decimal yField;

        /// <summary>
        /// Always serialized; an unset instance carries the Position member whose value is 0.
        /// </summary>
        private Position positionField;

        /// <summary>
        /// Bevel and the two angles are independent decimals; nothing here enforces a range or
        /// converts units.
        /// </summary>
        private decimal bevelField;

        private decimal angleLeftField;

        private decimal angleRightField;

        /// <summary>
        /// The depth type and its value are both written whatever the type is. Example: a type that
        /// does not use the value still emits BirdsMouthDepthValue, 0 if never set.
        /// </summary>
        private HipRafterBirdsMouthBirdsMouthDepthType birdsMouthDepthTypeField;

        private decimal birdsMouthDepthValueField;

        /// <summary>
        /// A string rather than a bool, so whatever text is set is written verbatim; null omits it.
        /// </summary>
        private string purlinWidthInfiniteField;

        /// <summary>
        /// Left and right purlin widths are always written, even when PurlinWidthInfinite is set,
        /// because nothing here links them.
        /// </summary>
        private decimal purlinWidthLeftField;

        private decimal purlinWidthRightField;

        /// <summary>
        /// Written only when FreeCutTypeSpecified is true; otherwise the attribute is dropped even
        /// if this holds a non-zero value.
        /// </summary>
        private HipRafterBirdsMouthFreeCutType freeCutTypeField;

        /// <summary>
        /// Backs FreeCutTypeSpecified and starts false, so a new instance omits FreeCutType.
        /// </summary>
        private bool freeCutTypeFieldSpecified;

        private string producedField;

        private string splinterFreeField;

        private string productionPriorityField;

        private string isInternalOperationField;

        private string doNotSubtractFromPartField;

        private string productionStateField;

        private string strategyKeyField;

        private string allowMachiningCollisionField;

        private string automaticOffcutField;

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
        public decimal Bevel
        {
            get
            {
                return this.bevelField;
            }
            set
            {
                this.bevelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal AngleLeft
        {
            get
            {
                return this.angleLeftField;
            }
            set
            {
                this.angleLeftField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal AngleRight
        {
            get
            {
                return this.angleRightField;
            }
            set
            {
                this.angleRightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HipRafterBirdsMouthBirdsMouthDepthType BirdsMouthDepthType
        {
            get
            {
                return this.birdsMouthDepthTypeField;
            }
            set
            {
                this.birdsMouthDepthTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BirdsMouthDepthValue
        {
            get
            {
                return this.birdsMouthDepthValueField;
            }
            set
            {
                this.birdsMouthDepthValueField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PurlinWidthInfinite
        {
            get
            {
                return this.purlinWidthInfiniteField;
            }
            set
            {
                this.purlinWidthInfiniteField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PurlinWidthLeft
        {
            get
            {
                return this.purlinWidthLeftField;
            }
            set
            {
                this.purlinWidthLeftField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PurlinWidthRight
        {
            get
            {
                return this.purlinWidthRightField;
            }
            set
            {
                this.purlinWidthRightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HipRafterBirdsMouthFreeCutType FreeCutType
        {
            get
            {
                return this.freeCutTypeField;
            }
            set
            {
                this.freeCutTypeField = value;
            }
        }

        /// <summary>
        /// XmlSerializer sets this to true when FreeCutType is present while reading. Example:
        /// setting FreeCutType alone and serializing writes no FreeCutType attribute; setting this
        /// flag to true as well includes it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeCutTypeSpecified
        {
            get
            {
                return this.freeCutTypeFieldSpecified;
            }
            set
            {
                this.freeCutTypeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Produced
        {
            get
            {
                return this.producedField;
            }
            set
            {
                this.producedField = value;
            }
        }

        /// <summary>
        /// Free text, unlike Drilling's SplinterFreeEnum; null omits the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SplinterFree
        {
            get
            {
                return this.splinterFreeField;
            }
            set
            {
                this.splinterFreeField = value;
            }
        }

        /// <summary>
        /// A string serialized as the XML Schema integer type, so it should contain integer text
        /// such as "2".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string ProductionPriority
        {
            get
            {
                return this.productionPriorityField;
            }
            set
            {
                this.productionPriorityField = value;
            }
        }

        /// <summary>
        /// IsInternalOperation, DoNotSubtractFromPart and the following flags are strings with no
        /// defaults; each is written only once a non-null value is assigned.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsInternalOperation
        {
            get
            {
                return this.isInternalOperationField;
            }
            set
            {
                this.isInternalOperationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DoNotSubtractFromPart
        {
            get
            {
                return this.doNotSubtractFromPartField;
            }
            set
            {
                this.doNotSubtractFromPartField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState
        {
            get
            {
                return this.productionStateField;
            }
            set
            {
                this.productionStateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey
        {
            get
            {
                return this.strategyKeyField;
            }
            set
            {
                this.strategyKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowMachiningCollision
        {
            get
            {
                return this.allowMachiningCollisionField;
            }
            set
            {
                this.allowMachiningCollisionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutomaticOffcut
        {
            get
            {
                return this.automaticOffcutField;
            }
            set
            {
                this.automaticOffcutField = value;
            }
        }

        /// <summary>
        /// Holds every attribute on the element that no property maps, and writes them back
        /// unchanged when serializing.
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
