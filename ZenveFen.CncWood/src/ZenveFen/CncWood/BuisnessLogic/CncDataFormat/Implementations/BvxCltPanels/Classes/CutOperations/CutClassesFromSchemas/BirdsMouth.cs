/*
 * Holds the settings of one birds mouth cut for XmlSerializer, with every property declared here
 * mapped to an XML attribute. The properties fall into three groups. Plain decimals and enums are
 * always written. Drilling values are paired with a bool ...Specified flag that decides whether
 * the attribute appears at all. Strings, including two typed as xs:integer, are left out when
 * null. Setters only store values, so nothing checks ranges, ties a min to its max, or sets a
 * Specified flag for the caller. Unknown attributes are kept in AnyAttr so they survive a
 * read-then-write cycle.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class BirdsMouth : OperationBaseBvx {

        /// <summary>
        /// Each string field here is omitted from the output when null and written verbatim
        /// otherwise, so an empty string still produces an empty attribute.
        /// </summary>
        private string descriptionField;

        /// <summary>
        /// X, Y, RoofPitch, BaseAngleRight, BirdsMouthDepthValue and PurlinWidth have no Specified
        /// flag, so they are always written. When unset they go out as 0, and a missing attribute
        /// reads back as 0.
        /// </summary>
        private decimal xField;

        private decimal yField;

        /// <summary>
        /// Position and BirdsMouthDepthType are enums without a Specified flag, so their attribute
        /// is always emitted. An unset field carries the enum's zero value, and a member name not
        /// in the enum makes reading fail.
        /// </summary>
        private Position positionField;

        private decimal roofPitchField;

        private decimal baseAngleRightField;

        private DepthType birdsMouthDepthTypeField;

        private decimal birdsMouthDepthValueField;

        /// <summary>
        /// This value is kept as free text rather than a bool, so no conversion happens on read or
        /// write and any spelling passes through.
        /// </summary>
        private string purlinWidthInfiniteField;

        private decimal purlinWidthField;

        /// <summary>
        /// From here on, each drilling value has a companion ...FieldSpecified bool. XmlSerializer
        /// writes the attribute only when that flag is true, and sets the flag to true when the
        /// attribute appears on read.
        /// </summary>
        private BirdsMouthDrillingParameterUse drillingParameterUseField;

        private bool drillingParameterUseFieldSpecified;

        /// <summary>
        /// This count has no Specified flag. It is held as text, and a null value is what leaves it
        /// out.
        /// </summary>
        private string drillingCountField;

        private decimal drillingTranslationXField;

        /// <summary>
        /// For example, setting DrillingTranslationX to 12.5 while its flag stays false writes
        /// nothing. After reading an element that carries the attribute, both the value and the
        /// flag are filled in.
        /// </summary>
        private bool drillingTranslationXFieldSpecified;

        private decimal drillingDiameterField;

        private bool drillingDiameterFieldSpecified;

        /// <summary>
        /// The minimum and maximum diameters, like the minimum and maximum translations below, each
        /// have their own flag. Nothing here requires min to be at most max, or requires both to be
        /// present together.
        /// </summary>
        private decimal drillingMinDiameterField;

        private bool drillingMinDiameterFieldSpecified;

        private decimal drillingMaxDiameterField;

        private bool drillingMaxDiameterFieldSpecified;

        private decimal drillingMinTranslationXField;

        private bool drillingMinTranslationXFieldSpecified;

        private decimal drillingMaxTranslationXField;

        private bool drillingMaxTranslationXFieldSpecified;

        private decimal doubleHoleDimensionField;

        private bool doubleHoleDimensionFieldSpecified;

        /// <summary>
        /// This enum is guarded by its own flag, unlike Position. Leaving the flag false is
        /// therefore the only way to omit it.
        /// </summary>
        private BirdsMouthDrillingPosition drillingPositionField;

        private bool drillingPositionFieldSpecified;

        /// <summary>
        /// These production and processing settings are plain strings without flags. Whether each
        /// one appears depends only on whether it is null, and their text is never interpreted
        /// here.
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

        /// <summary>
        /// Receives every attribute that matches no declared property, and writes them back on
        /// output.
        /// </summary>
        private XmlAttribute[] anyAttrField;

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
        public decimal RoofPitch {
            get {
                return this.roofPitchField;
            }
            set {
                this.roofPitchField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BaseAngleRight {
            get {
                return this.baseAngleRightField;
            }
            set {
                this.baseAngleRightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DepthType BirdsMouthDepthType {
            get {
                return this.birdsMouthDepthTypeField;
            }
            set {
                this.birdsMouthDepthTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BirdsMouthDepthValue {
            get {
                return this.birdsMouthDepthValueField;
            }
            set {
                this.birdsMouthDepthValueField = value;
            }
        }

        /// <summary>
        /// No link to PurlinWidth is enforced. Both can be set independently, and PurlinWidth is
        /// written even when this is set.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PurlinWidthInfinite {
            get {
                return this.purlinWidthInfiniteField;
            }
            set {
                this.purlinWidthInfiniteField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PurlinWidth {
            get {
                return this.purlinWidthField;
            }
            set {
                this.purlinWidthField = value;
            }
        }

        /// <summary>
        /// Assigning this property does not touch DrillingParameterUseSpecified. A caller that
        /// wants the attribute written must set that flag to true as well.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BirdsMouthDrillingParameterUse DrillingParameterUse {
            get {
                return this.drillingParameterUseField;
            }
            set {
                this.drillingParameterUseField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. The serializer uses it only through its
        /// name, which must stay the property name plus Specified for the pairing to work.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingParameterUseSpecified {
            get {
                return this.drillingParameterUseFieldSpecified;
            }
            set {
                this.drillingParameterUseFieldSpecified = value;
            }
        }

        /// <summary>
        /// XmlSerializer maps xs:integer onto a string property. The number stays as text and must
        /// be parsed by any caller that needs it as a value.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string DrillingCount {
            get {
                return this.drillingCountField;
            }
            set {
                this.drillingCountField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DrillingTranslationX {
            get {
                return this.drillingTranslationXField;
            }
            set {
                this.drillingTranslationXField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingTranslationXSpecified {
            get {
                return this.drillingTranslationXFieldSpecified;
            }
            set {
                this.drillingTranslationXFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DrillingDiameter {
            get {
                return this.drillingDiameterField;
            }
            set {
                this.drillingDiameterField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingDiameterSpecified {
            get {
                return this.drillingDiameterFieldSpecified;
            }
            set {
                this.drillingDiameterFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DrillingMinDiameter {
            get {
                return this.drillingMinDiameterField;
            }
            set {
                this.drillingMinDiameterField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingMinDiameterSpecified {
            get {
                return this.drillingMinDiameterFieldSpecified;
            }
            set {
                this.drillingMinDiameterFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DrillingMaxDiameter {
            get {
                return this.drillingMaxDiameterField;
            }
            set {
                this.drillingMaxDiameterField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingMaxDiameterSpecified {
            get {
                return this.drillingMaxDiameterFieldSpecified;
            }
            set {
                this.drillingMaxDiameterFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DrillingMinTranslationX {
            get {
                return this.drillingMinTranslationXField;
            }
            set {
                this.drillingMinTranslationXField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingMinTranslationXSpecified {
            get {
                return this.drillingMinTranslationXFieldSpecified;
            }
            set {
                this.drillingMinTranslationXFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DrillingMaxTranslationX {
            get {
                return this.drillingMaxTranslationXField;
            }
            set {
                this.drillingMaxTranslationXField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingMaxTranslationXSpecified {
            get {
                return this.drillingMaxTranslationXFieldSpecified;
            }
            set {
                this.drillingMaxTranslationXFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DoubleHoleDimension {
            get {
                return this.doubleHoleDimensionField;
            }
            set {
                this.doubleHoleDimensionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DoubleHoleDimensionSpecified {
            get {
                return this.doubleHoleDimensionFieldSpecified;
            }
            set {
                this.doubleHoleDimensionFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BirdsMouthDrillingPosition DrillingPosition {
            get {
                return this.drillingPositionField;
            }
            set {
                this.drillingPositionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillingPositionSpecified {
            get {
                return this.drillingPositionFieldSpecified;
            }
            set {
                this.drillingPositionFieldSpecified = value;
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
        /// This is another xs:integer stored as text with no flag, so null is the only way to omit
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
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
        /// Left null or empty, it adds nothing to the output.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
