/*
 * Value object for one text operation; its properties become same-named attributes, and two
 * optional ones are gated by the Specified convention of XmlSerializer.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A text written on the part (the TextOutput operation).
  /// </summary>
  [System.SerializableAttribute()]
  public class HHTextType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }

    /// <summary>
    /// CrossMeas is written only while this is true; reading sets it to true when the attribute is
    /// present.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CrossMeasSpecified { get; set; }

    /// <summary>
    /// A null Text writes no attribute at all.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Text { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LeftCenterRightEnumerationType TextAlignment { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public TextDirectionEnumerationType TextDirection { get; set; }

    /// <summary>
    /// FontSize comes from a separate enum namespace but is written by member name like the rest.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.FontSizeEnumerationType FontSize { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public TextPlacementEnumerationType TextPlacement { get; set; }

    /// <summary>
    /// The same rule applies to TextPlacement: left false, the attribute is omitted.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TextPlacementSpecified { get; set; }
  }
}
