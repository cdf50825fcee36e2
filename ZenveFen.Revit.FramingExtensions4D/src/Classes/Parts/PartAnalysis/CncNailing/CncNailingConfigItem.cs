/*
 * Holds one CNC nailing setting: an offset type, one value for each of three sheathing layers, and
 * a storage kind for those values. The offset type determines the caption and position label,
 * which are read from NailingLineOffsetTypeUtils and kept out of XML. GetValueForLayer picks the
 * value for a layer number.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Xml.Serialization;

public class CncNailingConfigItem
{
  public StorageEnum StorageType
  {
    get { return _storageType; }
    set { _storageType = value; }
  }

  /// <summary>
  /// Defaults to Double, so items made with the parameterless constructor report Double unless a
  /// value is set later.
  /// </summary>
  public StorageEnum _storageType = StorageEnum.Double;

  public CncNailingConfigItem(NailingLineOffsetType nailingOffsetType,
    double firstLayer, double secondLayer, double thirdLayer,
StorageEnum storageType = StorageEnum.Double)
  {
    _nailingOffsetType = nailingOffsetType;
    FirstLayer = firstLayer;
    SecondLayer = secondLayer;
    ThirdLayer = thirdLayer;
    _storageType = storageType;
  }

  protected NailingLineOffsetType _nailingOffsetType;
  public NailingLineOffsetType NailingOffsetType
  {
    get { return _nailingOffsetType; }
    set { _nailingOffsetType = value; }
  }

  /// <summary>
  /// XmlSerializer needs a public parameterless constructor; an item built here has the enum's
  /// default offset type and 0 for every layer.
  /// </summary>
  public CncNailingConfigItem()
  {

  }

  public double FirstLayer { get; set; }
  public double SecondLayer { get; set; }
  public double ThirdLayer { get; set; }

  /// <summary>
  /// Marked XmlIgnore because it is computed from NailingOffsetType on every read and has no
  /// setter.
  /// </summary>
  [XmlIgnore]
  public string NailingOffsetTypeCaption
  {
    get
    {
      return NailingLineOffsetTypeUtils.GetCaption(NailingOffsetType);
    }
  }

  [XmlIgnore]
  public string NailingOffsetTypePosition
  {
    get
    {

      return NailingLineOffsetTypeUtils.GetPossition(NailingOffsetType);

    }
  }

  /// <summary>
  /// Any layer number other than 1, 2 or 3 returns 0; for example, 0 or 4 gives 0, not an
  /// exception.
  /// </summary>
  public double GetValueForLayer(int layer)
  {
    if (layer == 1)
      return FirstLayer;
    if (layer == 2)
      return SecondLayer;
    if (layer == 3)
      return ThirdLayer;

    return 0;
  }

  /// <summary>
  /// The device index is stored as Integer, and every layer gets the value 20.
  /// </summary>
  public static CncNailingConfigItem CreateDefaultNailingDeviceConfigItem()
  {
    return new CncNailingConfigItem(NailingLineOffsetType.NailingDeviceIndex,
        20, 20, 20, StorageEnum.Integer);
  }
}
