/*
 * Holds the operations of a part as one ordered list of mixed element types. XmlSerializer writes
 * Items in array order and takes each element's name from the matching entry in
 * OperationChoiseTypeArray. On reading it fills both arrays together, so a caller building this by
 * hand must keep them the same length and matched.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// The operations of a part. Items and OperationChoiseTypeArray run in step: the choice at an
  /// index names the element that the item at that index is written as.
  /// </summary>
  [System.SerializableAttribute()]
  public class OperationsType
  {
    /// <summary>
    /// Each attribute maps an element name to the type allowed under it; SeatCutType is written as
    /// Lap and HHTextType as TextOutput. A null Items writes no operation elements.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("SawCut", typeof(SawCutType))]
    [System.Xml.Serialization.XmlElementAttribute("ArchCut", typeof(ArchCutType))]
    [System.Xml.Serialization.XmlElementAttribute("VCut", typeof(VCutType))]
    [System.Xml.Serialization.XmlElementAttribute("Lap", typeof(SeatCutType))]
    [System.Xml.Serialization.XmlElementAttribute("BirdsMouth", typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlElementAttribute("Drilling", typeof(DrillingType))]
    [System.Xml.Serialization.XmlElementAttribute("Housing", typeof(HousingType))]
    [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType))]
    [System.Xml.Serialization.XmlElementAttribute("HipRidgeCut", typeof(HipRidgeCutType))]
    [System.Xml.Serialization.XmlElementAttribute("ValleyRafterBirdsmouth", typeof(ValleyRafterBirdsmouthType))]
    [System.Xml.Serialization.XmlElementAttribute("SlopingBirdsmouth", typeof(SlopingBirdsmouthType))]
    [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType))]
    [System.Xml.Serialization.XmlElementAttribute("ProfileContour", typeof(ProfileContourType))]
    [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(ContourType))]
    [System.Xml.Serialization.XmlElementAttribute("BraceShoulder", typeof(BraceShoulderType))]
    [System.Xml.Serialization.XmlElementAttribute("TextOutput", typeof(HHTextType))]
    [System.Xml.Serialization.XmlElementAttribute("Marking", typeof(MarkingType))]
    [System.Xml.Serialization.XmlElementAttribute("LayoutLine", typeof(LayoutLineType))]
    [System.Xml.Serialization.XmlChoiceIdentifierAttribute("OperationChoiseTypeArray")]
    public object[] Items { get; set; }

    /// <summary>
    /// Not written as content itself; the serializer only reads it to name each item, and an entry
    /// that does not fit its item's type makes serialization fail.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public ItemsChoiceType[] OperationChoiseTypeArray { get; set; }
  }
}
