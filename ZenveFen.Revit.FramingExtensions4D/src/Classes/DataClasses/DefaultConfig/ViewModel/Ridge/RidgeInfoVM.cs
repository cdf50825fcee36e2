/*
 * Turns an InsertRidgeStudsSettings object into editable rule parameters for ridge studs and
 * writes edited values back to it. CreateRuleParameters must run first. It builds every parameter
 * once and keeps a flat list for name lookup and change handling. It also keeps a separate list of
 * four group headers, each holding its group's parameters as ValueObject. Bottom rotation and gap
 * entries are locked copies that PropertyChangedMy keeps equal to their top counterparts, and the
 * same handler locks the plate gap on when the top ridge count is odd or zero.
 * UpdateFromRuleParameters then copies the counts and top flags back into the settings.
 */
using System.ComponentModel;
using ZenveFen.Utilities.NumericalUtils;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
  public class RidgeInfoVM : DefaultOpeningFrameInfoBase
  {
    /// <summary>
    /// Holds only the four group headers; it is rebuilt on each CreateRuleParameters call.
    /// </summary>
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
    /// <summary>
    /// Flat list of every non-header parameter; it is searched by name in both update and change
    /// handling, and it is the collection wired to PropertyChangedMy.
    /// </summary>
    private ObservableCollectionEx<RuleParameterExtended> _allParameters;

    /// <summary>
    /// Sets only the group name and stud type; both parameter lists stay unassigned until
    /// CreateRuleParameters runs.
    /// </summary>
    public RidgeInfoVM()
    {
      GroupName = "Ridge";
      StudsType = StudType.RidgeStud;
    }

    /// <summary>
    /// Excluded from XML serialization; it exposes the header list, not the flat parameter list.
    /// </summary>
    [XmlIgnore]
    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
      get { return _ruleParameters; }
      set { _ruleParameters = value; }
    }

    public void CreateRuleParameters(InsertRidgeStudsSettings ridgeSettings)
    {
      // Fresh collections replace any earlier ones, so repeated calls start from empty lists.
      _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
      _allParameters = new ObservableCollectionEx<RuleParameterExtended>();

      //add event to handle changes to dynamically adjust indirect parameters
      if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
        _allParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, (h) => _ruleParameters.PropertyChanged -= h));
      else
        _allParameters.SetPropertyChangedEventHandler(PropertyChangedMy);

      //create new list that will store rule parameters used by dynamic table - grouping by header
      //header 1 - ridges on top
      ObservableCollectionEx<RuleParameterExtended> rpTopRidgeGroup = new ObservableCollectionEx<RuleParameterExtended>();
      // The header carries its group as ValueObject, so group members reach _ruleParameters only
      // through their header.
      RuleParameterExtended groupHeader1 = new RuleParameterExtended { ToolTipDescription = "Black", Name = "groupTopRidgeStuds", Caption = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds"), ValueObject = rpTopRidgeGroup };

      //header 2 - hidden group
      ObservableCollectionEx<RuleParameterExtended> rpTopSteppedRidgeGroup = new ObservableCollectionEx<RuleParameterExtended>();
      // This group is created with IsVisible false, yet its corner counts are still listed in
      // _allParameters and saved back.
      RuleParameterExtended groupHeader2 = new RuleParameterExtended { IsVisible = false, ToolTipDescription = "Black", Name = "groupTopSteppedRidgeStuds", Caption = FramingLocalizationUtils.GetString("globalCaptionSteppedTopRidgeStuds"), ValueObject = rpTopSteppedRidgeGroup };
        
      //top ridge parameters
      RuleParameterExtended rpRidgeCount = RuleParameterExtended.CreateIntParameter("TopRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfRidges"), ridgeSettings.TopRidgeCount);
      // Corner counts go to the hidden stepped groups, while plain and cripple counts go to the
      // visible groups.
      RuleParameterExtended rpCornerRidgeCount = RuleParameterExtended.CreateIntParameter("TopCornerRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfCornerRidges"), ridgeSettings.TopCornerRidgeCount);
      RuleParameterExtended rpCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("TopCrippleRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfTopCrippleRidges"), ridgeSettings.TopCrippleRidgeCount);
      RuleParameterExtended rpCornerCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("TopCornerCrippleRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfTopCornerCrippleRidges"), ridgeSettings.TopCornerCrippleRidgeCount);

      // Rotate and gap flags are created in top and BottomDummy pairs from the same settings
      // values; only the top ones are written back to the settings.
      RuleParameterExtended rpRotate180 = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180", Ac.Mui.Localization.GetString("globalCaptionRotate180"), ridgeSettings.Rotate180, true);
      RuleParameterExtended rpRotate180Second = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180Second", Ac.Mui.Localization.GetString("globalCaptionRotate180Second"), ridgeSettings.Rotate180Second, true);
      RuleParameterExtended rpRotate180BottomDummy = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180BottomDummy", Ac.Mui.Localization.GetString("globalCaptionRotate180"), ridgeSettings.Rotate180, true);
      RuleParameterExtended rpRotate180SecondBottomDummy = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180SecondBottomDummy", Ac.Mui.Localization.GetString("globalCaptionRotate180Second"), ridgeSettings.Rotate180Second, true);
      RuleParameterExtended rpEnableRidgePlatesGap = RuleParameterExtended.CreateBooleanParameter("enableRidgePlatesGap", Ac.Mui.Localization.GetString("globalCaptionEnableRidgePlatesGap"), ridgeSettings.TopPlatesConnected, true);
      RuleParameterExtended rpEnableRidgePlatesGapBottomDummy = RuleParameterExtended.CreateBooleanParameter("enableRidgePlatesGapBottomDummy", Ac.Mui.Localization.GetString("globalCaptionEnableRidgePlatesGap"), ridgeSettings.TopPlatesConnected, true);

      // The dummies are locked so that the bottom group only mirrors the top values.
      rpRotate180SecondBottomDummy.ReadOnly = rpEnableRidgePlatesGapBottomDummy.ReadOnly = rpRotate180BottomDummy.ReadOnly = true;
      // Rotation and gap entries are visible only for the steel tool or when OPEN_ALL_TREE is set;
      // the counts have no such condition.
      rpRotate180.IsVisible = rpRotate180Second.IsVisible = rpRotate180BottomDummy.IsVisible = rpRotate180SecondBottomDummy.IsVisible = GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
      rpEnableRidgePlatesGap.IsVisible = rpEnableRidgePlatesGapBottomDummy.IsVisible = GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;

      // The tooltip text carries the bounds: top and cripple counts 0 to 5, corner counts 0 to 3,
      // and corner cripple counts 0 to 1. Nothing in this class clamps values to these bounds.
      rpRidgeCount.ToolTipDescription = "maximum5;minimum0";
      rpCornerRidgeCount.ToolTipDescription = "maximum3;minimum0";
      rpCrippleRidgeCount.ToolTipDescription = "maximum5;minimum0";
      rpCornerCrippleRidgeCount.ToolTipDescription = "maximum1;minimum0";

      rpTopRidgeGroup.Add(rpRidgeCount);
      rpTopRidgeGroup.Add(rpCrippleRidgeCount);
      rpTopRidgeGroup.Add(rpEnableRidgePlatesGap);
      rpTopRidgeGroup.Add(rpRotate180);
      rpTopRidgeGroup.Add(rpRotate180Second);

      rpTopSteppedRidgeGroup.Add(rpCornerRidgeCount);
      rpTopSteppedRidgeGroup.Add(rpCornerCrippleRidgeCount);

      //header 3 - ridges at bottom
      ObservableCollectionEx<RuleParameterExtended> rpBottomRidgeGroup = new ObservableCollectionEx<RuleParameterExtended>();
      RuleParameterExtended groupHeader3 = new RuleParameterExtended { ToolTipDescription = "Black", Name = "groupBottomRidgeStuds", Caption = FramingLocalizationUtils.GetString("globalCaptionBottomRidgeStuds"), ValueObject = rpBottomRidgeGroup };

      //header 4 - hidden group
      ObservableCollectionEx<RuleParameterExtended> rpBottomSteppedRidgeGroup = new ObservableCollectionEx<RuleParameterExtended>();
      // The bottom side repeats the top layout: visible counts plus dummies in group 3, and corner
      // counts in hidden group 4.
      RuleParameterExtended groupHeader4 = new RuleParameterExtended { IsVisible = false, ToolTipDescription = "Black", Name = "groupTopSteppedRidgeStuds", Caption = FramingLocalizationUtils.GetString("globalCaptionSteppedBottomRidgeStuds"), ValueObject = rpBottomSteppedRidgeGroup };

      RuleParameterExtended rpBottomRidgeCount = RuleParameterExtended.CreateIntParameter("BottomRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfRidges"), ridgeSettings.BottomRidgeCount);
      RuleParameterExtended rpCornerBottomRidgeCount = RuleParameterExtended.CreateIntParameter("BottomCornerRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfCornerRidges"), ridgeSettings.BottomCornerRidgeCount);
      RuleParameterExtended rpBottomCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("BottomCrippleRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfBottomCrippleRidges"), ridgeSettings.BottomCrippleRidgeCount);
      RuleParameterExtended rpCornerBottomCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("BottomCornerCrippleRidgeCount", FramingLocalizationUtils.GetString("globalCaptionNumerOfBottomCornerCrippleRidges"), ridgeSettings.BottomCornerCrippleRidgeCount);

      rpBottomRidgeCount.ToolTipDescription = "maximum5;minimum0";
      rpCornerBottomRidgeCount.ToolTipDescription = "maximum3;minimum0";
      rpBottomCrippleRidgeCount.ToolTipDescription = "maximum5;minimum0";
      rpCornerBottomCrippleRidgeCount.ToolTipDescription = "maximum1;minimum0";

      rpBottomRidgeGroup.Add(rpBottomRidgeCount);
      rpBottomRidgeGroup.Add(rpBottomCrippleRidgeCount);
      rpBottomRidgeGroup.Add(rpEnableRidgePlatesGapBottomDummy);
      rpBottomRidgeGroup.Add(rpRotate180BottomDummy);
      rpBottomRidgeGroup.Add(rpRotate180SecondBottomDummy);

      rpBottomSteppedRidgeGroup.Add(rpCornerBottomRidgeCount);
      rpBottomSteppedRidgeGroup.Add(rpCornerBottomCrippleRidgeCount);

      //add all properties to allPropertiesCollection
      _allParameters.Add(rpRidgeCount);
      // Every name looked up later must be in this list, including the dummies that
      // PropertyChangedMy overwrites.
      _allParameters.Add(rpCornerRidgeCount);
      _allParameters.Add(rpCrippleRidgeCount);
      _allParameters.Add(rpCornerCrippleRidgeCount);
      _allParameters.Add(rpEnableRidgePlatesGap);
      _allParameters.Add(rpRotate180);
      _allParameters.Add(rpRotate180Second);
      _allParameters.Add(rpEnableRidgePlatesGapBottomDummy);
      _allParameters.Add(rpRotate180BottomDummy);
      _allParameters.Add(rpRotate180SecondBottomDummy);

      _allParameters.Add(rpBottomRidgeCount);
      _allParameters.Add(rpCornerBottomRidgeCount);
      _allParameters.Add(rpBottomCrippleRidgeCount);
      _allParameters.Add(rpCornerBottomCrippleRidgeCount);

      //add all groups to rule parameters collection
      _ruleParameters.Add(groupHeader1);
      _ruleParameters.Add(groupHeader2);
      _ruleParameters.Add(groupHeader3);
      _ruleParameters.Add(groupHeader4);

      // Runs the handler once on the initial top ridge count so the gap lock matches the loaded
      // value; for example, a stored count of 3 opens with the gap forced to true and read-only.
      PropertyChangedMy(rpRidgeCount, null);
    }

    public void UpdateFromRuleParameters(InsertRidgeStudsSettings ridgeSettings)
    {
      // Each count passes the current setting as the fallback argument to GetValueInteger.
      ridgeSettings.TopRidgeCount = _allParameters.FindParameter("TopRidgeCount").GetValueInteger(ridgeSettings.TopRidgeCount);
      ridgeSettings.TopCornerRidgeCount = _allParameters.FindParameter("TopCornerRidgeCount").GetValueInteger(ridgeSettings.TopCornerRidgeCount);

      ridgeSettings.TopCrippleRidgeCount = _allParameters.FindParameter("TopCrippleRidgeCount").GetValueInteger(ridgeSettings.TopCrippleRidgeCount);
      ridgeSettings.TopCornerCrippleRidgeCount = _allParameters.FindParameter("TopCornerCrippleRidgeCount").GetValueInteger(ridgeSettings.TopCornerCrippleRidgeCount);

      ridgeSettings.BottomRidgeCount = _allParameters.FindParameter("BottomRidgeCount").GetValueInteger(ridgeSettings.BottomRidgeCount);
      ridgeSettings.BottomCornerRidgeCount = _allParameters.FindParameter("BottomCornerRidgeCount").GetValueInteger(ridgeSettings.BottomCornerRidgeCount);

      ridgeSettings.BottomCrippleRidgeCount = _allParameters.FindParameter("BottomCrippleRidgeCount").GetValueInteger(ridgeSettings.BottomCrippleRidgeCount);
      ridgeSettings.BottomCornerCrippleRidgeCount = _allParameters.FindParameter("BottomCornerCrippleRidgeCount").GetValueInteger(ridgeSettings.BottomCornerCrippleRidgeCount);

      // Only the top flags are read; the BottomDummy copies are never copied back into the
      // settings here.
      ridgeSettings.Rotate180 = _allParameters.FindParameter("ridgeRotate180").GetValueBoolean();
      ridgeSettings.Rotate180Second = _allParameters.FindParameter("ridgeRotate180Second").GetValueBoolean();
      ridgeSettings.TopPlatesConnected = _allParameters.FindParameter("enableRidgePlatesGap").GetValueBoolean();
    }

    public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
      // The base handler runs first, then the ridge-specific sync below.
      base.PropertyChangedMy(sender, e);

      try
      {
        // Senders that are not RuleParameterExtended skip the sync; any exception inside the sync
        // is swallowed, so the edit that triggered it still stands.
        RuleParameterExtended rse = sender as RuleParameterExtended;

        //cross-reference dummy parameters
        if (rse != null)
        {
          // Editing a top rotation or gap flag copies its string value to the parameter named with
          // that top name plus BottomDummy.
          if (rse.Name == "ridgeRotate180" || rse.Name == "ridgeRotate180Second" || rse.Name == "enableRidgePlatesGap")
            _allParameters.FindParameter(rse.Name + "BottomDummy").ValueString = rse.ValueString;
          if (rse.Name == "TopRidgeCount")
          {
            //if ridges are to be staggered, must have ridge plate gap so that the ridges appear staggered on elevation
            int numRidges = rse.GetValueInteger(0);
            RuleParameterExtended r = _allParameters.FindParameter("enableRidgePlatesGap");
            // With 3 ridges the count is odd, so the gap is set to true and locked. A count of 0
            // also locks it, and 2 unlocks it. An unreadable count falls back to 0 and so locks
            // the gap.
            if (numRidges.IsOdd() || numRidges == 0)
            {
              r.ValueString = bool.TrueString;
              r.ReadOnly = true;
            }
            else
            {
              // Unlocking does not reset the value, so a gap forced on by an odd count stays on
              // until the user clears it.
              r.ReadOnly = false;
            }
          }
        }
      }
      catch //most of the time exception fill fail because param has been already "deleted"
      {
      }
    }
  }
}
