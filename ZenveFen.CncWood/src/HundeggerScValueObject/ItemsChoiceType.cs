namespace HundeggerScValueObject
{
  /// <summary>
  /// The element name of each item of OperationsType.Items; it is kept out of the schema by the
  /// attribute.
  /// </summary>
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
  public enum ItemsChoiceType
  {
    SawCut,

    ArchCut,

    VCut,

    Lap,

    BirdsMouth,

    Drilling,

    Housing,

    Mortise,

    HipRidgeCut,

    ValleyRafterBirdsmouth,

    SlopingBirdsmouth,

    DovetailMortise,

    DovetailTenon,

    Tenon,

    ProfileContour,

    Contour,

    BraceShoulder,

    TextOutput,

    Marking,

    LayoutLine
  }
}
