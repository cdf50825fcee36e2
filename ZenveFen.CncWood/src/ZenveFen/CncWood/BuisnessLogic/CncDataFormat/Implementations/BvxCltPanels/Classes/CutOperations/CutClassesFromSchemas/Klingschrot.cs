/*
 * Carries the parameters of one Klingschrot operation as XML attributes on an element named
 * Klingschrot, so that XmlSerializer can map it to and from text without custom code. Every public
 * property is a plain get/set over its own private field with no checks, so whatever the
 * serializer or a caller stores is kept and written back unchanged. Lengths and positions are
 * decimals, and choices use the Klingschrot* enum types. Flags, keys and states are strings passed
 * through as text. Attributes that match no property collect in AnyAttr, so unknown attributes
 * survive a load-then-save round trip.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// XmlSerializer does not need [Serializable]. It needs a public parameterless constructor,
    /// which the compiler supplies here because none is declared.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Klingschrot : OperationBaseBvx {
        
        /// <summary>
        /// Description is optional text: a null value leaves the attribute out of the written
        /// element.
        /// </summary>
        private string descriptionField;
        
        /// <summary>
        /// Decimal keeps the written digits exactly, and XmlSerializer formats it with the
        /// invariant culture, so 1250.5 is written as X="1250.5" on any machine locale. There is no
        /// XSpecified companion, so X is written on every save, 0 included, and an absent attribute
        /// reads back as 0.
        /// </summary>
        private decimal xField;
        
        /// <summary>
        /// Enum attributes are written as the member's name. On read, text that names no member
        /// makes Deserialize throw an InvalidOperationException. A new instance holds the enum's
        /// zero value until it is set.
        /// </summary>
        private KlingschrotDirection directionField;
        
        private decimal offsetFrameSideField;
        
        private decimal connectingWallWidthField;
        
        private decimal distanceToCenterPointField;
        
        private decimal dimensionZField;
        
        private decimal protrusionField;
        
        /// <summary>
        /// TangentialEnd and the other yes/no-looking members are strings, so their text is stored
        /// exactly as read and is never parsed into a bool here. A null string leaves the attribute
        /// out of the written element, while an empty string is written as an empty attribute.
        /// </summary>
        private string tangentialEndField;
        
        private KlingschrotForm formField;
        
        private KlingschrotConnectingWallDirection connectingWallDirectionField;
        
        private decimal radiusField;
        
        private string seatCutField;
        
        /// <summary>
        /// SeatCutLength, SeatCutDepth and SeatCutType are written on every save, whatever SeatCut
        /// holds, because nothing in this class ties them together.
        /// </summary>
        private decimal seatCutLengthField;
        
        private decimal seatCutDepthField;
        
        private KlingschrotSeatCutType seatCutTypeField;
        
        private string fullLogField;
        
        private string keepFrameSideField;
        
        private string strategyKey_GroupedFeature_MainField;
        
        private string strategyKey_GroupedFeature_SeatCutField;
        
        private string producedField;
        
        private string splinterFreeField;
        
        private string productionPriorityField;
        
        private string isInternalOperationField;
        
        private string doNotSubtractFromPartField;
        
        private string productionStateField;
        
        private string strategyKeyField;
        
        private string allowMachiningCollisionField;
        
        private string automaticOffcutField;

        /// <summary>
        /// Stays null after a read that finds no unmatched attributes.
        /// </summary>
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
        public KlingschrotDirection Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal OffsetFrameSide {
            get {
                return this.offsetFrameSideField;
            }
            set {
                this.offsetFrameSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ConnectingWallWidth {
            get {
                return this.connectingWallWidthField;
            }
            set {
                this.connectingWallWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DistanceToCenterPoint {
            get {
                return this.distanceToCenterPointField;
            }
            set {
                this.distanceToCenterPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DimensionZ {
            get {
                return this.dimensionZField;
            }
            set {
                this.dimensionZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Protrusion {
            get {
                return this.protrusionField;
            }
            set {
                this.protrusionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TangentialEnd {
            get {
                return this.tangentialEndField;
            }
            set {
                this.tangentialEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public KlingschrotForm Form {
            get {
                return this.formField;
            }
            set {
                this.formField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public KlingschrotConnectingWallDirection ConnectingWallDirection {
            get {
                return this.connectingWallDirectionField;
            }
            set {
                this.connectingWallDirectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SeatCut {
            get {
                return this.seatCutField;
            }
            set {
                this.seatCutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SeatCutLength {
            get {
                return this.seatCutLengthField;
            }
            set {
                this.seatCutLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SeatCutDepth {
            get {
                return this.seatCutDepthField;
            }
            set {
                this.seatCutDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public KlingschrotSeatCutType SeatCutType {
            get {
                return this.seatCutTypeField;
            }
            set {
                this.seatCutTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FullLog {
            get {
                return this.fullLogField;
            }
            set {
                this.fullLogField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string KeepFrameSide {
            get {
                return this.keepFrameSideField;
            }
            set {
                this.keepFrameSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey_GroupedFeature_Main {
            get {
                return this.strategyKey_GroupedFeature_MainField;
            }
            set {
                this.strategyKey_GroupedFeature_MainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey_GroupedFeature_SeatCut {
            get {
                return this.strategyKey_GroupedFeature_SeatCutField;
            }
            set {
                this.strategyKey_GroupedFeature_SeatCutField = value;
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
        /// DataType="integer" maps the attribute to the unbounded XML Schema integer type, which
        /// XmlSerializer binds to a string member. The priority therefore stays text and is not
        /// capped by the range of int or long.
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
        
        /// <summary>
        /// ProductionState is free text here, and no enum limits which states can be stored.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState {
            get {
                return this.productionStateField;
            }
            set {
                this.productionStateField = value;
            }
        }
        
        /// <summary>
        /// StrategyKey is separate from the two StrategyKey_GroupedFeature_* members. This class
        /// keeps all three independently and never derives one from another.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey {
            get {
                return this.strategyKeyField;
            }
            set {
                this.strategyKeyField = value;
            }
        }
        
        /// <summary>
        /// AllowMachiningCollision follows the same rule as the other flag strings: it is omitted
        /// when null and emitted verbatim otherwise.
        /// </summary>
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
        /// On read, each attribute of the element that no declared property claims is added to this
        /// array. On write, every entry is emitted again, so attributes this class does not know
        /// are kept through a load and save. Setting the array to null drops them from the next
        /// write.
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
