/*
 * Holds the list of nailing setting items and looks up an offset by offset type and sheathing
 * layer. InitNew builds the factory list: seven length-based offset types followed by the nailing
 * device index item. GetOffset searches that list by type and returns the value for the requested
 * layer, or 0 when there is no match.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Collections.Generic;
using System.Xml.Serialization;

public class CncNailingConfiguration : UiGroupCaption
{

  private List<CncNailingConfigItem> _configItems = new List<CncNailingConfigItem>();
  public List<CncNailingConfigItem> ConfigItems
  {
    get { return _configItems; }
    set { _configItems = value; }
  }


  public static CncNailingConfiguration InitNew()
  {
    // These lengths are in millimetres converted to feet by dividing by 304.8; for example, 10 /
    // 304.8 ≈ 0.032808399 and 100 / 304.8 ≈ 0.32808399.
    double tenMM = 0.032808399;
    double fourteenMM = 0.0459317585;
    double fifteenMM = 0.0492125984;
    double sixteenMM = 0.0524934383;
    double eighteenMM = 0.0590551181;
    double twentyMM = 0.0656167979;
    double twentyTwoMM = 0.0721784777;
    double twentySixMM = 0.0853018373;
    double hundredMM = 0.32808399;

    var res = new CncNailingConfiguration();

    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1,
      eighteenMM, twentyTwoMM, twentySixMM, StorageEnum.Double));
    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.FromParallelSplitEdge_Nr2,
      tenMM, tenMM, tenMM, StorageEnum.Double));
    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.FromSelf_Nr3,
      0, 0, 0, StorageEnum.Double));
    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.FromSelfEnd_Nr4,
      twentyMM, twentyMM, twentyMM, StorageEnum.Double));
    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.FromSplitingEdge_Nr5,
      fifteenMM, fifteenMM, fifteenMM, StorageEnum.Double));
    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.MinimalFromSideEdge_Nr6,
      tenMM, fourteenMM, sixteenMM, StorageEnum.Double));
    res.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.NailingSpacing,
      hundredMM, hundredMM, hundredMM, StorageEnum.Double));

    // The device index item goes last and uses Integer storage, unlike the Double lengths above.
    res.ConfigItems.Add(CncNailingConfigItem.CreateDefaultNailingDeviceConfigItem());

    return res;
  }

  public CncNailingConfiguration()
  {
  }

  public double GetOffset(NailingLineOffsetType offsetType, int sheathingLayerNumber)
  {
    try
    {
      // Find returns the first item with this type, so later duplicates are ignored. If
      // ConfigItems was set to null, the exception is swallowed and 0 is returned.
      var found = ConfigItems.Find(x => x.NailingOffsetType == offsetType);
      if (found != null)
      {
        // A layer number outside 1–3 falls through to the final return 0, as does a missing offset
        // type.
        if (sheathingLayerNumber == 1)
          return found.FirstLayer;
        if (sheathingLayerNumber == 2)
          return found.SecondLayer;
        if (sheathingLayerNumber == 3)
          return found.ThirdLayer;
      }
    }
    catch { }
    return 0;
  }

}
