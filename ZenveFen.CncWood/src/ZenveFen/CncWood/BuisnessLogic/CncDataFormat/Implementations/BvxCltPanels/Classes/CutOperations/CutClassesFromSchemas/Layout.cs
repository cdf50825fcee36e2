/*
 * Describes one Layout operation, a positioned item with text, font, alignment and rotation
 * settings, as attributes of an element named Layout for XmlSerializer to read and write.
 * Properties are plain wrappers over private fields with no validation, so values move between the
 * XML and callers unchanged. Coordinates and sizes are decimals written on every save, and choices
 * such as alignment and layout type are enums. Text, font and lock flags are strings. AnyAttr
 * gathers attributes that no property matches, so they are written back on save.
 */
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// [Serializable] does not affect XmlSerializer. The compiler-supplied public parameterless
    /// constructor is what the serializer uses on read.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Layout : OperationBaseBvx {
        
        private string descriptionField;
        
        /// <summary>
        /// X and Y are decimals with no Specified flag, so both are written on every save, 0
        /// included, and formatted with the invariant culture: 35.75 becomes X="35.75" on any
        /// locale. A missing attribute reads back as 0.
        /// </summary>
        private decimal xField;
        
        private decimal yField;
        
        /// <summary>
        /// DoubleMarkingDistance and Height follow the same rule: they are always written and read
        /// back as 0 when absent.
        /// </summary>
        private decimal doubleMarkingDistanceField;
        
        /// <summary>
        /// AlignDimensionX uses AlignmentType, while AlignDimensionY uses the separate
        /// AlignmentTypeY, so the two cannot be swapped without a conversion. Each is written by
        /// member name, and unknown text makes deserialization throw.
        /// </summary>
        private AlignmentType alignDimensionXField;
        
        private decimal heightField;
        
        private AlignmentTypeY alignDimensionYField;
        
        /// <summary>
        /// RotationZ is kept as given, with no normalisation into any angle range, so -90 and 270
        /// are stored and written as different values.
        /// </summary>
        private decimal rotationZField;
        
        /// <summary>
        /// UpsideDown and the other flag-style strings (PrintWithFrame, FrameLocked,
        /// PositionXLocked, PositionYLocked) keep their text verbatim and are never parsed here.
        /// Null omits the attribute, and an empty string writes an empty one.
        /// </summary>
        private string upsideDownField;
        
        /// <summary>
        /// LayoutType has the enum type LayoutLayoutType and is written by member name. An unset
        /// field holds the enum's zero value.
        /// </summary>
        private LayoutLayoutType layoutTypeField;
        
        /// <summary>
        /// Text is an attribute value, so the serializer escapes characters such as &amp;, &lt; and
        /// quotes on write and restores them on read.
        /// </summary>
        private string textField;
        
        /// <summary>
        /// FontFamily and FontStyle are free strings. Nothing here checks them against installed
        /// fonts or a fixed list of styles.
        /// </summary>
        private string fontFamilyField;
        
        private string fontStyleField;
        
        private string printWithFrameField;
        
        private string frameLockedField;
        
        private string positionXLockedField;
        
        private string positionYLockedField;
        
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
        public decimal Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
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
        public AlignmentType AlignDimensionX {
            get {
                return this.alignDimensionXField;
            }
            set {
                this.alignDimensionXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentTypeY AlignDimensionY {
            get {
                return this.alignDimensionYField;
            }
            set {
                this.alignDimensionYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationZ {
            get {
                return this.rotationZField;
            }
            set {
                this.rotationZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UpsideDown {
            get {
                return this.upsideDownField;
            }
            set {
                this.upsideDownField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LayoutLayoutType LayoutType {
            get {
                return this.layoutTypeField;
            }
            set {
                this.layoutTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FontFamily {
            get {
                return this.fontFamilyField;
            }
            set {
                this.fontFamilyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FontStyle {
            get {
                return this.fontStyleField;
            }
            set {
                this.fontStyleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PrintWithFrame {
            get {
                return this.printWithFrameField;
            }
            set {
                this.printWithFrameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FrameLocked {
            get {
                return this.frameLockedField;
            }
            set {
                this.frameLockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PositionXLocked {
            get {
                return this.positionXLockedField;
            }
            set {
                this.positionXLockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PositionYLocked {
            get {
                return this.positionYLockedField;
            }
            set {
                this.positionYLockedField = value;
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
        /// so the priority is held as text rather than as an int.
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
        /// ProductionState is free text, not an enum.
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
        /// On read, collects every attribute that no declared property claims, and on write emits
        /// each one again, so attributes unknown to Layout survive a load and save. A null array
        /// writes none.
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
