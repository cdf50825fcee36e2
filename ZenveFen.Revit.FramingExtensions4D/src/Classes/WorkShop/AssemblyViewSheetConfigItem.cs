/*
 * Holds the sheet settings for one assembly view configuration: which title block to place and how
 * to build the sheet number. It is serialized to XML, with the title block element id kept as a
 * plain int. Title block lookup matches the saved type name, and the family name when known,
 * against the document's title block symbols, which are requested through a global cache. If no
 * name matches, it falls back to the stored id, and a name match rewrites that stored id. A static
 * helper class sorts assembly view types by viewing direction and maps them to view transforms,
 * swapping the top and front roles for wall frames, and a last class holds the cache key strings.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Resources.ML;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
  [XmlInclude(typeof(AssemblyViewConfigItem))]
  public class AssemblyViewSheetConfigItem : AssemblyViewConfigItem
  {
    string _sheetNumberPostfix = "";
    string _sheetNumberPrefix = "";
    bool _isReadOnly;
    AssemblyViewSheetNumberType _sheetNumberType;
    /// <summary>
    /// Unique id of the chosen title block symbol. Lookups never read it, but UpdateTypeInfo and
    /// the constructor refresh it.
    /// </summary>
    string _titleBlockUID = "";
    /// <summary>
    /// -1 marks no title block, so TitleBlockId then yields the same value as
    /// ElementId.InvalidElementId.
    /// </summary>
    int _titleBlockID = -1;
    string _titleBlockName = "";
    string _titleBlockFamilyName = "";

    public bool ReadOnly
    {
      get { return _isReadOnly; }
      set { _isReadOnly = value; }
    }
    public AssemblyViewSheetNumberType SheetNumberType
    {
      get { return _sheetNumberType; }
      set { _sheetNumberType = value; }
    }

    public string TitleBlockUID
    {
      get { return _titleBlockUID; }
      set { _titleBlockUID = value; }
    }

    /// <summary>
    /// Integer form that gets serialized. TitleBlockId below is a non-serialized ElementId view
    /// over the same field.
    /// </summary>
    public int TitleBlockID
    {
      get { return _titleBlockID; }
      set { _titleBlockID = value; }
    }


    /// <summary>
    /// The setter keeps the old id when given null but still refreshes the names from _doc. If _doc
    /// is not yet bound, any exception inside UpdateTypeInfo is swallowed.
    /// </summary>
    [XmlIgnore]
    public ElementId TitleBlockId
    {
      get { return new ElementId(_titleBlockID); }
      set
      {
        if (value != null)
          TitleBlockID = value.IntegerValue;

        UpdateTypeInfo(_doc);
      }
    }
    public string TitleBlockName
    {
      get { return _titleBlockName; }
      set { _titleBlockName = value; }
    }

    /// <summary>
    /// Display form used when the family is known. For example, family "A1 Sheet" and type
    /// "Portrait" give "A1 Sheet : Portrait", and with no family name it returns just "Portrait".
    /// </summary>
    [XmlIgnore]
    public string TitleBlockFullName
    {
      get
      {
        if (string.IsNullOrWhiteSpace(TitleBlockFamilyName))
          return TitleBlockName;

        return TitleBlockFamilyName + " : " + TitleBlockName;
      }
    }
    /// <summary>
    /// Unlike the title block properties, the prefix and postfix raise change notifications.
    /// </summary>
    public string SheetNumberPostfix
    {
      get { return _sheetNumberPostfix; }
      set { _sheetNumberPostfix = value;
        OnPropertyChanged("SheetNumberPostfix");
      }
    }
    public string SheetNumberPrefix
    {
      get { return _sheetNumberPrefix; }
      set
      {
        _sheetNumberPrefix = value;
        OnPropertyChanged("SheetNumberPrefix");
      }
    }

    public string TitleBlockFamilyName
    {
      get { return _titleBlockFamilyName; }
      set { _titleBlockFamilyName = value;}
    }


    /// <summary>
    /// Used by XML deserialization. _doc stays unset until GetTitleBlockId or GetTitleBlockSymbol
    /// binds a document.
    /// </summary>
    public AssemblyViewSheetConfigItem()
    {
    }


    /// <summary>
    /// Copies the id, unique id and type name from the symbol but not its family name. Name lookups
    /// therefore match on type name alone until UpdateTypeInfo fills the family name in.
    /// </summary>
    public AssemblyViewSheetConfigItem(FamilySymbol titleBlock, RevitAssemblyViewType viewType, bool createView, string viewName, Document doc, ViewTemplateConfigItem vt = null, bool createFreeView = false)
      : base(viewType, createView, viewName, createFreeView)
    {
      _doc = doc;

      if (vt != null)
        ViewTemplate = vt;

      if (titleBlock != null)
      {
        _titleBlockUID = titleBlock.UniqueId;
        _titleBlockID = titleBlock.Id.IntegerValue;
        _titleBlockName = titleBlock.Name;
      }
    }

    /// <summary>
    /// Refreshes the stored unique id, family name and type name from the element found by the
    /// current id. If that element is missing but the id is still valid, the old names are kept so
    /// a later name lookup can relocate the symbol. An invalid id clears all three. Errors are
    /// swallowed.
    /// </summary>
    public void UpdateTypeInfo(Document doc)
    {
      try
      {
        var titleBlock = CollectorUtils.GetElement(doc,TitleBlockId);

        if (titleBlock != null)
        {
          TitleBlockUID = titleBlock.UniqueId;
          TitleBlockFamilyName = titleBlock.GetParameterValueString(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
          TitleBlockName = titleBlock.Name;
        }
        else if (TitleBlockId == ElementId.InvalidElementId)
        {
          TitleBlockUID = "";
          TitleBlockName = "";
          TitleBlockFamilyName = "";
        }

      }
      catch
      {
      }
    }


    /// <summary>
    /// Binds the document, resolves the symbol and stores its id. When nothing resolves it stores
    /// -1 and returns InvalidElementId. If an exception escapes, the stored id is left as it was.
    /// </summary>
    public ElementId GetTitleBlockId(Document doc)
    {
      _doc = doc;

      try
      {

        FamilySymbol ts = GetTitleBlockSymbolInner(doc);

        if (ts != null)
        {
          _titleBlockID = ts.Id.IntegerValue;

          return ts.Id;
        }
        else
          _titleBlockID = ElementId.InvalidElementId.IntegerValue;
      }
      catch
      {
      }

      return ElementId.InvalidElementId;
    }

    /// <summary>
    /// Same resolution as GetTitleBlockId but returns the symbol itself, or null after resetting
    /// the stored id to -1.
    /// </summary>
    public FamilySymbol GetTitleBlockSymbol(Document doc)
    {
      _doc = doc;

      try
      {
        FamilySymbol ts = GetTitleBlockSymbolInner(doc);

        if (ts != null)
          return ts;
        else
          _titleBlockID = ElementId.InvalidElementId.IntegerValue;
      }
      catch
      {
      }

      return null;
    }


    /// <summary>
    /// The list comes from the global cache under the shared title block key, so every config item
    /// reads the same list rather than collecting its own.
    /// </summary>
    public static List<FamilySymbol> GetTitleBlocksFamilySymbols(Document doc)
    {
      return Cache.GlobalCache.CacheManager.Get(WorkshopCache.AllTitleBlockSymbolsKey,
          () => GetTitleBlocksFamilySymbolsInner(doc));
    }

    private static List<FamilySymbol> GetTitleBlocksFamilySymbolsInner(Document doc)
    {
      return CollectorUtils.GetTitleBlocksFamilySymbols(doc);
    }



    /// <summary>
    /// Name matching runs first, so a title block renamed or reloaded with a new id is still found.
    /// The stored id is only the fallback. A null or empty symbol list returns null.
    /// </summary>
    private FamilySymbol GetTitleBlockSymbolInner(Document doc)
    {
      try
      {

        List<FamilySymbol> tsyms = GetTitleBlocksFamilySymbols(doc);

        if (tsyms != null && tsyms.Count > 0)
        {
          bool hasFamilyName = !string.IsNullOrWhiteSpace(TitleBlockFamilyName);

          // With no family name saved, symbols from different families that share a type name all
          // match, and the first in list order wins.
          var predicate = new System.Predicate<FamilySymbol>((titlBlock) =>
            titlBlock.Name == TitleBlockName);

          if (hasFamilyName)
            predicate = new System.Predicate<FamilySymbol>((titlBlock) =>
            titlBlock.Name == TitleBlockName && titlBlock.FamilyName == TitleBlockFamilyName);

          foreach (var item in tsyms)
          {
            // A name match overwrites the stored id so it follows the current document.
            if (predicate(item))
            {
              _titleBlockID = item.Id.IntegerValue;
              return item;
            }
          }

          // The id fallback returns the symbol without rewriting the stored names.
          foreach (var item in tsyms)
          {
            if (TitleBlockId == item.Id)
              return item;
          }

        }
      }
      catch
      {
      }

      return null;
    }

    /// <summary>
    /// Builds the sheet number from the assembly type name. For example, type "W-01" with prefix
    /// "S-" and postfix "-A" gives "S-W-01-A" when the global flag is on. A null sheet or assembly
    /// does nothing, and all errors are swallowed.
    /// </summary>
    public static void SetSheetNumberStatic(ViewSheet viewSheet, AssemblyInstance assemblyInstance, AssemblyViewSheetConfigItem config)
    {
      try
      {
        if (assemblyInstance != null && viewSheet != null)
        {
          string sheetNumber;


            sheetNumber = assemblyInstance.AssemblyTypeName;

          // Prefix and postfix are applied only when the global flag is set and a config is
          // passed. Blank values are skipped.
          if (GLOBAL_SETTINGS.USE_SHEET_NUMBER_POSTFIX && config != null)
          {
            if(!string.IsNullOrWhiteSpace(config.SheetNumberPrefix))
              sheetNumber = config.SheetNumberPrefix + sheetNumber;

            if (!string.IsNullOrWhiteSpace(config.SheetNumberPostfix))
              sheetNumber = sheetNumber + config.SheetNumberPostfix;
          }



          // Nothing is written when the result is blank or the sheet already carries that number.
          if (!string.IsNullOrWhiteSpace(sheetNumber) && viewSheet.SheetNumber != sheetNumber)
          {
            int attempt = 1;
            bool added = false;

            // At most three tries: "S-W-01-A", then "S-W-01-A - 2", then "S-W-01-A - 3". Each
            // rejected assignment bumps the attempt count. After the third failure the sheet keeps
            // its old number and nothing is logged.
            while (added == false && attempt < 4)
            {
              var targetSheetNumber = sheetNumber;

              if(attempt > 1)
                targetSheetNumber = sheetNumber + " - " + attempt;

              try
              {
                viewSheet.SheetNumber = targetSheetNumber;

                added = true;

                // Only a suffixed number is reported, pairing the wanted number with the one
                // actually used.
                if (attempt > 1)
                  AssemblyErrorLoger.Log(ReportItemType.SheetNumberWasNotUnique, viewSheet,
                    string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnSheetNumberWasNotUnique),
                      sheetNumber, targetSheetNumber ));
              }
              catch
              {
                attempt++;
              }
            }

          }
        }
      }
      catch
      {
      }
    }

  }
  /// <summary>
  /// Predicates and transforms over assembly view types. Several of them read the global frame host
  /// type, so their answers depend on that state.
  /// </summary>
  public static class AssemblyViewTypeUtiltes
  {
    /// <summary>
    /// For non-wall hosts, sheathing or paneling layers count on plan details, the top elevation
    /// and the unflipped A and B sections, and other layers on the top elevation or plan details.
    /// For wall frames, sheathing counts on the left and right elevations and unflipped sections,
    /// and Frame layers on the four side elevations and every A and B section variant. Other layer
    /// types in wall frames return false.
    /// </summary>
    public static bool IsSheetingView(RevitAssemblyViewType viewType, FrameLayerType flt)
    {
      try
      {
        if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
        {
          if (flt.IsSheathingOrPaneling())
          {
            if(IsPlanDetail(viewType))
            {
              return true;
            }
            else if (viewType == RevitAssemblyViewType.ElevationTop || viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionB)
            {
              return true;
            }
          }
          else if (viewType == RevitAssemblyViewType.ElevationTop || IsPlanDetail(viewType))
          {
            return true;
          }
        }
        else if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
        {
          if (flt.IsSheathingOrPaneling())
          {
            if (viewType == RevitAssemblyViewType.ElevationLeft || viewType == RevitAssemblyViewType.ElevationRight || viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionB)
            {
              return true;
            }
          }
          else if (flt == FrameLayerType.Frame)
          {
            if (viewType == RevitAssemblyViewType.ElevationFront
              || viewType == RevitAssemblyViewType.ElevationBack
              || viewType == RevitAssemblyViewType.ElevationLeft
              || viewType == RevitAssemblyViewType.ElevationRight
              || IsDetailSectionB(viewType)
              || IsDetailSectionA(viewType)
              )
            {
              return true;
            }
          }
        }
      }
      catch
      {
      }

      return false;
    }

    /// <summary>
    /// True for the four side elevations, every A and B section variant and both plan details. Top
    /// and bottom elevations and schedules return false.
    /// </summary>
    public static bool IsSectionView(this RevitAssemblyViewType viewType)
    {
      try
      {
        if (viewType == RevitAssemblyViewType.ElevationLeft || viewType == RevitAssemblyViewType.ElevationRight ||
            viewType == RevitAssemblyViewType.ElevationFront || viewType == RevitAssemblyViewType.ElevationBack ||
            viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionB)
        {
          return true;
        }

        if (IsDetailSectionA(viewType) || IsDetailSectionB(viewType) || IsPlanDetail(viewType))
        {
          return true;
        }
      }
      catch
      {
      }

      return false;
    }

    public static bool IsSchedule(RevitAssemblyViewType viewType)
    {
      if (viewType == RevitAssemblyViewType.SchedulePartList
        || viewType == RevitAssemblyViewType.ScheduleMaterialakeoff
        || viewType == RevitAssemblyViewType.SingleCategorySchedule
        )
        return true;

      return false;
    }

    /// <summary>
    /// Covers both the normal and flipped A section.
    /// </summary>
    public static bool IsDetailSectionA(this RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.DetailSectionA ||
             viewType == RevitAssemblyViewType.DetailSectionABack;
    }

    public static bool IsDetailSectionB(this RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.DetailSectionB ||
             viewType == RevitAssemblyViewType.DetailSectionBRight;
    }

    public static bool IsPlanDetail(this RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.PlanDetail || viewType == RevitAssemblyViewType.PlanDetailUp;
    }

    /// <summary>
    /// The flipped variants: back A section, right B section and upward plan detail.
    /// </summary>
    public static bool IsFlipableSection(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.DetailSectionABack ||
             viewType == RevitAssemblyViewType.DetailSectionBRight
             || viewType == RevitAssemblyViewType.PlanDetailUp;
    }

    /// <summary>
    /// In wall frames the top and front roles swap, so a top-based query answers with the
    /// front-based set. The other ByFrameHost methods swap the same way.
    /// </summary>
    public static bool IsTopBasedViewByFrameHost(RevitAssemblyViewType viewType)
    {
      if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
        return IsTopBasedView(viewType);
      return IsFrontBasedView(viewType);
    }
    public static bool IsTopBasedView(RevitAssemblyViewType viewType)
    {
      return IsTopBasedViewFromTop(viewType) || IsTopBasedViewFromBottom(viewType);
    }

    public static bool IsTopBasedViewFromTopByFrameHost(RevitAssemblyViewType viewType)
    {
      if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
        return IsTopBasedViewFromTop(viewType);
      return IsFrontBasedViewFromFront(viewType);
    }

    /// <summary>
    /// Top and plan detail look down. Bottom and upward plan detail look up.
    /// </summary>
    static bool IsTopBasedViewFromTop(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationTop || 
        viewType == RevitAssemblyViewType.PlanDetail;
    }

    public static bool IsTopBasedViewFromBottom(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationBottom ||
        viewType == RevitAssemblyViewType.PlanDetailUp;
    }

    /// <summary>
    /// Includes both left and right elevations and both B section variants.
    /// </summary>
    public static bool IsLeftBasedView(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationLeft || viewType == RevitAssemblyViewType.ElevationRight ||
             viewType == RevitAssemblyViewType.DetailSectionB || viewType == RevitAssemblyViewType.DetailSectionBRight;
    }
    public static bool IsLeftBasedViewFromLeft(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationLeft ||
             viewType == RevitAssemblyViewType.DetailSectionB;
    }

    public static bool IsLeftBasedViewFromRight(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationRight|| viewType == RevitAssemblyViewType.DetailSectionBRight;
    }


    /// <summary>
    /// Mirror of IsTopBasedViewByFrameHost: wall frames answer a front-based query with the
    /// top-based set.
    /// </summary>
    public static bool IsFrontBasedViewByFrameHost(RevitAssemblyViewType viewType)
    {
      if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
        return IsFrontBasedView(viewType);
      return IsTopBasedView(viewType);
    }
    public static bool IsFrontBasedView(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationFront || viewType == RevitAssemblyViewType.ElevationBack ||
             viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionABack;
    }

    public static bool IsFrontBasedViewFromFrontByFrameHost(RevitAssemblyViewType viewType)
    {
      if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
        return IsFrontBasedViewFromFront(viewType);
      return IsTopBasedViewFromTop(viewType);
    }
    public static bool IsFrontBasedViewFromFront(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationFront ||
             viewType == RevitAssemblyViewType.DetailSectionA;
    }

    public static bool IsFrontBasedViewFromBackByFrameHost(RevitAssemblyViewType viewType)
    {
      if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
        return IsFrontBasedViewFromBack(viewType);
      return IsTopBasedViewFromBottom(viewType);
    }

    public static bool IsFrontBasedViewFromBack(RevitAssemblyViewType viewType)
    {
      return viewType == RevitAssemblyViewType.ElevationBack || viewType == RevitAssemblyViewType.DetailSectionABack;
    }


    /// <summary>
    /// Chooses a transform from the assembly gizmo transform for the view direction. The plain B
    /// section uses the right-view transform, while its flipped variant uses the flipped right
    /// transform. Types not listed, such as schedules, get Identity.
    /// </summary>
    public static Transform FromAssemblyTransformToView(RevitAssemblyViewType viewType, Transform gizmoAssemblyTransform)
    {
      switch (viewType)
      {
        case RevitAssemblyViewType.PlanDetail:
        case RevitAssemblyViewType.ElevationTop:
          return gizmoAssemblyTransform.FromGizmoToTopView();
        case RevitAssemblyViewType.ElevationBottom:
        case RevitAssemblyViewType.PlanDetailUp:
          return gizmoAssemblyTransform.FromGizmoToBottomView();
        case RevitAssemblyViewType.DetailSectionB:
        case RevitAssemblyViewType.ElevationRight:
          return gizmoAssemblyTransform.FromGizmoToRightView();
        case RevitAssemblyViewType.ElevationLeft:
          return gizmoAssemblyTransform.FromGizmoToLeftView();
        case RevitAssemblyViewType.DetailSectionA:
        case RevitAssemblyViewType.ElevationFront:
          return gizmoAssemblyTransform.FromGizmoToFrontView();
        case RevitAssemblyViewType.ElevationBack:
        case RevitAssemblyViewType.DetailSectionABack:
          return gizmoAssemblyTransform.FromGizmoToBackView();
        case RevitAssemblyViewType.DetailSectionBRight:
          return gizmoAssemblyTransform.FromGizmoToRightFlippedView();
        default:
          return Transform.Identity;
      }
    }
  }

  /// <summary>
  /// Shared key strings for the global cache. In this file only AllTitleBlockSymbolsKey is read.
  /// </summary>
  public static class WorkshopCache
  {
    public static string AllViewTemplatesKey = "Workshop_AllViewTemplates";
    public static string AllScheduleViewTemplatesKey = "Workshop_AllScheduleViewTemplates";
    public static string AllLegendsViewTemplatesKey = "Workshop_AllLegendsViewTemplates";
    public static string AllSheetViewTemplatesKey = "Workshop_AllSheetViewTemplates";
    public static string AllViewTypesTemplatesKey = "Workshop_AllViewTypesTemplates";
    public static string AllTitleBlockSymbolsKey = "Workshop_AllTitleBlockSymbols";
    public static string AllTagTemplatesKey = "Workshop_AllTagTemplates";
  }

}
