/*
 * XML-serializable hip jack rafter operation holding only data: a position along the part, a side
 * and a direction, two bevels and a basic angle, plus the production flags shared by the other
 * operations. There are no methods or derived values. Each private field is read and written
 * directly by its property, so whatever a caller sets is serialized as is. Most flags are strings
 * and are omitted when null. Attributes that no property maps are kept in AnyAttr so they survive
 * a read and write cycle.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class HipJackRafter : OperationBaseBvx
    {

        private string descriptionField;

        /// <summary>
        /// Decimal value with no Specified companion in this class, so it is written even when left
        /// at 0.
        /// </summary>
        private decimal xField;

        /// <summary>
        /// Always written; an instance that never sets it carries the Position member whose value
        /// is 0.
        /// </summary>
        private Position positionField;

        /// <summary>
        /// Like Position, this enum is always serialized and defaults to its member with value 0.
        /// </summary>
        private HipJackRafterDirection directionField;

        /// <summary>
        /// The right and left bevels are independent; nothing here keeps them equal or checks their
        /// range.
        /// </summary>
        private decimal bevelRightField;

        private decimal bevelLeftField;

        /// <summary>
        /// Stored without unit conversion, so callers must supply the value already in the unit the
        /// file expects.
        /// </summary>
        private decimal basicAngleField;

        private string producedField;

        /// <summary>
        /// Free text rather than the SplinterFreeEnum used by Drilling; a null value leaves the
        /// attribute out.
        /// </summary>
        private string splinterFreeField;

        /// <summary>
        /// Held as a string that is serialized under the XML Schema integer type, so it should hold
        /// integer text.
        /// </summary>
        private string productionPriorityField;

        /// <summary>
        /// These string flags have no defaults, so a new instance writes none of them until they
        /// are set.
        /// </summary>
        private string isInternalOperationField;

        private string doNotSubtractFromPartField;

        private string productionStateField;

        private string strategyKeyField;

        private string allowMachiningCollisionField;

        private string automaticOffcutField;

        /// <summary>
        /// Backs AnyAttr; receives attributes the serializer cannot match to a property.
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
        public HipJackRafterDirection Direction
        {
            get
            {
                return this.directionField;
            }
            set
            {
                this.directionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BevelRight
        {
            get
            {
                return this.bevelRightField;
            }
            set
            {
                this.bevelRightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BevelLeft
        {
            get
            {
                return this.bevelLeftField;
            }
            set
            {
                this.bevelLeftField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BasicAngle
        {
            get
            {
                return this.basicAngleField;
            }
            set
            {
                this.basicAngleField = value;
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
        /// Unknown attributes read from XML are stored here and written back out on serialization.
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
