/*
 * Models a lower boom single step joint operation that XmlSerializer maps to one XML element, with
 * each public property becoming an attribute of the same name and each private field only backing
 * one property. Besides the joint geometry of X, Position, Angle, FrontDepth and BraceHeight, it
 * holds a mortise described by UseMortise and five mortise dimensions. Because the mortise
 * dimensions are decimals, they are written on every element, whatever UseMortise says. Null
 * strings are omitted, and unmatched attributes round-trip through AnyAttr.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// Serialized as a root, the element is named LowerBoomSingleStepJoint in no namespace, and a
    /// null object is not written as xsi:nil.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Serializable()]
    public class LowerBoomSingleStepJoint : OperationBaseBvx {
        
        private string descriptionField;
        
        private decimal xField;
        
        private Position positionField;
        
        private decimal angleField;
        
        /// <summary>
        /// FrontDepth and BraceHeight are stored as given; nothing in this class validates them or
        /// links them to Angle.
        /// </summary>
        private decimal frontDepthField;
        
        private decimal braceHeightField;
        
        /// <summary>
        /// A string rather than bool, so the attribute carries whatever text is set and null drops
        /// it; the mortise decimals below do not depend on it in this class.
        /// </summary>
        private string useMortiseField;
        
        /// <summary>
        /// The five mortise values default to 0 and are always serialized, so an element without a
        /// mortise still has MortiseTranslationY, MortiseLength, MortiseWidth, MortiseDepth and
        /// MortiseOffset attributes, each 0 unless set.
        /// </summary>
        private decimal mortiseTranslationYField;
        
        private decimal mortiseLengthField;
        
        private decimal mortiseWidthField;
        
        private decimal mortiseDepthField;
        
        private decimal mortiseOffsetField;
        
        /// <summary>
        /// The production-related strings from here on are passed through as raw text; an absent
        /// attribute reads back as null, and a null one is not written.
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
        
        /// <summary>
        /// Free text; null leaves the Description attribute out entirely.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// Decimal keeps the value from the file exactly; a missing X attribute reads as 0, the
        /// same as an explicit 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        /// <summary>
        /// Enum value, always written; an element read without a Position attribute leaves the
        /// default.
        /// </summary>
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
        public decimal BraceHeight {
            get {
                return this.braceHeightField;
            }
            set {
                this.braceHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UseMortise {
            get {
                return this.useMortiseField;
            }
            set {
                this.useMortiseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MortiseTranslationY {
            get {
                return this.mortiseTranslationYField;
            }
            set {
                this.mortiseTranslationYField = value;
            }
        }
        
        /// <summary>
        /// Length, width and depth are not checked against the joint's depths or against each
        /// other; any decimal is accepted.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MortiseLength {
            get {
                return this.mortiseLengthField;
            }
            set {
                this.mortiseLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MortiseWidth {
            get {
                return this.mortiseWidthField;
            }
            set {
                this.mortiseWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MortiseDepth {
            get {
                return this.mortiseDepthField;
            }
            set {
                this.mortiseDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MortiseOffset {
            get {
                return this.mortiseOffsetField;
            }
            set {
                this.mortiseOffsetField = value;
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
        /// XmlSerializer allows xs:integer only on string members, so the priority text is kept and
        /// written verbatim, numeric or not.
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
        /// Gathers attributes that match no named property when reading and emits them again on
        /// writing; leaving it null writes no extra attributes.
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
