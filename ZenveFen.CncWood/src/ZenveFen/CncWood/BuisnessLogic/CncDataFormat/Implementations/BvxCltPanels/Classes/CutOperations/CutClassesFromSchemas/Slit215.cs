/*
 * Maps one slit machining operation, with optional template metadata, to and from XML through
 * XmlSerializer; it only stores values and has no logic of its own. Slit215 is the root element,
 * and each of its scalar properties becomes an attribute on it. MetaInfoList items become child
 * elements, and each of those holds repeated TemplateDataMetaInfo and TemplateFormulaMetaInfo
 * children that carry only attributes. Three optional value-type attributes use the serializer's
 * Specified companion pattern, so they appear only when their flag is set. Measurements are
 * decimal, so values read from text avoid binary floating-point rounding on the way back out.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas {
    /// <summary>
    /// Serializable only marks the type for runtime serialization. XmlRoot is what XmlSerializer
    /// uses: the root element gets no namespace, and IsNullable false means no xsi:nil form is
    /// produced for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Slit215:OperationBaseBvx {
        
        /// <summary>
        /// Backing array for MetaInfoList. When it is null, no MetaInfoList child elements are
        /// written.
        /// </summary>
        private SlitMetaInfoList[] metaInfoListField;
        
        private decimal xField;
        
        private decimal yField;
        
        private decimal zField;
        
        private decimal rotationXField;
        
        private decimal rotationYField;
        
        private decimal rotationZField;
        
        private SlitInfinite infiniteField;
        
        private decimal dimensionXField;
        
        private decimal dimensionYField;
        
        private SlitAlignDimensionX alignDimensionXField;
        
        private SlitAlignDimensionY alignDimensionYField;
        
        private decimal depthField;
        
        private string descriptionField;
        
        private string strategyKeyField;
        
        /// <summary>
        /// AllowMachiningCollision, Produced and IsInternalOperation are plain strings, so the
        /// serializer does no boolean parsing. Any text that is read comes back out unchanged, and
        /// a null value drops the attribute from output.
        /// </summary>
        private string allowMachiningCollisionField;
        
        private string producedField;
        
        private SlitSplinterFree splinterFreeField;

        /// <summary>
        /// Companion flag for splinterFreeField. While it is false, the SplinterFree attribute is
        /// not written, whatever value the enum holds.
        /// </summary>
        private bool splinterFreeFieldSpecified;
        
        /// <summary>
        /// A byte, so ProductionPriority can only hold 0 to 255. An attribute value outside that
        /// range makes deserialization fail rather than wrap around.
        /// </summary>
        private byte productionPriorityField;

        private bool productionPriorityFieldSpecified;
        
        private string isInternalOperationField;
        
        private SlitPlungeType plungeTypeField;

        private bool plungeTypeFieldSpecified;
        
        private string productionStateField;
        
        /// <summary>
        /// XmlElement on an array writes each item as its own MetaInfoList element directly under
        /// Slit215, with no wrapping container element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MetaInfoList")]
        public SlitMetaInfoList[] MetaInfoList {
            get => this.metaInfoListField;
            set => this.metaInfoListField = value;
        }
        
        /// <summary>
        /// The position and rotation attributes have no Specified flag, so each one is always
        /// written, including a value of 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X {
            get => this.xField;
            set => this.xField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y {
            get => this.yField;
            set => this.yField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Z {
            get => this.zField;
            set => this.zField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationX {
            get => this.rotationXField;
            set => this.rotationXField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationY {
            get => this.rotationYField;
            set => this.rotationYField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationZ {
            get => this.rotationZField;
            set => this.rotationZField = value;
        }
        
        /// <summary>
        /// Infinite, both dimensions and both alignments are also always written. The two
        /// enum-typed alignments and Infinite are written in their serialized enum form.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SlitInfinite Infinite {
            get => this.infiniteField;
            set => this.infiniteField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DimensionX {
            get => this.dimensionXField;
            set => this.dimensionXField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DimensionY {
            get => this.dimensionYField;
            set => this.dimensionYField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SlitAlignDimensionX AlignDimensionX {
            get => this.alignDimensionXField;
            set => this.alignDimensionXField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SlitAlignDimensionY AlignDimensionY {
            get => this.alignDimensionYField;
            set => this.alignDimensionYField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Depth {
            get => this.depthField;
            set => this.depthField = value;
        }
        
        /// <summary>
        /// Description and StrategyKey, like the other string attributes, are left out of the
        /// output while they are null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get => this.descriptionField;
            set => this.descriptionField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey {
            get => this.strategyKeyField;
            set => this.strategyKeyField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowMachiningCollision {
            get => this.allowMachiningCollisionField;
            set => this.allowMachiningCollisionField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Produced {
            get => this.producedField;
            set => this.producedField = value;
        }
        
        /// <summary>
        /// Assigning SplinterFree alone does not export it. SplinterFreeSpecified must also be set
        /// to true, because this setter never touches the flag.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SlitSplinterFree SplinterFree {
            get => this.splinterFreeField;
            set => this.splinterFreeField = value;
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. XmlSerializer finds it by the Specified
        /// naming convention, uses it to decide whether to write SplinterFree, and sets it to true
        /// when the attribute is present on input.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SplinterFreeSpecified {
            get => this.splinterFreeFieldSpecified;
            set => this.splinterFreeFieldSpecified = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte ProductionPriority {
            get => this.productionPriorityField;
            set => this.productionPriorityField = value;
        }
        
        /// <summary>
        /// Same convention for ProductionPriority. A priority of 0 with the flag false produces no
        /// attribute, so a real 0 and an absent value stay distinguishable.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductionPrioritySpecified {
            get => this.productionPriorityFieldSpecified;
            set => this.productionPriorityFieldSpecified = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsInternalOperation {
            get => this.isInternalOperationField;
            set => this.isInternalOperationField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SlitPlungeType PlungeType {
            get => this.plungeTypeField;
            set => this.plungeTypeField = value;
        }
        
        /// <summary>
        /// Same convention for PlungeType: the enum is exported only while this flag is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlungeTypeSpecified {
            get => this.plungeTypeFieldSpecified;
            set => this.plungeTypeFieldSpecified = value;
        }

        /// <summary>
        /// ProductionState is a plain string with no flag, so it is written whenever it is not
        /// null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState {
            get => this.productionStateField;
            set => this.productionStateField = value;
        }
    }
    
    /// <summary>
    /// One MetaInfoList entry. It has no XmlRoot, so inside Slit215 it takes the element name that
    /// the owning property gives it. It has only child elements and no attributes of its own.
    /// </summary>
    [System.SerializableAttribute()]
    public class SlitMetaInfoList {
        
        private SlitMetaInfoListTemplateDataMetaInfo[] templateDataMetaInfoField;
        
        private SlitMetaInfoListTemplateFormulaMetaInfo[] templateFormulaMetaInfoField;
        
        /// <summary>
        /// Each TemplateDataMetaInfo item becomes its own repeated child element. A null array
        /// writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TemplateDataMetaInfo")]
        public SlitMetaInfoListTemplateDataMetaInfo[] TemplateDataMetaInfo {
            get => this.templateDataMetaInfoField;
            set => this.templateDataMetaInfoField = value;
        }
        
        /// <summary>
        /// TemplateFormulaMetaInfo items are written the same way, as sibling child elements after
        /// the data entries.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TemplateFormulaMetaInfo")]
        public SlitMetaInfoListTemplateFormulaMetaInfo[] TemplateFormulaMetaInfo {
            get => this.templateFormulaMetaInfoField;
            set => this.templateFormulaMetaInfoField = value;
        }
    }
    
    /// <summary>
    /// Attribute-only element describing one template entry. Every member is a string except
    /// Version.
    /// </summary>
    [System.SerializableAttribute()]
    public class SlitMetaInfoListTemplateDataMetaInfo {
        
        private string displayNameField;
        
        private string hintField;
        
        private string imageFileField;
        
        private string templateNameField;
        
        private string defaultField;
        
        /// <summary>
        /// Version is a byte, so a value read from XML must fit in 0 to 255. It has no Specified
        /// flag, so it is always written, as 0 when never set.
        /// </summary>
        private byte versionField;
        
        /// <summary>
        /// Modified is kept as raw text and not parsed into a date, so whatever format it has
        /// passes through unchanged.
        /// </summary>
        private string modifiedField;
        
        private string usageField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisplayName {
            get => this.displayNameField;
            set => this.displayNameField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Hint {
            get => this.hintField;
            set => this.hintField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ImageFile {
            get => this.imageFileField;
            set => this.imageFileField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TemplateName {
            get => this.templateNameField;
            set => this.templateNameField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Default {
            get => this.defaultField;
            set => this.defaultField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Version {
            get => this.versionField;
            set => this.versionField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Modified {
            get => this.modifiedField;
            set => this.modifiedField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Usage {
            get => this.usageField;
            set => this.usageField = value;
        }
    }
    
    /// <summary>
    /// Attribute-only element carrying a single Formula string as unparsed text. A null Formula
    /// produces an empty element with no attributes.
    /// </summary>
    [System.SerializableAttribute()]
    public class SlitMetaInfoListTemplateFormulaMetaInfo {
        
        private string formulaField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Formula {
            get => this.formulaField;
            set => this.formulaField = value;
        }
    }
}
