/*
 * Carries one LogDovetail operation (direction, notch orientation and length, depths on both frame
 * sides, seat-cut depth and flank angle) as attributes of an element named LogDovetail, for
 * XmlSerializer. Most members are written on every save, but the three depth corrections are
 * optional. Each correction has a companion ...Specified flag: the serializer writes the
 * correction only while its flag is true, and sets the flag on read when the attribute is present.
 * The other properties are plain wrappers over private fields. AnyAttr keeps attributes that no
 * property claims, so they are written back on save.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// [Serializable] is not used by XmlSerializer. The implicit public parameterless constructor
    /// is what lets it create instances on read.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class LogDovetail : OperationBaseBvx {
        
        private string descriptionField;
        
        private decimal xField;
        
        /// <summary>
        /// Direction and NotchOrientation are enums written by member name. Unknown text makes
        /// deserialization throw, and an unset field holds the enum's zero value.
        /// </summary>
        private LogDovetailDirection directionField;
        
        private LogDovetailNotchOrientation notchOrientationField;
        
        /// <summary>
        /// NotchLength is a decimal length with no range check here, so a negative value is stored
        /// and written as given.
        /// </summary>
        private decimal notchLengthField;
        
        /// <summary>
        /// DepthFrameSide, DepthOppositeFrameSide, SeatCutDepth and FlankAngle have no Specified
        /// flag. They are therefore written on every save, 0 included, as invariant-culture decimal
        /// text.
        /// </summary>
        private decimal depthFrameSideField;
        
        private decimal depthOppositeFrameSideField;
        
        private decimal seatCutDepthField;
        
        private decimal flankAngleField;
        
        /// <summary>
        /// FullLog and KeepFrameSide are strings, so their text is kept verbatim and not parsed as
        /// bool. Null omits the attribute.
        /// </summary>
        private string fullLogField;
        
        private string keepFrameSideField;
        
        /// <summary>
        /// The value and its Specified flag form a pair. A correction of 0 with the flag true is
        /// written as 0, while a false flag omits the attribute, so callers must set both.
        /// </summary>
        private decimal depthFrameSideCorrectionField;
        
        /// <summary>
        /// False on a new instance, so no correction attribute is written until a caller sets the
        /// flag to true.
        /// </summary>
        private bool depthFrameSideCorrectionFieldSpecified;
        
        private decimal depthOppositeFrameSideCorrectionField;
        
        private bool depthOppositeFrameSideCorrectionFieldSpecified;
        
        private decimal seatCutDepthCorrectionField;
        
        private bool seatCutDepthCorrectionFieldSpecified;
        
        private string strategyKey_GroupedFeature_Cuboid1Field;
        
        private string strategyKey_GroupedFeature_Cuboid2Field;
        
        private string strategyKey_GroupedFeature_Cuboid3Field;
        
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
        /// Null after a read that finds no unmatched attributes.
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
        public LogDovetailDirection Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LogDovetailNotchOrientation NotchOrientation {
            get {
                return this.notchOrientationField;
            }
            set {
                this.notchOrientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal NotchLength {
            get {
                return this.notchLengthField;
            }
            set {
                this.notchLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DepthFrameSide {
            get {
                return this.depthFrameSideField;
            }
            set {
                this.depthFrameSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DepthOppositeFrameSide {
            get {
                return this.depthOppositeFrameSideField;
            }
            set {
                this.depthOppositeFrameSideField = value;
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
        public decimal FlankAngle {
            get {
                return this.flankAngleField;
            }
            set {
                this.flankAngleField = value;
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
        
        /// <summary>
        /// Setting DepthFrameSideCorrection to 1.5 alone writes nothing;
        /// DepthFrameSideCorrectionSpecified must also be true. Reading an element without the
        /// attribute leaves the value at 0 and the flag false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DepthFrameSideCorrection {
            get {
                return this.depthFrameSideCorrectionField;
            }
            set {
                this.depthFrameSideCorrectionField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag from becoming an attribute of its own. XmlSerializer still
        /// finds it because its name is the property name plus the Specified suffix, so renaming
        /// either side breaks the pairing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DepthFrameSideCorrectionSpecified {
            get {
                return this.depthFrameSideCorrectionFieldSpecified;
            }
            set {
                this.depthFrameSideCorrectionFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// The same pairing rule applies with DepthOppositeFrameSideCorrectionSpecified. For
        /// example, -0.5 with the flag true writes DepthOppositeFrameSideCorrection="-0.5".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DepthOppositeFrameSideCorrection {
            get {
                return this.depthOppositeFrameSideCorrectionField;
            }
            set {
                this.depthOppositeFrameSideCorrectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DepthOppositeFrameSideCorrectionSpecified {
            get {
                return this.depthOppositeFrameSideCorrectionFieldSpecified;
            }
            set {
                this.depthOppositeFrameSideCorrectionFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// SeatCutDepthCorrection pairs with SeatCutDepthCorrectionSpecified. It is kept separate
        /// from SeatCutDepth, and nothing here adds the two together.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SeatCutDepthCorrection {
            get {
                return this.seatCutDepthCorrectionField;
            }
            set {
                this.seatCutDepthCorrectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeatCutDepthCorrectionSpecified {
            get {
                return this.seatCutDepthCorrectionFieldSpecified;
            }
            set {
                this.seatCutDepthCorrectionFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Three strategy keys for Cuboid1 to Cuboid3, plus one for the seat cut, are stored as
        /// independent strings. Null omits each attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey_GroupedFeature_Cuboid1 {
            get {
                return this.strategyKey_GroupedFeature_Cuboid1Field;
            }
            set {
                this.strategyKey_GroupedFeature_Cuboid1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey_GroupedFeature_Cuboid2 {
            get {
                return this.strategyKey_GroupedFeature_Cuboid2Field;
            }
            set {
                this.strategyKey_GroupedFeature_Cuboid2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey_GroupedFeature_Cuboid3 {
            get {
                return this.strategyKey_GroupedFeature_Cuboid3Field;
            }
            set {
                this.strategyKey_GroupedFeature_Cuboid3Field = value;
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
        /// The XML Schema integer type is unbounded, and XmlSerializer maps it to a string member,
        /// so the priority stays text instead of being limited to an int range.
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
        /// ProductionState is free text, and no enum limits it.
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
        /// On read, every attribute that no declared property claims lands here, including one
        /// whose name differs only in case from a declared one, since XML names are case-sensitive.
        /// On write, each entry is emitted again, so unknown attributes survive a load and save.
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
