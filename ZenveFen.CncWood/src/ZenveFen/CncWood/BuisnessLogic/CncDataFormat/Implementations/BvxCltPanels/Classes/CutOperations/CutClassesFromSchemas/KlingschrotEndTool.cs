/*
 * Carries the parameters of one KlingschrotEndTool operation as attributes of an element named
 * KlingschrotEndTool, for XmlSerializer to read and write. Its attribute set matches
 * Klingschrot's, except that Position replaces Direction and the enum members use the
 * KlingschrotEndTool* types. Because the root element names differ, an element of one kind does
 * not deserialize as the root of the other class. Each property only stores and returns its
 * private field, so values pass through unchecked. AnyAttr keeps attributes that no property
 * claims, so they are written back on save.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// [Serializable] plays no part in XmlSerializer's mapping. The implicit public parameterless
    /// constructor is what lets the serializer create instances on read.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class KlingschrotEndTool : OperationBaseBvx {
        
        private string descriptionField;
        
        private decimal xField;
        
        /// <summary>
        /// Position has the enum type KlingschrotEndToolPosition and is written by member name.
        /// Text that names no member makes deserialization throw, and an unset field holds the
        /// enum's zero value.
        /// </summary>
        private KlingschrotEndToolPosition positionField;
        
        /// <summary>
        /// OffsetFrameSide and the other decimal members have no Specified companion, so each is
        /// written on every save even when 0, and a missing attribute reads back as 0. Decimal text
        /// is parsed and written with the invariant culture, so 12.5 appears as "12.5", not "12,5".
        /// </summary>
        private decimal offsetFrameSideField;
        
        private decimal connectingWallWidthField;
        
        private decimal distanceToCenterPointField;
        
        private decimal dimensionZField;
        
        private decimal protrusionField;
        
        private string tangentialEndField;
        
        /// <summary>
        /// Form and ConnectingWallDirection use enum types distinct from Klingschrot's, so copying
        /// values between the two classes needs a conversion rather than a plain assignment.
        /// </summary>
        private KlingschrotEndToolForm formField;
        
        private KlingschrotEndToolConnectingWallDirection connectingWallDirectionField;
        
        /// <summary>
        /// Radius is a decimal like the other measurements and has no range check here, so a
        /// negative value is stored and written as given.
        /// </summary>
        private decimal radiusField;
        
        /// <summary>
        /// SeatCut is a string, so its text is kept exactly as read. SeatCutLength, SeatCutDepth
        /// and SeatCutType are written whether or not SeatCut is set, because nothing here links
        /// them.
        /// </summary>
        private string seatCutField;
        
        private decimal seatCutLengthField;
        
        private decimal seatCutDepthField;
        
        private KlingschrotEndToolSeatCutType seatCutTypeField;
        
        /// <summary>
        /// FullLog and KeepFrameSide, like the other flag-style strings, are left out of the
        /// written element when null. Otherwise they are written verbatim, an empty string
        /// included.
        /// </summary>
        private string fullLogField;
        
        private string keepFrameSideField;
        
        /// <summary>
        /// The two StrategyKey_GroupedFeature_* strings and StrategyKey are stored independently,
        /// and none is filled from another here.
        /// </summary>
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
        /// Null after a read with no unmatched attributes.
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
        public KlingschrotEndToolPosition Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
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
        public KlingschrotEndToolForm Form {
            get {
                return this.formField;
            }
            set {
                this.formField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public KlingschrotEndToolConnectingWallDirection ConnectingWallDirection {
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
        public KlingschrotEndToolSeatCutType SeatCutType {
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
        /// DataType="integer" binds the attribute to the unbounded XML Schema integer type, which
        /// XmlSerializer maps to a string member. A priority with more digits than long can hold
        /// therefore still round-trips as text.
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
        /// ProductionState is plain text, and no enum limits its values.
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
        /// AllowMachiningCollision and AutomaticOffcut follow the same rule as the other string
        /// attributes: omitted when null, written verbatim otherwise.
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
        /// On read, attributes that the declared properties do not match are collected here. On
        /// write, each entry is emitted back, so unknown attributes survive a load and save.
        /// Replacing or nulling the array changes what the next write emits.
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
