/*
 * Holds the split-by-openings options for doors, windows, generic openings and the system
 * category, which covers Curtain and CurtainPanel. Each category has an offset distance, a minimum
 * width and an on/off switch, and there is one action for intersecting splits. Every settable
 * option raises PropertyChanged so a bound view refreshes. The IDataErrorInfo indexer records each
 * queried property's validity and folds the results into AllPropertiesValid. Callers run
 * InitInputDefaultValues with the display unit to fill the inputs, since the constructor sets only
 * the header and validation state, and the internal helpers map an OpeningCategory to its
 * settings.
 */
using ZenveFen.GeometryAnalyzer.DataClasses;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.SplitExtentions.Enums;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.SplitExtentions.Persistance
{
  public class SplitByElementsSettings : INotifyPropertyChanged, IDataErrorInfo
  {
    /// <summary>
    /// Offset distance per category, read back through GetOpeningOffsetForCategory and checked
    /// against a lower bound of zero by the split-distance validators.
    /// </summary>
    private double _doorSplitDistance;
    private double _windowSplitDistance;
    private double _genericSplitDistance;
    private double _systemSplitDistance;
    private IntersectingSplitAction _intersectingSplitAction;

    /// <summary>
    /// Per-category switches, read directly by IsOpeningPropperForCategory and written all together
    /// by the SplitByOpenings setter.
    /// </summary>
    private bool _isSplittingByWindowEnabled;
    private bool _isSplittingByDoorEnabled;
    private bool _isSplittingByGenericEnabled;
    private bool _isSplittingBySystemEnabled;
    /// <summary>
    /// Minimum width per category, returned by GetMinimalOpeningWidthForCategory; only a negative
    /// value fails its validator.
    /// </summary>
    private double _minSplittingWindowWidth;
    private double _minSplittingDoorWidth;
    private double _minSplittingGenericWidth;
    private double _minSplittingSystemWidth;

    /// <summary>
    /// Validity of each property name queried through the indexer, where true means its last check
    /// returned no message. Keys are added only as the indexer is called, so the dictionary grows
    /// with what the view asks about.
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, bool> ValidProperties;
    private bool _allPropertiesValid;

    /// <summary>
    /// Filled in the constructor from localization and excluded from XML output.
    /// </summary>
    [XmlIgnore]
    public string GroupBoxHeaderSplitByElements { get; set; }

    /// <summary>
    /// Each value setter raises PropertyChanged on every assignment, even when the value is
    /// unchanged.
    /// </summary>
    public double DoorSplitDistance
    {
      get => _doorSplitDistance;
      set
      {
        _doorSplitDistance = value;
        OnPropertyChanged(nameof(DoorSplitDistance));
      }
    }


    public double WindowSplitDistance
    {
      get => _windowSplitDistance;
      set
      {
        _windowSplitDistance = value;
        OnPropertyChanged(nameof(WindowSplitDistance));
      }
    }
    public double GenericSplitDistance
    {
      get => _genericSplitDistance;
      set
      {
        _genericSplitDistance = value;
        OnPropertyChanged(nameof(GenericSplitDistance));
      }
    }
    public double SystemSplitDistance
    {
      get => _systemSplitDistance;
      set
      {
        _systemSplitDistance = value;
        OnPropertyChanged(nameof(SystemSplitDistance));
      }
    }
    /// <summary>
    /// InitInputDefaultValues resets this to MoveAndCreate for every display unit.
    /// </summary>
    public IntersectingSplitAction IntersectingSplitAction
    {
      get => _intersectingSplitAction;
      set
      {
        _intersectingSplitAction = value;
        OnPropertyChanged(nameof(IntersectingSplitAction));
      }
    }


    public bool IsSplittingByWindowEnabled
    {
      get => _isSplittingByWindowEnabled;
      set
      {
        _isSplittingByWindowEnabled = value;
        OnPropertyChanged(nameof(IsSplittingByWindowEnabled));
      }
    }
    public bool IsSplittingByDoorEnabled
    {
      get => _isSplittingByDoorEnabled;
      set
      {
        _isSplittingByDoorEnabled = value;
        OnPropertyChanged(nameof(IsSplittingByDoorEnabled));
      }
    }
    public bool IsSplittingByGenericEnabled
    {
      get => _isSplittingByGenericEnabled;
      set
      {
        _isSplittingByGenericEnabled = value;
        OnPropertyChanged(nameof(IsSplittingByGenericEnabled));
      }
    }
    public bool IsSplittingBySystemEnabled
    {
      get => _isSplittingBySystemEnabled;
      set
      {
        _isSplittingBySystemEnabled = value;
        OnPropertyChanged(nameof(IsSplittingBySystemEnabled));
      }
    }

    /// <summary>
    /// Reads true when at least one of the four category switches is on. Setting it writes all four
    /// backing fields directly, so the individual IsSplittingBy…Enabled setters and their
    /// notifications are not invoked. Example: window on and the others off reads true; assigning
    /// false then clears all four.
    /// </summary>
    [XmlIgnore]
    public bool SplitByOpenings
    {
      get => _isSplittingByWindowEnabled
              || _isSplittingByDoorEnabled
              || _isSplittingByGenericEnabled
              || _isSplittingBySystemEnabled;
      set
      {
        _isSplittingByWindowEnabled = value;
        _isSplittingByDoorEnabled = value;
        _isSplittingByGenericEnabled = value;
        _isSplittingBySystemEnabled = value;
      }
    }

    public double MinSplittingWindowWidth
    {
      get => _minSplittingWindowWidth;
      set
      {
        _minSplittingWindowWidth = value;
        OnPropertyChanged(nameof(MinSplittingWindowWidth));
      }
    }
    public double MinSplittingDoorWidth
    {
      get => _minSplittingDoorWidth;
      set
      {
        _minSplittingDoorWidth = value;
        OnPropertyChanged(nameof(MinSplittingDoorWidth));
      }
    }
    public double MinSplittingGenericWidth
    {
      get => _minSplittingGenericWidth;
      set
      {
        _minSplittingGenericWidth = value;
        OnPropertyChanged(nameof(MinSplittingGenericWidth));
      }
    }
    public double MinSplittingSystemWidth
    {
      get => _minSplittingSystemWidth;
      set
      {
        _minSplittingSystemWidth = value;
        OnPropertyChanged(nameof(MinSplittingSystemWidth));
      }
    }

    /// <summary>
    /// Rule each split-distance validator applies: Less rejects only values below the bound, so 0
    /// passes, while LessOrEqual also rejects a value equal to it. All four start as Less.
    /// </summary>
    [XmlIgnore]
    public ValidationType DoorDistanceValidationType { get; set; }
    [XmlIgnore]
    public ValidationType WindowDistanceValidationType { get; set; }
    [XmlIgnore]
    public ValidationType GenerictDistanceValidationType { get; set; }
    [XmlIgnore]
    public ValidationType SystemDistanceValidationType { get; set; }


    /// <summary>
    /// Notifies only on an actual change, so repeated ValidateProperties runs with the same outcome
    /// raise no events.
    /// </summary>
    public bool AllPropertiesValid
    {
      get => _allPropertiesValid;
      set
      {
        if (_allPropertiesValid != value)
        {
          _allPropertiesValid = value;
          OnPropertyChanged(nameof(AllPropertiesValid));
        }
      }
    }

    #region INotifyPropertyChanged members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Copies the event to a local so the null check and the invocation use the same delegate list.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    #endregion //INotifyPropertyChanged members

    #region Constructors
    /// <summary>
    /// Only the header and validation state are set here. Distances, widths and switches keep their
    /// type defaults (0, false, default enum value) until InitInputDefaultValues runs.
    /// </summary>
    public SplitByElementsSettings()
    {
      GroupBoxHeaderSplitByElements =
              Ac.Mui.Localization.GetString("groupBoxSplitByElements", "Split by Openings");
      InitValidationDefaultValues();
    }


    /// <summary>
    /// AllPropertiesValid starts false and the dictionary empty, so the settings read as invalid
    /// until the indexer has been queried.
    /// </summary>
    private void InitValidationDefaultValues()
    {
      ValidProperties = new Dictionary<string, bool>();
      AllPropertiesValid = false;
      DoorDistanceValidationType = ValidationType.Less;
      WindowDistanceValidationType = ValidationType.Less;
      GenerictDistanceValidationType = ValidationType.Less;
      SystemDistanceValidationType = ValidationType.Less;
    }

    /// <summary>
    /// The metric branch passes its values through MyUnit.MetersToFeet, while the imperial branch
    /// stores 1 and 2 as written. Any other DisplayUnit leaves the eight numbers untouched, yet the
    /// action and all four switches below are still reset, so splitting always starts disabled.
    /// </summary>
    public void InitInputDefaultValues(DisplayUnit displayUnitSystem)
    {
      if (displayUnitSystem == DisplayUnit.METRIC)
      {
        DoorSplitDistance = MyUnit.MetersToFeet(250);
        WindowSplitDistance = MyUnit.MetersToFeet(250);
        GenericSplitDistance = MyUnit.MetersToFeet(250);
        SystemSplitDistance = MyUnit.MetersToFeet(250);
        MinSplittingWindowWidth = MyUnit.MetersToFeet(300);
        MinSplittingDoorWidth = MyUnit.MetersToFeet(600);
        MinSplittingGenericWidth = MyUnit.MetersToFeet(600);
        MinSplittingSystemWidth = MyUnit.MetersToFeet(600);
      }
      else if (displayUnitSystem == DisplayUnit.IMPERIAL)
      {
        DoorSplitDistance = 1;
        WindowSplitDistance = 1;
        GenericSplitDistance = 1;
        SystemSplitDistance = 1;
        MinSplittingWindowWidth = 2;
        MinSplittingDoorWidth = 2;
        MinSplittingGenericWidth = 2;
        MinSplittingSystemWidth = 2;
      }

      IntersectingSplitAction = IntersectingSplitAction.MoveAndCreate;
      IsSplittingByWindowEnabled = false;
      IsSplittingByDoorEnabled = false;
      IsSplittingByGenericEnabled = false;
      IsSplittingBySystemEnabled = false;
    }
    #endregion

    #region Validation
    #region IDataErrorInfo Members
    /// <summary>
    /// Always empty; errors are reported per property through the indexer instead.
    /// </summary>
    [XmlIgnore]
    public string Error
    {
      get { return String.Empty; }
    }

    /// <summary>
    /// IDataErrorInfo entry point called with a property name. Besides returning the message, it
    /// stores the outcome in ValidProperties and re-evaluates AllPropertiesValid, so each query has
    /// side effects. A name not in the switch leaves error null and is recorded as valid.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        string error = null;

        switch (columnName)
        {
          case nameof(WindowSplitDistance):
            error = ValidateWindowSplitDistance();
            break;
          case nameof(DoorSplitDistance):
            error = ValidateDoorSplitDistance();
            break;
          case nameof(GenericSplitDistance):
            error = ValidateGenericSplitDistance();
            break;
          case nameof(SystemSplitDistance):
            error = ValidateSystemSplitDistance();
            break;
          case nameof(MinSplittingWindowWidth):
            error = ValidateMinSplittingWindowWidth();
            break;
          case nameof(MinSplittingDoorWidth):
            error = ValidateMinSplittingDoorWidth();
            break;
          case nameof(MinSplittingGenericWidth):
            error = ValidateMinSplittingGenericWidth();
            break;
          case nameof(MinSplittingSystemWidth):
            error = ValidateMinSplittingSystemWidth();
            break;
        }
        // Example: DoorSplitDistance = -1 under Less yields a message, so false is stored under
        // "DoorSplitDistance" and ValidateProperties then sets AllPropertiesValid to false.
        ValidProperties[columnName] = String.IsNullOrEmpty(error);
        ValidateProperties();
        return error;
      }
    }
    #endregion IDataErrorInfo Members

    /// <summary>
    ///   Check if every property contains valid data.
    ///   Properties are set by calling this[string columnName]
    /// </summary>
    public void ValidateProperties()
    {
      // Stops at the first invalid entry. An empty dictionary finds none and yields true.
      foreach (bool validProp in ValidProperties.Values)
      {
        if (!validProp)
        {
          AllPropertiesValid = false;
          return;
        }
      }
      AllPropertiesValid = true;
    }


    //----------------------------------------------------------------------------
    internal string ValidateWindowSplitDistance()
    {
      // All four split-distance validators use a lower bound of 0 and differ only in the value,
      // rule and label key passed.
      return ValidateValueLowerBound(WindowSplitDistance, WindowDistanceValidationType, 0, "textBlockWindowSplitDistance");
    }
    internal string ValidateDoorSplitDistance()
    {
      return ValidateValueLowerBound(DoorSplitDistance, DoorDistanceValidationType, 0, "textBlockDoorSplitDistance");
    }
    internal string ValidateGenericSplitDistance()
    {
      return ValidateValueLowerBound(GenericSplitDistance, GenerictDistanceValidationType, 0, "textBlockGenericSplitDistance");
    }
    internal string ValidateSystemSplitDistance()
    {
      return ValidateValueLowerBound(SystemSplitDistance, SystemDistanceValidationType, 0, "textBlockGenericSplitDistance");

    }
    /// <summary>
    /// Under LessOrEqual it compares with DoubleUtilities.IsLessOrEqual, and under Less with a
    /// plain &lt; comparison. It returns a localized message naming the item, or an empty string
    /// when the value passes, which the indexer counts as valid. Example: number 0, bound 0, rule
    /// Less gives 0 &lt; 0 false, so an empty string.
    /// </summary>
    internal static string ValidateValueLowerBound(double number, ValidationType validationType, double lowerBoundary, string itemName)
    {
      if (validationType == ValidationType.LessOrEqual
          && DoubleUtilities.IsLessOrEqual(number, lowerBoundary))
      {
        return String.Format(Ac.Mui.Localization.GetString("messageLessOrEqualToNumber"),
                                  Ac.Mui.Localization.GetString(itemName), 0);
      }
      else if (validationType == ValidationType.Less
               && number < lowerBoundary)
      {
        return String.Format(Ac.Mui.Localization.GetString("messageLessThenNumber"),
                                  Ac.Mui.Localization.GetString(itemName), 0);
      }
      return String.Empty;
    }

    //----------------------------------------------------------------------------
    internal string ValidateMinSplittingWindowWidth()
    {
      // Only negative widths fail; zero is accepted.
      if (MinSplittingWindowWidth < 0)
      {
        return String.Format(Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
            Ac.Mui.Localization.GetString("textBlockMinSplittingWindowWidth"), 0);
      }
      return String.Empty;
    }
    internal string ValidateMinSplittingDoorWidth()
    {
      if (MinSplittingDoorWidth < 0)
      {
        return String.Format(Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
            Ac.Mui.Localization.GetString("textBlockMinSplittingDoorWidth"), 0);
      }
      return String.Empty;
    }
    internal string ValidateMinSplittingGenericWidth()
    {
      if (MinSplittingGenericWidth < 0)
      {
        return String.Format(Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
            Ac.Mui.Localization.GetString("textBlockMinSplittingGenericWidth"), 0);
      }
      return String.Empty;
    }
    internal string ValidateMinSplittingSystemWidth()
    {
      if (MinSplittingSystemWidth < 0)
      {
        return String.Format(Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
            Ac.Mui.Localization.GetString("textBlockMinSplittingSystemWidth"), 0);
      }
      return String.Empty;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Curtain and CurtainPanel share the system width, and any other category yields
    /// double.MaxValue.
    /// </summary>
    internal double GetMinimalOpeningWidthForCategory(OpeningCategory openingCategory)
    {
      switch (openingCategory)
      {
        case OpeningCategory.Door:
          return MinSplittingDoorWidth;
        case OpeningCategory.Window:
          return MinSplittingWindowWidth;
        case OpeningCategory.Generic:
          return MinSplittingGenericWidth;
        case OpeningCategory.Curtain:
        case OpeningCategory.CurtainPanel:
          return MinSplittingSystemWidth;
      }
      return double.MaxValue;
    }

    /// <summary>
    /// Uses the same category mapping for offsets, again yielding double.MaxValue for any category
    /// outside the switch.
    /// </summary>
    internal double GetOpeningOffsetForCategory(OpeningCategory openingCategory)
    {
      switch (openingCategory)
      {
        case OpeningCategory.Door:
          return DoorSplitDistance;
        case OpeningCategory.Window:
          return WindowSplitDistance;
        case OpeningCategory.Generic:
          return GenericSplitDistance;
        case OpeningCategory.Curtain:
        case OpeningCategory.CurtainPanel:
          return SystemSplitDistance;
      }
      return double.MaxValue;
    }
    /// <summary>
    /// Reads the backing fields directly, and a category outside the switch counts as not enabled.
    /// </summary>
    internal bool IsOpeningPropperForCategory(OpeningCategory openingCategory)
    {
      switch (openingCategory)
      {
        case OpeningCategory.Door:
          return _isSplittingByDoorEnabled;
        case OpeningCategory.Window:
          return _isSplittingByWindowEnabled;
        case OpeningCategory.Generic:
          return _isSplittingByGenericEnabled;
        case OpeningCategory.Curtain:
        case OpeningCategory.CurtainPanel:
          return _isSplittingBySystemEnabled;
      }
      return false;
    }
    #endregion

  }
}
