/*
 * Represents a lower boom heel notch operation as one XML element whose attributes come from the
 * public properties, each stored in a private backing field with no added logic. Beside X,
 * Position and Angle it has a single HeelDepth and a BraceHeight, and it has the same string
 * production flags and AnyAttr catch-all as LowerBoomDoubleStepJoint. XmlSerializer writes every
 * decimal and the Position enum regardless of value, but omits any string property that is null.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// The root element takes the class name, LowerBoomHeelNotch, in no namespace, and a null
    /// instance is not emitted as xsi:nil.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Serializable()]
    public class LowerBoomHeelNotch : OperationBaseBvx {
    
        private string descriptionField;
    
        /// <summary>
        /// Decimal holds the file's text exactly, so 12.5 reads back as 12.5 with no binary
        /// rounding.
        /// </summary>
        private decimal xField;
    
        /// <summary>
        /// An enum value is always present, so Position is always written; a missing attribute on
        /// reading leaves the enum's default.
        /// </summary>
        private Position positionField;
    
        private decimal angleField;
    
        /// <summary>
        /// Neither HeelDepth nor BraceHeight is range-checked here; zero or negative values are
        /// written as given.
        /// </summary>
        private decimal heelDepthField;
    
        private decimal braceHeightField;
    
        /// <summary>
        /// Produced and the string flags after it accept any text; null leaves the attribute out of
        /// the written element, and an absent attribute reads back as null.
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
        public decimal HeelDepth {
            get {
                return this.heelDepthField;
            }
            set {
                this.heelDepthField = value;
            }
        }
    
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BraceHeight {
            get {
                return this.braceHeightField;
            }
            set {
                this.braceHeightField = value;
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
        /// With DataType integer the priority is typed xs:integer in the XML but held as a string
        /// here, so no numeric parsing or check happens in this class.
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
        /// Collects the element's unknown attributes during reading and writes them back during
        /// writing, so attributes with no property here survive a round trip.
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
