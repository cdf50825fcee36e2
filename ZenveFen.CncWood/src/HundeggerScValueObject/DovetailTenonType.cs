/*
 * Holds the thirteen parameters of one dovetail tenon, each written by XmlSerializer as a
 * same-named attribute. None is optional or validated, so an unset double is written as 0 and an
 * unset enum as its zero value.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A dovetail tenon.
  /// </summary>
  [System.SerializableAttribute()]
  public class DovetailTenonType
  {
    /// <summary>
    /// Enum written by member name, unlike ReferenceSide below, which is a bare int with no range
    /// check.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PartEndEnumerationType Orientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Offset { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double MiddlePlane { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Rotation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Cone { get; set; }

    /// <summary>
    /// Length and Width are separate from LengthMeas and CrossMeas, and nothing here relates them.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width { get; set; }
  }
}
