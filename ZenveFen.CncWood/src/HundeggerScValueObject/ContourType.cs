namespace HundeggerScValueObject
{
  /// <summary>
  /// A free contour: its start point, then in Items its parameters (speed, depth, radius
  /// correction) and its contour lines, in the order they are to be run.
  /// </summary>
  [System.SerializableAttribute()]
  public class ContourType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType DisplayWorkingPlane { get; set; }

    public ContourPointType ContourPoint { get; set; }

    [System.Xml.Serialization.XmlElementAttribute("ParameterSpeed", typeof(ParameterSpeedType))]
    [System.Xml.Serialization.XmlElementAttribute("ParameterDepth", typeof(ParameterDepthType))]
    [System.Xml.Serialization.XmlElementAttribute("ParameterRadiusCorrection", typeof(ParameterRadiusCorrectionType))]
    [System.Xml.Serialization.XmlElementAttribute("ContourLine", typeof(ContourLineType))]
    public object[] Items { get; set; }
  }
}
