namespace HundeggerScValueObject
{
  /// <summary>
  /// A straight contour segment to its end point.
  /// </summary>
  [System.SerializableAttribute()]
  public class ContourLineType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double EndPointX { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double EndPointY { get; set; }
  }
}
