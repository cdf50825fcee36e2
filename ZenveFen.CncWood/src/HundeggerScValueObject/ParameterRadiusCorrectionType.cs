namespace HundeggerScValueObject
{
  /// <summary>
  /// The side of the contour line on which the tool runs.
  /// </summary>
  [System.SerializableAttribute()]
  public class ParameterRadiusCorrectionType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public RadiusCorrectionEnumerationType RadiusOffset { get; set; }
  }
}
