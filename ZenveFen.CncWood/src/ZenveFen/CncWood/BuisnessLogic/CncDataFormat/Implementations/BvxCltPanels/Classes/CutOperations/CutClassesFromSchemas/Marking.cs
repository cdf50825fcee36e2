/*
 * Describes a marking operation as one XML element, with each public property written by
 * XmlSerializer as an attribute of that name through a plain backing field. X, Y, Position and
 * Angle place the mark, and DoubleMarking with DoubleMarkingDistance describe a second mark. All
 * decimals and the Position enum are written on every element, even at 0 or their default, while
 * any null string is omitted. Attributes with no matching property are kept in AnyAttr.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// The root element is named Marking, in no namespace, and a null object is not written as
    /// xsi:nil.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Serializable()]
    public class Marking : OperationBaseBvx {
        private string descriptionField;

        /// <summary>
        /// X and Y are decimals, so an unset coordinate is written as 0 and an absent one reads
        /// back as 0; the two cases cannot be told apart after reading.
        /// </summary>
        private decimal xField;

        private decimal yField;

        /// <summary>
        /// Being an enum, Position is always written, using its default when it was never assigned.
        /// </summary>
        private Position positionField;

        private decimal angleField;

        /// <summary>
        /// Held as a string, so any text passes through and null drops the attribute;
        /// DoubleMarkingDistance is stored and written whatever this says.
        /// </summary>
        private string doubleMarkingField;

        /// <summary>
        /// Defaults to 0 and is always serialized, even for a single marking; nothing here checks
        /// its sign or size.
        /// </summary>
        private decimal doubleMarkingDistanceField;

        /// <summary>
        /// These production fields are plain strings, copied to and from the XML text unchanged.
        /// </summary>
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
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Position Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DoubleMarking {
            get {
                return this.doubleMarkingField;
            }
            set {
                this.doubleMarkingField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DoubleMarkingDistance {
            get {
                return this.doubleMarkingDistanceField;
            }
            set {
                this.doubleMarkingDistanceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Produced {
            get {
                return this.producedField;
            }
            set {
                this.producedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SplinterFree {
            get {
                return this.splinterFreeField;
            }
            set {
                this.splinterFreeField = value;
            }
        }

        /// <summary>
        /// DataType integer tags the attribute as xs:integer while the value stays a string, which
        /// XmlSerializer requires for that type; no numeric check is made here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string ProductionPriority {
            get {
                return this.productionPriorityField;
            }
            set {
                this.productionPriorityField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsInternalOperation {
            get {
                return this.isInternalOperationField;
            }
            set {
                this.isInternalOperationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DoNotSubtractFromPart {
            get {
                return this.doNotSubtractFromPartField;
            }
            set {
                this.doNotSubtractFromPartField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState {
            get {
                return this.productionStateField;
            }
            set {
                this.productionStateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey {
            get {
                return this.strategyKeyField;
            }
            set {
                this.strategyKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowMachiningCollision {
            get {
                return this.allowMachiningCollisionField;
            }
            set {
                this.allowMachiningCollisionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutomaticOffcut {
            get {
                return this.automaticOffcutField;
            }
            set {
                this.automaticOffcutField = value;
            }
        }

        /// <summary>
        /// Receives the element's attributes that no property above matches when reading and writes
        /// them again, so they survive a read-write pass; null writes nothing extra.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
