namespace HundeggerScValueObject
{
  /// <summary>
  /// The start point of a contour; PointZ is written only when PointZSpecified is set.
  /// </summary>
  [System.SerializableAttribute()]
  public class ContourPointType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PointX { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PointY { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PointZ { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PointZSpecified { get; set; }
  }
}
