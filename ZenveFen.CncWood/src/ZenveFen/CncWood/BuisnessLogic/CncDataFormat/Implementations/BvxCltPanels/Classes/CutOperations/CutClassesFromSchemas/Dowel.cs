/*
 * Holds a dowel operation, made of a position X, Y and a Diameter, as a data object that
 * XmlSerializer writes as one namespace-less element with each property as an attribute. The three
 * decimals are always written, even when 0. The description, production fields, priority and
 * strategy key are strings and are omitted when null. Attributes that match no property are kept
 * in AnyAttr for round-tripping.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
/// <summary>
/// No Z coordinate, rotation values or Specified flags are defined, so the output never carries
/// optional numeric attributes.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Dowel : OperationBaseBvx {

	private string descriptionField;

	private decimal xField;

	private decimal yField;

	/// <summary>
	/// Decimal keeps the parsed digits exactly, with no binary rounding between read and write.
	/// </summary>
	private decimal diameterField;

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
	public decimal Diameter {
		get {
			return this.diameterField;
		}
		set {
			this.diameterField = value;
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
	/// The xs:integer type is declared for the schema, but the value stays a string and is not
	/// checked as a number here.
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
	/// Collects unmatched attributes on read and writes them back on output.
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
