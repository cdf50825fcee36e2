/*
 * Holds one mortise as attributes named after its properties. All are always written except
 * CrossMeas, which XmlSerializer emits only while CrossMeasSpecified is true.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A mortise.
  /// </summary>
  [System.SerializableAttribute()]
  public class MortiseType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public CornerEnumerationType Shape { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    /// <summary>
    /// CornerRadius is written whatever Shape holds; nothing here links the two.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CornerRadius { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }

    /// <summary>
    /// Left false, CrossMeas is omitted; reading sets this to true when the attribute is present.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CrossMeasSpecified { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    /// <summary>
    /// Left, Center or Right; Left if never set.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LeftCenterRightEnumerationType LengthLocation { get; set; }
  }
}
