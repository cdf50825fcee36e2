/*
 * Carries one lower boom double step joint operation as an XML element that XmlSerializer reads
 * and writes for the panel machining file. Every public property maps to an attribute with the
 * property's name, and each private field only backs its property, with no logic between them.
 * Decimal and Position values appear in every written element, even at their defaults, while
 * string properties left null are dropped. Attributes that match no property land in AnyAttr on
 * reading and are written back, so a read-then-write round trip keeps them.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// An empty namespace with no explicit name makes the root element LowerBoomDoubleStepJoint
    /// with no namespace, and IsNullable false means a null root is not written as an xsi:nil
    /// element.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Serializable()]
    public class LowerBoomDoubleStepJoint : OperationBaseBvx {
    
        private string descriptionField;
    
        /// <summary>
        /// After reading, an absent X attribute and one written as 0 both leave 0 here, because a
        /// missing attribute keeps the field's default.
        /// </summary>
        private decimal xField;
    
        /// <summary>
        /// Holds an enum, so it has no null state: an operation never given a Position is written
        /// with the enum's default value.
        /// </summary>
        private Position positionField;
    
        private decimal angleField;
    
        /// <summary>
        /// FrontDepth, HeelDepth and BraceHeight are independent; no code here checks one against
        /// another or rejects negative values.
        /// </summary>
        private decimal frontDepthField;
    
        private decimal heelDepthField;
    
        private decimal braceHeightField;
    
        /// <summary>
        /// This field and the later flag-like fields are plain text rather than bool, so whatever
        /// string is assigned is written unchanged and no spelling is enforced.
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
        public decimal FrontDepth {
            get {
                return this.frontDepthField;
            }
            set {
                this.frontDepthField = value;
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
        /// DataType integer maps the attribute to xs:integer, which XmlSerializer accepts only on a
        /// string member; the text passes through unchecked, so a non-numeric value is written as
        /// it is.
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
        /// On reading, any attribute of the element that matches no property above is collected
        /// here and emitted again on writing; a null array adds nothing.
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
