namespace HundeggerScValueObject
{
  /// <summary>
  /// A position marking; DoubleMarkingDist and CrossMeas are written only when their Specified flag is set.
  /// </summary>
  [System.SerializableAttribute()]
  public class MarkingType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double DoubleMarkingDist { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DoubleMarkingDistSpecified { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CrossMeasSpecified { get; set; }
  }
}
