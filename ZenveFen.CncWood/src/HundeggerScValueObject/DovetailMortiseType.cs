/*
 * Holds the ten parameters of one dovetail mortise as XML attributes named after the properties.
 * Nothing is checked or derived here: each value is written as set, doubles in culture-invariant
 * text, and with no Specified companions all ten always appear.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A dovetail mortise.
  /// </summary>
  [System.SerializableAttribute()]
  public class DovetailMortiseType
  {
    /// <summary>
    /// Plain int with no range check; zero is written like any other value.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double AddDepth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double MiddlePlane { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ReferenceEdgeEnumerationType ReferenceEdge { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Rotation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Cone { get; set; }
  }
}
