/*
 * Holds the parameters of a dovetail tenon as a data object that XmlSerializer writes as one
 * namespace-less XML element, with each value property as an attribute. Position, rotation, size,
 * flank angle, cone and offset values are decimals that are always written. WidthCorrection,
 * OffsetCorrection and BackcutCorrection appear only when their Specified flag is true. Values
 * such as TenonLengthInfinite, RoundEnd and the production fields are held as strings and passed
 * through unconverted. Attributes that match no property are kept in AnyAttr.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
/// <summary>
/// No factory method is defined here, so callers assign the properties directly before serializing.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class DovetailTenon : OperationBaseBvx {

	/// <summary>
	/// Null strings are skipped on output. Decimals default to 0 and are written as 0 unless a
	/// Specified flag governs them.
	/// </summary>
	private string descriptionField;

	private decimal xField;

	private decimal yField;

	private decimal zField;

	private decimal rotationXField;

	private decimal rotationYField;

	private decimal rotationZField;

	/// <summary>
	/// Stored as text rather than bool, so the input's value is kept verbatim instead of being
	/// parsed.
	/// </summary>
	private string tenonLengthInfiniteField;

	private decimal lengthField;

	private decimal widthField;

	private decimal depthField;

	private decimal middlePlaneField;

	private decimal flankAngleField;

	private decimal coneField;

	private decimal offsetField;

	private decimal rotationAngleField;

	private string roundEndField;

	private decimal widthCorrectionField;

	private bool widthCorrectionFieldSpecified;

	private decimal offsetCorrectionField;

	private bool offsetCorrectionFieldSpecified;

	/// <summary>
	/// Has its own Specified flag, making it the third optional correction besides width and
	/// offset.
	/// </summary>
	private decimal backcutCorrectionField;

	private bool backcutCorrectionFieldSpecified;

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

	/// <summary>
	/// Written whenever non-null. Length is still written alongside it, since nothing here ties the
	/// two together.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string TenonLengthInfinite {
		get {
			return this.tenonLengthInfiniteField;
		}
		set {
			this.tenonLengthInfiniteField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal Length {
		get {
			return this.lengthField;
		}
		set {
			this.lengthField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal Width {
		get {
			return this.widthField;
		}
		set {
			this.widthField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal Depth {
		get {
			return this.depthField;
		}
		set {
			this.depthField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal MiddlePlane {
		get {
			return this.middlePlaneField;
		}
		set {
			this.middlePlaneField = value;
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
	public decimal Cone {
		get {
			return this.coneField;
		}
		set {
			this.coneField = value;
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

	/// <summary>
	/// Also free text; a null value omits the attribute.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string RoundEnd {
		get {
			return this.roundEndField;
		}
		set {
			this.roundEndField = value;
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

	/// <summary>
	/// XmlSerializer checks this before writing WidthCorrection and sets it to true when reading
	/// the attribute. Setting the flag therefore lets a correction of 0 be written explicitly.
	/// </summary>
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool WidthCorrectionSpecified {
		get {
			return this.widthCorrectionFieldSpecified;
		}
		set {
			this.widthCorrectionFieldSpecified = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal OffsetCorrection {
		get {
			return this.offsetCorrectionField;
		}
		set {
			this.offsetCorrectionField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool OffsetCorrectionSpecified {
		get {
			return this.offsetCorrectionFieldSpecified;
		}
		set {
			this.offsetCorrectionFieldSpecified = value;
		}
	}

	/// <summary>
	/// Dropped on output unless BackcutCorrectionSpecified is true; assigning a value does not set
	/// the flag.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public decimal BackcutCorrection {
		get {
			return this.backcutCorrectionField;
		}
		set {
			this.backcutCorrectionField = value;
		}
	}

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public bool BackcutCorrectionSpecified {
		get {
			return this.backcutCorrectionFieldSpecified;
		}
		set {
			this.backcutCorrectionFieldSpecified = value;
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
	/// Declared as xs:integer for the schema, but held as a string and not parsed into a number
	/// here.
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
	/// Keeps attributes that no property claims so that they are written back unchanged.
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
