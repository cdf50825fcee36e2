/*
 * Finds the outermost roof that hosts a framing beam. It first reads stud info from the beam to
 * get its frame host. If that gives nothing, it searches persisted hip/valley insertion records
 * for an entry whose beam uid matches the beam, and uses that record's host. Either candidate is
 * passed to GetRoofsHostIfPossible, which follows panel host links up to the top roof.
 */
using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.Elements;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.ElementUtils;
using ZenveFen.SplitExtentions.Models;
using ZenveFen.SplitExtentions.Persistance.Schemas;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof
{
  public class SideBeamHostRoofProvider : IValueProvider<Element, Element>
  {
    private DocumentContainer _docH;
    /// <summary>
    /// Hip/valley records are loaded on the first fallback and then reused for every later call on
    /// this instance. It is never reloaded, so records persisted afterwards are not seen.
    /// </summary>
    List<DataStorageAndEntityAndValue<HipValleyInsertedData>> _persisted;

    public SideBeamHostRoofProvider(DocumentContainer docH)
    {
      _docH = docH;
    }

    public Element Provide(Element item)
    {
      try
      {
        StudInfo info = StudInfo.GetStudInfoFromElement(item);
        Element roof = info?.GetFrameHostAsElement(_docH.Doc);
        // This is null when the beam has no stud info or no frame host, which sends control to the
        // persisted-record search.
        Element pHost = GetRoofsHostIfPossible(roof);
        if (pHost != null)
          return pHost;

        if (_persisted == null)
          _persisted = HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(_docH.Doc);

        if (_persisted != null)
        {
          foreach (DataStorageAndEntityAndValue<HipValleyInsertedData> pers in _persisted)
          {
            // Each record's beams are scanned from the last one. The first uid match ends the
            // whole search and returns that record host's top roof, even when that top roof is
            // null.
            for (int i = pers.Value.InsertedHipValleyBeams.Count - 1; i>=0; i--)
            {
              if (pers.Value.InsertedHipValleyBeams[i].BeamUid == item.UniqueId)
              {
                Element roofIns = CollectorUtils.GetElement(_docH.Doc, pers.Value.HostGuid);
                return GetRoofsHostIfPossible(roofIns);
              }
            }
          }
        }
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Follows panel host links recursively. If the roof carries panel info whose HostGUID resolves
    /// to an element, the same lookup is repeated on that element; otherwise the roof itself is
    /// returned. For example, panel A hosted on roof B, which has no HostGUID, yields B. A null
    /// input or a thrown exception yields null.
    /// </summary>
    private Element GetRoofsHostIfPossible(Element roof)
    {
      try
      {
        if(roof != null)
        {
          SidePanel info = CreatedPanelPersistanceSchema.GetInfoFromElement(roof);
          if (!string.IsNullOrWhiteSpace(info?.HostGUID))
          {
            Element roofHost = CollectorUtils.GetElement(_docH.Doc, info.HostGUID);
            if (roofHost != null)
            {
              return GetRoofsHostIfPossible(roofHost);
            }
            return roof;
          }
          return roof;
        }
      }
      catch
      {
      }

      return null;
    }
  }
}
