/*
 * Holds the parameters of a double-tenon operation as a plain data object that XmlSerializer maps
 * to one XML element, with each value property written as an attribute. Nothing here computes
 * values: callers fill the properties and the serializer reads or writes them. Six optional values
 * have a bool flag that decides whether the attribute appears at all: tenon corner radius, tenon
 * shape, length correction, width correction, chamfer depth and chamfer offset. The remaining
 * value-type attributes are always written. Attributes that match no property are kept in AnyAttr.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
/// <summary>
/// The element is written without a namespace. With IsNullable false, a null instance is not
/// emitted as an xsi:nil element.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class DoubleTenon : OperationBaseBvx {

	/// <summary>
	/// Backing fields hold the raw values. A string left null makes the serializer skip its
	/// attribute. Decimal and enum fields default to 0 or the enum's zero value and are still
	/// written unless a Specified flag governs them.
	/// </summary>
	private string descriptionField;

	/// <summary>
	/// Decimal keeps the value exactly as parsed from the attribute text, so for example 12.5 reads
	/// back as 12.5 without binary rounding.
	/// </summary>
	private decimal xField;

	private decimal yField;

	private decimal zField;

	private decimal rotationXField;

	private decimal rotationYField;

	private decimal rotationZField;

	private AlignmentType alignXField;

	private decimal offsetField;

	private decimal rotationAngleField;

	private decimal tenonDimensionXField;

	private decimal tenonDimensionYField;

	private decimal tenonDepthField;

	private decimal tenonCornerRadiusField;

	/// <summary>
	/// Paired with tenonCornerRadiusField; TenonCornerRadiusSpecified below explains how the
	/// serializer uses it.
	/// </summary>
	private bool tenonCornerRadiusFieldSpecified;

	private DoubleTenonShape tenonShapeField;

	private bool tenonShapeFieldSpecified;

	private decimal tenon2OffsetXField;

	private decimal tenon2OffsetYField;

	private decimal lengthCorrectionField;

	private bool lengthCorrectionFieldSpecified;

	private decimal widthCorrectionField;

	private bool widthCorrectionFieldSpecified;

	private string addHousingsField;

	private decimal housingDimensionXField;

	private decimal housingDimensionYField;

	private decimal housingDepthField;

	private decimal housingCornerRadiusField;

	private DoubleTenonShape housingShapeField;

	private string chamferField;

	private decimal chamferDepthField;

	private bool chamferDepthFieldSpecified;

	private decimal chamferOffsetField;

	private bool chamferOffsetFieldSpecified;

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
	public decimal Z {
		get {
			return this.zField;
		}
		set {
			this.zField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal RotationX {
		get {
			return this.rotationXField;
		}
		set {
			this.rotationXField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal RotationY {
		get {
			return this.rotationYField;
		}
		set {
			this.rotationYField = value;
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
	public AlignmentType AlignX {
		get {
			return this.alignXField;
		}
		set {
			this.alignXField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal Offset {
		get {
			return this.offsetField;
		}
		set {
			this.offsetField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal RotationAngle {
		get {
			return this.rotationAngleField;
		}
		set {
			this.rotationAngleField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal TenonDimensionX {
		get {
			return this.tenonDimensionXField;
		}
		set {
			this.tenonDimensionXField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal TenonDimensionY {
		get {
			return this.tenonDimensionYField;
		}
		set {
			this.tenonDimensionYField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal TenonDepth {
		get {
			return this.tenonDepthField;
		}
		set {
			this.tenonDepthField = value;
		}
	}

	/// <summary>
	/// Written only when TenonCornerRadiusSpecified is true. Assigning this property does not set
	/// the flag, so a radius of 3 with the flag false is dropped on output.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal TenonCornerRadius {
		get {
			return this.tenonCornerRadiusField;
		}
		set {
			this.tenonCornerRadiusField = value;
		}
	}

	/// <summary>
	/// XmlSerializer honours the XxxSpecified naming pattern. It checks this flag before writing
	/// TenonCornerRadius and sets it to true when the attribute is read from input.
	/// </summary>
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool TenonCornerRadiusSpecified {
		get {
			return this.tenonCornerRadiusFieldSpecified;
		}
		set {
			this.tenonCornerRadiusFieldSpecified = value;
		}
	}

	/// <summary>
	/// Follows the same Specified rule as TenonCornerRadius. Without TenonShapeSpecified the shape
	/// attribute is omitted even when a non-zero enum value was assigned.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public DoubleTenonShape TenonShape {
		get {
			return this.tenonShapeField;
		}
		set {
			this.tenonShapeField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool TenonShapeSpecified {
		get {
			return this.tenonShapeFieldSpecified;
		}
		set {
			this.tenonShapeFieldSpecified = value;
		}
	}

	/// <summary>
	/// No Specified flag accompanies this value, so it is always written, also when 0. The same
	/// holds for Tenon2OffsetY.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal Tenon2OffsetX {
		get {
			return this.tenon2OffsetXField;
		}
		set {
			this.tenon2OffsetXField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal Tenon2OffsetY {
		get {
			return this.tenon2OffsetYField;
		}
		set {
			this.tenon2OffsetYField = value;
		}
	}

	/// <summary>
	/// Written only while LengthCorrectionSpecified is true. WidthCorrection follows the same rule
	/// with its own flag.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal LengthCorrection {
		get {
			return this.lengthCorrectionField;
		}
		set {
			this.lengthCorrectionField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool LengthCorrectionSpecified {
		get {
			return this.lengthCorrectionFieldSpecified;
		}
		set {
			this.lengthCorrectionFieldSpecified = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal WidthCorrection {
		get {
			return this.widthCorrectionField;
		}
		set {
			this.widthCorrectionField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool WidthCorrectionSpecified {
		get {
			return this.widthCorrectionFieldSpecified;
		}
		set {
			this.widthCorrectionFieldSpecified = value;
		}
	}

	/// <summary>
	/// Kept as text, so whatever the input holds passes through unchanged. The housing dimensions,
	/// depth, radius and shape below are written regardless of this value.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string AddHousings {
		get {
			return this.addHousingsField;
		}
		set {
			this.addHousingsField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal HousingDimensionX {
		get {
			return this.housingDimensionXField;
		}
		set {
			this.housingDimensionXField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal HousingDimensionY {
		get {
			return this.housingDimensionYField;
		}
		set {
			this.housingDimensionYField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal HousingDepth {
		get {
			return this.housingDepthField;
		}
		set {
			this.housingDepthField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal HousingCornerRadius {
		get {
			return this.housingCornerRadiusField;
		}
		set {
			this.housingCornerRadiusField = value;
		}
	}

	/// <summary>
	/// Unlike TenonShape it has no Specified flag, so the enum's zero value is written when nothing
	/// is assigned.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public DoubleTenonShape HousingShape {
		get {
			return this.housingShapeField;
		}
		set {
			this.housingShapeField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string Chamfer {
		get {
			return this.chamferField;
		}
		set {
			this.chamferField = value;
		}
	}

	/// <summary>
	/// ChamferDepth and ChamferOffset are each written only when their own Specified flag is true.
	/// Chamfer itself is a string and is omitted when null.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal ChamferDepth {
		get {
			return this.chamferDepthField;
		}
		set {
			this.chamferDepthField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool ChamferDepthSpecified {
		get {
			return this.chamferDepthFieldSpecified;
		}
		set {
			this.chamferDepthFieldSpecified = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal ChamferOffset {
		get {
			return this.chamferOffsetField;
		}
		set {
			this.chamferOffsetField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool ChamferOffsetSpecified {
		get {
			return this.chamferOffsetFieldSpecified;
		}
		set {
			this.chamferOffsetFieldSpecified = value;
		}
	}

	/// <summary>
	/// These flags and states are strings rather than bool or enum types, so their attribute text
	/// is neither checked nor converted on read.
	/// </summary>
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
	/// DataType "integer" declares the attribute as xs:integer while the value stays a string, so
	/// no C# numeric range limits it.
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
	/// Collects every attribute on the element that matches no property when reading and writes
	/// them back on output, so unknown attributes survive a read–write round trip.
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
