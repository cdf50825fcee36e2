/*
 * Holds one drilling as eleven attributes that XmlSerializer writes under the property names. All
 * are value types without Specified flags, so unused values such as the countersink size still
 * appear, as 0 if never set.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A drilled hole.
  /// </summary>
  [System.SerializableAttribute()]
  public class DrillingType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double DrillDiam { get; set; }

    /// <summary>
    /// Countersink depth and diameter are independent doubles; nothing checks them against
    /// DrillDiam or HoleDepth.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CountersinkDepth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CountersinkDiam { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double HoleDepth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel { get; set; }

    /// <summary>
    /// Written as False or True, never in lowercase.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType SplinterFree { get; set; }
  }
}
