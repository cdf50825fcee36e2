/*
 * Holds the framing tool's user settings: it loads them from an XML file, fills in defaults, saves
 * them back, and pushes them into static global switches. GetConfig starts from a fully defaulted
 * instance and replaces it with the deserialized one when the file reads back as a ToolSettings;
 * in either case it then runs CheckAndFixToolSettingsCompatability, which calls Init. Many
 * settings are nullable, with null meaning "not chosen yet". Init fills those nulls with defaults
 * that depend on unit system, tool type and frame host type. Several getters ignore the stored
 * value, or mix it with GLOBAL_STATE, so what a caller reads can differ from what was set.
 * SetSettingsToStaticFields copies the effective values into GLOBAL_SETTINGS and other static
 * fields, and SetInstanceParameterFields copies a per-instance subset from another ToolSettings.
 */
using Autodesk.Revit.DB.Structure;
using System;
using System.Xml.Serialization;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.CutUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using ZenveFen.ElementUtils.WallUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
  /// <summary>
  /// Serialized as a whole to the settings XML by Persist and read back by GetConfig. Members
  /// marked XmlIgnore are left out of the XML, so they start from their initializers on every load.
  /// </summary>
  public class ToolSettings
  {
    /// <summary>
    /// Exposed only through the XmlIgnore property OverideFrameSettings, so each instance,
    /// including one loaded from XML, starts with a fresh OverrideFrameSettingsData.
    /// </summary>
    private OverrideFrameSettingsData _overideFrameSettings = new OverrideFrameSettingsData();

    private bool _cutBeams = true;

    private StructuralType _STRUCTURAL_TYPE = StructuralType.Beam;

    private bool _FlipHandForStructuralConnection = true;

    private bool _connectHeadersToInternalKingStuds = true;

    private bool _connectTopSupportHeadersToInternalKingStuds = true;

    private bool _copeBeams;

    private bool _joinTopBottomPlateToSideWithEndPoints = true;

    private bool _connectLongNoggingToInternalOpeningElement = true;

    private bool _updateBeforeModify;

    private double _copingDistance;

    private bool _cutTopBottomPlates;

    private bool _createSameAssemblies;

    private bool _extendAnalyticalLines;

    private bool _useStandartInertMethodVERTICAL;

    private bool _useStandartInertMethodTOP_BOTTOM;

    private bool _openAllSettings;

    private bool _FilterDetailsByMaterial;

    private bool findTypesById;

    private bool allowToCreateNewTypes;

    /// <summary>
    /// Null until Init chooses a default from the tool type, or until a stored value is loaded.
    /// </summary>
    private bool? connectNogingToExternalWallEndStud;

    /// <summary>
    /// Null means not chosen yet; Init and SetSettingsToStaticFields both set it to true when still
    /// null, and the MitterTopBottomPlates getter hides it on roofs.
    /// </summary>
    private bool? _mitterTopBottomPlates;

    private bool? _mitterSideStudPlates;

    private bool? _autoAllignCripplesWithStuds;

    private bool? _recalculateFirstLastStudSpacing;

    /// <summary>
    /// Stays null until SpecialStudNumbering is first read; the getter then caches a value based on
    /// GLOBAL_STATE.IsFloorConcrete.
    /// </summary>
    private bool? _specialStudNumbering;

    private bool _cutOnlyWithSameFrameBeams;
    private bool _increaseSpeedOfFramingAndUpdating;
    private bool _writeLeftRightToRightSideRotateType;
    /// <summary>
    /// Default used when no stored value overrides it; SetInstanceParameterFields copies it from
    /// instance settings.
    /// </summary>
    private double _minimalSidingWithLastRow = 0.0416666667;

    /// <summary>
    /// Same storage as the BottomPlateRotateType property, which only wraps it.
    /// </summary>
    public RightSideRotateType _bottomPlateRotateType;
    private bool _deleteCrippleStudsIfLenthLessThenMinimal = true;
    private bool _allowFirstLastSpacingBiggerThenStudSpacing = true;
    private bool splitTopBottomPlatesAutomatically;
    /// <summary>
    /// Null means unset. Init gives it a unit-dependent default and also copies it into
    /// MaximumLengthOfTimberForTopCoverBottomPad when that one is null.
    /// </summary>
    private double? _maximumLegthOfTimber;
    private double? _maximumLegthOfTimberSplitLenthen;
    private double _minimumLegthOfTimberSplit;

    public bool _autoAllignCriplesWithNearestLeftStud;

    private bool _vJoinPanelsLengthenLShorthenF;

    public bool ObsoleteSlopedNonSlopedPlateSettingsMigrated;

    public bool RecalculateOpeningProfileAfterOffset;

    private bool _alwaysSetStartEndSlopesOnFramePlane;

    /// <summary>
    /// XmlIgnore keeps this out of the saved file, so it is false after every load unless set at
    /// run time.
    /// </summary>
    [XmlIgnore]
    public bool UnlimitedNumberOfCustomStuds { get; set; }

    public bool Rotate180StudVisibleInWoodTools { get; set; }
    public bool AllowGenericModelsInTypesList { get; set; }

    /// <summary>
    /// Also XmlIgnore, so it is not persisted between sessions.
    /// </summary>
    [XmlIgnore]
    public bool UnlimitedNumberOfCustomNoggings { get; set; }

    public bool AddVirtualExternalLayerToFrameHostLink { get; set; }

    public bool AddVirtualExternalLayersFroInteriorWallsToFrameHostLink { get; set; }

    public bool CutNoggingsWithOpenings { get; set; }

    /// <summary>
    /// Plain wrapper over _minimalSidingWithLastRow; the field initializer supplies the default.
    /// </summary>
    public double MinimalSidingWithLastRow
    {
      get
      {
        return _minimalSidingWithLastRow;
      }
      set
      {
        _minimalSidingWithLastRow = value;
      }
    }

    /// <summary>
    /// Init resolves null to true for the steel tool and to false otherwise, so after Init it
    /// normally holds a value.
    /// </summary>
    public bool? ConnectNogingToExternalWallEndStud
    {
      get { return connectNogingToExternalWallEndStud; }
      set { connectNogingToExternalWallEndStud = value; }
    }

    /// <summary>
    /// Both constructors that take a flag set this to true; a loaded file keeps whatever value it
    /// stored.
    /// </summary>
    public bool ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated { get; set; }

    public bool ConnectLongNoggingToInternalOpeningElement
    {
      get { return _connectLongNoggingToInternalOpeningElement; }
      set { _connectLongNoggingToInternalOpeningElement = value; }
    }

    

    /// <summary>
    /// XmlIgnore, so it is not persisted. SetSettingsToStaticFields feeds
    /// GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES from CreateSameAssembliesForEqualFrames, not from
    /// this property.
    /// </summary>
    [XmlIgnore]
    public bool CreateSameAssemblies
    {
      get
      {
        return _createSameAssemblies;
      }
      set
      {
        _createSameAssemblies = value;
      }
    }

    public bool ExtendAnalyticalLines
    {
      get
      {
        return _extendAnalyticalLines;
      }
      set
      {
        _extendAnalyticalLines = value;
      }
    }

    public StructuralType STRUCTURAL_TYPE
    {
      get { return _STRUCTURAL_TYPE; }
      set { _STRUCTURAL_TYPE = value; }
    }

    /// <summary>
    /// The getter normalizes legacy values: a stored DoNotRotate is rewritten to None in the
    /// backing field the first time it is read, so a later Persist saves None. Example: load
    /// DoNotRotate, read once, and the field now holds None.
    /// </summary>
    public RightSideRotateType RIGHT_SIDE_ROTATE_TYPE
    {
      get
      {
        if (_RIGHT_SIDE_ROTATE_TYPE == RightSideRotateType.DoNotRotate)
        {
          _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.None;
        }

        return _RIGHT_SIDE_ROTATE_TYPE;
      }

      // The setter stores DoNotRotate unchanged; only a later read converts it.
      set { _RIGHT_SIDE_ROTATE_TYPE = value; }
    }

    public bool WriteLeftRightToRightSideRotateType
    {
      get { return _writeLeftRightToRightSideRotateType; }
      set { _writeLeftRightToRightSideRotateType = value; }
    }

    /// <summary>
    /// SetSettingsToStaticFields sets this and UseStandartInertMethodTOP_BOTTOM to true before
    /// reading them, so both USE_KIRIL insert flags end up false whatever was stored.
    /// </summary>
    public bool UseStandartInertMethodVERTICAL
    {
      get
      {
        return _useStandartInertMethodVERTICAL;
      }
      set
      {
        _useStandartInertMethodVERTICAL = value;
      }
    }

    public bool UseStandartInertMethodTOP_BOTTOM
    {
      get
      {
        return _useStandartInertMethodTOP_BOTTOM;
      }
      set
      {
        _useStandartInertMethodTOP_BOTTOM = value;
      }
    }

    public bool CutBeams
    {
      get
      {
        return _cutBeams;
      }
      set
      {
        _cutBeams = value;
      }
    }

    public double CopingDistance
    {
      get
      {
        return _copingDistance;
      }
      set
      {
        _copingDistance = value;
      }
    }

    public bool UpdateBeforeModify
    {
      get
      {
        return _updateBeforeModify;
      }
      set
      {
        _updateBeforeModify = value;
      }
    }

    /// <summary>
    /// Coping is suppressed while EnableFormulasForWoodElements is on: the getter then returns
    /// false even if _copeBeams is true. The setter still records the choice, so it comes back when
    /// formulas are turned off.
    /// </summary>
    public bool CopeBeams
    {
      get { return !EnableFormulasForWoodElements && _copeBeams; }
      set
      {
        _copeBeams = value;
      }
    }

    /// <summary>
    /// True when either operation is active. With formulas enabled, CopeBeams reads false, so this
    /// reduces to CutBeams. Example: _copeBeams true, CutBeams false, formulas on gives false.
    /// </summary>
    [XmlIgnore]
    public bool UseCopingOrCutting
    {
      get
      {
        if (CopeBeams || CutBeams)
        {
          return true;
        }

        return false;
      }
    }

    public bool CutTopBottomPlates
    {
      get
      {
        return _cutTopBottomPlates;
      }
      set
      {
        _cutTopBottomPlates = value;
      }
    }

    public bool OpenAllSettings
    {
      get
      {
        return _openAllSettings;
      }
      set
      {
        _openAllSettings = value;
      }
    }

    public bool FlipHandForStructuralConnection
    {
      get
      {
        return _FlipHandForStructuralConnection;
      }
      set
      {
        _FlipHandForStructuralConnection = value;
      }
    }

    public bool FilterDetailsByMaterial
    {
      get
      {
        return _FilterDetailsByMaterial;
      }
      set
      {
        _FilterDetailsByMaterial = value;
      }
    }

    public bool ConnectHeadersToInternalKingStuds
    {
      get
      {
        return _connectHeadersToInternalKingStuds;
      }
      set
      {
        _connectHeadersToInternalKingStuds = value;
      }
    }

    public bool ConnectTopSupportHeadersToInternalKingStuds
    {
      get
      {
        return _connectTopSupportHeadersToInternalKingStuds;
      }
      set
      {
        _connectTopSupportHeadersToInternalKingStuds = value;
      }
    }

    public bool SelectTopSupportConfigurationByCombinedJoinedOpeningWidth { get; set; }

    public bool SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth { get; set; }

    public bool SelectHeaderConfigurationByCombinedJoinedOpeningWidth { get; set; }

    public bool AllowBraceAnOpeningIntersection { get; set; }

    /// <summary>
    /// XmlIgnore and Obsolete, so it is never loaded from file and is not read anywhere in this
    /// class.
    /// </summary>
    [XmlIgnore]
    [Obsolete]
    public bool PlaceStudsByContainers { get; set; }

    public bool JoinTopBottomPlateToSideWithEndPoints
    {
      get
      {
        return _joinTopBottomPlateToSideWithEndPoints;
      }
      set
      {
        _joinTopBottomPlateToSideWithEndPoints = value;
      }
    }

    public bool FindTypesById
    {
      get
      {
        return findTypesById;
      }
      set
      {
        findTypesById = value;
      }
    }

    /// <summary>
    /// The wood tool always reports true here. The stored allowToCreateNewTypes applies only to
    /// other tools, and SetSettingsToStaticFields forwards this effective value to
    /// GLOBAL_SETTINGS.AutomaticallyCreateNewTypes.
    /// </summary>
    public bool AllowToCreateNewTypes
    {
      get
      {
        if (GLOBAL_STATE.IsWoodTool())
        {
          return true;
        }

        return allowToCreateNewTypes;
      }
      set
      {
        allowToCreateNewTypes = value;
      }
    }

    public bool AutomaticallyLoadTypesByNameFromLibrary { get; set; }

    public bool AutomaticallyCreateNewTypes { get; set; }

    private bool _calculateDL = true;

    public bool CalculateDL
    {
      get
      {
        return true;
      }
      set
      {
        _calculateDL = value;
      }
    }

    /// <summary>
    /// On roofs the getter reports false regardless of the stored value; otherwise it returns the
    /// stored nullable, which may still be null before Init runs.
    /// </summary>
    public bool? MitterTopBottomPlates
    {
      get
      {
        if (GLOBAL_STATE.IsRoof())
        {
          return false;
        } 

        return _mitterTopBottomPlates;

      }
      set
      {
        _mitterTopBottomPlates = value;
      }
    }

    /// <summary>
    /// The effective value depends on the current tool: roofs always get true, walls use their own
    /// backing field, and all other tools share ApplyMitterOffToNotWallToolMitterTopBottomPlates.
    /// The setter writes the same value to both stores, so setting it while on a roof still changes
    /// the wall and non-wall values.
    /// </summary>
    public bool ApplyMitterOffToWallToolMitterTopBottomPlates
    {
      get
      {
        if (GLOBAL_STATE.IsRoof() )
        {
          return true;
        }

        if (GLOBAL_STATE.IsWall() )
        {
          return _applyMitterOffToWallToolMitterTopBottomPlates;
        }

        return ApplyMitterOffToNotWallToolMitterTopBottomPlates;

      }
      set
      {
        _applyMitterOffToWallToolMitterTopBottomPlates = ApplyMitterOffToNotWallToolMitterTopBottomPlates = value;
      }
    }

    /// <summary>
    /// Defaults to true, so non-wall tools apply the mitter-off behaviour until told otherwise.
    /// </summary>
    public bool ApplyMitterOffToNotWallToolMitterTopBottomPlates { get; set; } = true;

    public bool? MitterSideStudPlates
    {
      get { return _mitterSideStudPlates; }
      set { _mitterSideStudPlates = value; }
    }

    private bool splitTopBottomPlatesPerpendicular = true;

    public bool SplitTopBottomPlatesPerpendicular
    {
      get { return splitTopBottomPlatesPerpendicular; }
      set { splitTopBottomPlatesPerpendicular = value; }
    }

    public bool SplitTopBottomPlatesAutomatically
    {
      get { return splitTopBottomPlatesAutomatically; }
      set { splitTopBottomPlatesAutomatically = value; }
    }

    /// <summary>
    /// Null until Init fills it; GetMinimalDistanceWithDeleteSetting does not use it, but the
    /// timber splitting settings copied in SetInstanceParameterFields travel with it.
    /// </summary>
    public double? MaximumLegthOfTimber
    {
      get { return _maximumLegthOfTimber; }
      set { _maximumLegthOfTimber = value; }
    }

    /// <summary>
    /// When still null, Init copies MaximumLegthOfTimber into it, so the top cover and bottom pad
    /// limit follows the general timber limit unless set separately.
    /// </summary>
    public double? MaximumLengthOfTimberForTopCoverBottomPad { get; set; }

    /// <summary>
    /// Init copies MinimalCripleCutLength into this when it is null.
    /// GetMinimalDistanceWithDeleteSetting returns it for TopTrimmerStud when trimmer deletion is
    /// on.
    /// </summary>
    public double? MinimalTopTrimmerCutLength
    {
      get { return minimalTopTrimmerCutLength; }
      set { minimalTopTrimmerCutLength = value; }
    }

    /// <summary>
    /// Also derived from MinimalCripleCutLength by Init when null;
    /// GetMinimalDistanceWithDeleteSetting uses it for both BottomTrimmerStud and TrimmerStud.
    /// </summary>
    public double? MinimalBottomTrimmerCutLength
    {
      get { return minimalBottomTrimmerCutLength; }
      set { minimalBottomTrimmerCutLength = value; }
    }

    /// <summary>
    /// Nullable so that Init can copy the cripple deletion flag into it when a loaded file has no
    /// value. GetMinimalDistanceWithDeleteSetting reads .Value, so a null here makes that method
    /// fall back to 0.005 for trimmer types.
    /// </summary>
    public bool? DeleteTrimmerStudsIfLenthLessThenMinimal
    {
      get { return _deleteTrimmerStudsIfLenthLessThenMinimal; }
      set { _deleteTrimmerStudsIfLenthLessThenMinimal = value; }
    }

    /// <summary>
    /// Starts as true, so Init only replaces it when a loaded file explicitly leaves it null.
    /// </summary>
    private bool? _deleteTrimmerStudsIfLenthLessThenMinimal = true;

    /// <summary>
    /// Root of the minimum-length cascade in Init: the bottom cripple, top and bottom trimmer and
    /// nogging minimums copy it when null, and the stud minimum copies the nogging minimum.
    /// </summary>
    public double? MinimalCripleCutLength
    {
      get { return minimalCripleCutLength; }
      set { minimalCripleCutLength = value; }
    }

    public double? MinimalBottomCripleCutLength
    {
      get { return minimalBottomCripleCutLength; }
      set { minimalBottomCripleCutLength = value; }
    }

    /// <summary>
    /// Not nullable and not touched by Init, so it stays 0 unless stored or copied. It is the
    /// minimum returned for plates, top covers and bottom pads.
    /// </summary>
    public double MinimalPlateLength
    {
      get;
      set;
    }

    private double? minimalTopTrimmerCutLength;

    private double? minimalBottomTrimmerCutLength;

    private double? minimalCripleCutLength;

    private double? minimalBottomCripleCutLength;
    /// <summary>
    /// Init fills it from MinimalCripleCutLength; GetMinimalDistanceWithDeleteSetting returns it
    /// for NoggingStud, INVALID and TopStud.
    /// </summary>
    public double? MinimalNoggingCutLength { get; set; }
    /// <summary>
    /// Init fills it from MinimalNoggingCutLength, so it inherits the cripple minimum only through
    /// the nogging value.
    /// </summary>
    public double? MinimalStudCutLength { get; set; }

    public TopBottomPlateOnFacePlaneRotation RotatePlateByHostFace { get; set; } = TopBottomPlateOnFacePlaneRotation.None;

    /// <summary>
    /// On by default; it is not forwarded to static fields in this class.
    /// </summary>
    public bool NumberTopBottomPlates { get; set; } = true;

    public bool ReactIfFrameHostTopIsAttachedExteriorWall { get; set; }

    public bool ReactIfFrameHostTopIsAttachedInteriorWall { get; set; }

    private bool? dissallowJoins;

    public bool? DissallowJoins
    {
      get
      {
        return true;
      }
      set
      {
        dissallowJoins = value;
      }
    }

    public bool FrameLayersByBottomFace { get; set; }

    public bool FrameLayersByCurrentLayerProfile
    {
      get { return _frameLayersByCurrentLayerProfile; }
      set { _frameLayersByCurrentLayerProfile = value; }
    }

    private bool _frameLayersByCurrentLayerProfile;

    private bool _useAdditionalFormulasRoof = true;

    public bool UseAdditionalFormulasRoof
    {
      get { return true; }
      set { _useAdditionalFormulasRoof = value; }
    }

    [XmlIgnore]
    public bool MoveHeaderIfHeaderFrameExists { get; set; }

    /// <summary>
    /// Gates the cripple minimums in GetMinimalDistanceWithDeleteSetting. Init also copies it into
    /// DeleteTrimmerStudsIfLenthLessThenMinimal when that one is null.
    /// </summary>
    public bool DeleteCrippleStudsIfLenthLessThenMinimal
    {
      get
      {
        return _deleteCrippleStudsIfLenthLessThenMinimal;
      }
      set
      {
        _deleteCrippleStudsIfLenthLessThenMinimal = value;
      }
    }

    /// <summary>
    /// Null until Init: it becomes true only for wall frames shown in imperial display units, and
    /// false otherwise.
    /// </summary>
    public bool? AutoAllignCripplesWithStuds
    {
      get
      {
        return _autoAllignCripplesWithStuds;
      }
      set
      {
        _autoAllignCripplesWithStuds = value;
      }
    }

    /// <summary>
    /// Defaulted by Init with the same rule as AutoAllignCripplesWithStuds: true only for a wall
    /// frame with imperial display units.
    /// </summary>
    public bool? RecalculateFirstLastStudSpacing
    {
      get
      {
        return _recalculateFirstLastStudSpacing;
      }
      set
      {
        _recalculateFirstLastStudSpacing = value;
      }
    }

    public bool AllowCenterForFreeBoth { get; set; } 

    public bool AllowAllignToSetNewCenter { get; set; } 

    public bool CutFacesFroSolidSolidCut { get; set; }

    public bool AllignWithMainFrame { get; set; }

    public bool InverseTopBottomPlateCut { get; set; }

    public bool ConsiderJoinsInOnElementBoundsAsCrossing { get; set; }

    public bool JoinsAreToOwnLocationPoint { get; set; }

    public bool AutoAllignCriplesWithNearestLeftStud
    {
      get { return _autoAllignCriplesWithNearestLeftStud; }
      set { _autoAllignCriplesWithNearestLeftStud = value; }
    }

    public bool AllowFirstLastSpacingBiggerThenStudSpacing
    {
      get { return _allowFirstLastSpacingBiggerThenStudSpacing; }
      set { _allowFirstLastSpacingBiggerThenStudSpacing = value; }
    }

    public bool VJoinPanelsLengthenLShorthenF
    {
      get
      {
        return _vJoinPanelsLengthenLShorthenF;
      }
      set
      {
        _vJoinPanelsLengthenLShorthenF = value;
      }
    }

    public RightSideRotateType BottomPlateRotateType
    {
      get
      {
        return _bottomPlateRotateType;
      }

      set { _bottomPlateRotateType = value; }
    }

    public bool AddFrameHostToAssembly { get; set; }

    public bool AddMainFramePartToAssembly { get; set; }

    public bool AddInsertsToAssembly { get; set; }

    public bool CalculateInsertsMass { get; set; }

    public bool ModelGroupsAffectsFrameHostIdentity { get; set; }

    public bool ModelGroupsInstanceAffectsFrameHostIdentity { get; set; }

    public bool AllHostAreUniqueInGroup { get; set; }

    public bool UseTopJustificationForAllBeams { get; set; }

    /// <summary>
    /// The getter has a side effect and a fixed priority. If UseTopJustificationForAllBeams is set,
    /// the stored value is overwritten with Top on every read, and stays Top even after the flag is
    /// cleared. If EnableFormulasForWoodElements is on, Origin is returned without touching the
    /// field. Example: stored Center, top flag on, formulas on returns Origin but leaves Top
    /// stored.
    /// </summary>
    public BeamZJustification ZJustification
    {
      get
      {
        if (UseTopJustificationForAllBeams)
        {
          _zJustification = BeamZJustification.Top;
        }

        if (EnableFormulasForWoodElements)
        {
          return BeamZJustification.Origin;
        }

        return _zJustification;
      }
      set
      {
        _zJustification = value;
      }
    }

    /// <summary>
    /// Center is the starting justification when neither override applies.
    /// </summary>
    private BeamZJustification _zJustification = BeamZJustification.Center;

    [XmlIgnore]
    public bool WallWoodRotate180asInMetal { get; set; }

    public bool SplitTopBottomPlatesWithFrameCommand { get; set; }

    public bool AddDetailsWithFrameCommand
    {
      get { return _addDetailsWithFrameCommand; }
      set { _addDetailsWithFrameCommand = value; }
    }

    public bool CreatePartsWithFrameCommand { get; set; } = true;

    public bool ExcludePartWithFrameWallCommand { get; set; }

    public bool SortNumberElementsWithFrameCommand { get; set; }

    public bool SplitPartsWithFrameCommand { get; set; }

    public bool CutPartHostWithFrameElements { get; set; }

    /// <summary>
    /// Exposes the backing field, which defaults to Move and is copied per instance by
    /// SetInstanceParameterFields.
    /// </summary>
    public ZenveFen.Revit.FramingExtensions4D.Classes.Bounding.ElementIntersectsBoundingBoxResolveType ElementIntersectsBboxResolveType
    {
      get
      {
        return _elementIntersectsBboxResolveType;
      }
      set
      {
        _elementIntersectsBboxResolveType = value;
      }
    }

    private ElementIntersectsBoundingBoxResolveType _elementIntersectsBboxResolveType = ElementIntersectsBoundingBoxResolveType.Move;

    /// <summary>
    /// Default threshold used until a stored or instance value replaces it.
    /// </summary>
    public double SplitSidingIfRemainingWidthLessThen { get; set; } = 0.06561679790026247;

    /// <summary>
    /// When true, SetSettingsToStaticFields registers FrameCopyTriggerUpdater for the add-in.
    /// </summary>
    public bool AutoFixFrameCopies
    {
      get { return _autoFixFrameCopies; }
      set { _autoFixFrameCopies = value; }
    }

    public bool DeleteCantMakeTypeErrors { get; set; }

    /// <summary>
    /// Created per instance and copied by assignment in SetInstanceParameterFields.
    /// </summary>
    public FrameOpeningLimitSettings OpeningSizeLimits { get; set; } = new FrameOpeningLimitSettings();

    public bool ExcludeBuildInPlaceElementsForCncMarking { get; set; }

    public bool ActivateTypesFilter { get; set; }

    public bool CheckForWallSweepsAndReveal { get; set; }

    public bool EnableMainAssemblyAndCopiesSystem
    {
      get { return false; }
      set { _enableMainAssemblyAndCopiesSystem = value; }
    }

    public bool EnableFormulasForWoodElements { get; set; }

    public bool RecalculateVConnections
    {
      get
      {
        return true;
      }

      set
      {
        _recalculateVConnections = value;
      }
    }

    public bool FrameRoofBySpanDirection { get; set; }

    public bool RotateRoofSpanDirection90DegreeClockwise { get; set; }

    /// <summary>
    /// The getter returns EnableFormulasForWoodElements and ignores the stored field.
    /// SetSettingsToStaticFields and SetInstanceParameterFields pass this effective value on to
    /// BeamCreator.AlwaysGetSlopeOnFramePlane.
    /// </summary>
    public bool AlwaysSetStartEndSlopesOnFramePlane
    {
      get { return EnableFormulasForWoodElements; }

      set { _alwaysSetStartEndSlopesOnFramePlane = value; }
    }

    public bool TopCoverAllowOnlySloped { get; set; }

    public bool TopCoverAllowOnlyOnHorizontal { get; set; }

    public bool BottomPadAllowOnlyOnSloped { get; set; }

    public bool BottomPadAllowOnlyOnHorizontal { get; set; }

    public bool TopPlateAllowOnlyOnSloped { get; set; }

    public bool TopPlateAllowOnlyOnHorizontal { get; set; }

    public bool BottomPlateAllowOnlyOnSloped { get; set; }

    public bool BottomPlateAllowOnlyOnHorizontal { get; set; }

    public bool EnableTopSlopedOffset { get; set; }

    public bool CreateSameAssembliesForEqualFrames { get; set; } = true;

    public bool CutLogEnds { get; set; } = true;

    public double? MaximumLegthOfTimberSplitLenthen
    {
      get { return _maximumLegthOfTimberSplitLenthen; }
      set { _maximumLegthOfTimberSplitLenthen = value; }
    }

    public double MinimumLegthOfTimberSplit
    {
      get { return _minimumLegthOfTimberSplit; }
      set { _minimumLegthOfTimberSplit = value; }
    }

    public bool UseSpecialRuleForSplitPlates { get; set; }

    public bool IncreaseSpeedOfFramingAndUpdating
    {
      get { return _increaseSpeedOfFramingAndUpdating; }
      set { _increaseSpeedOfFramingAndUpdating = value; }
    }

    public bool OptimizeRegenerateUsage
    {
      get { return false; }
      set { }
    }

    public bool SeparateJoinedOpeningsFmModules { get; set; }

    /// <summary>
    /// Lazy default: the first read caches true for concrete floors and false otherwise. Once
    /// cached, the value no longer follows GLOBAL_STATE, and it is saved like any stored choice.
    /// </summary>
    public bool SpecialStudNumbering
    {
      get
      {
        if (!_specialStudNumbering.HasValue)
        {
          if (GLOBAL_STATE.IsFloorConcrete())
          {
            _specialStudNumbering = true;
          }
          else
          {
            _specialStudNumbering = false;
          }
        }

        return _specialStudNumbering.Value;
      }
      set { _specialStudNumbering = value; }
    }

    public bool AddPartHostedElementsToAssembly
    {
      get { return _addPartHostedElementsToAssembly; }
      set { _addPartHostedElementsToAssembly = value; }
    }

    public bool AddFramingHostedElementsToAssembly
    {
      get { return _addFramingHostedElementsToAssembly; }
      set { _addFramingHostedElementsToAssembly = value; }
    }

    public bool CalculateAssemblyMass
    {
      get { return _calculateAssemblyMass; }
      set { _calculateAssemblyMass = value; }
    }

    public bool CutOnlyWithSameFrameBeams
    {
      get { return _cutOnlyWithSameFrameBeams; }
      set { _cutOnlyWithSameFrameBeams = value; }
    }

    [XmlIgnore]
    public OverrideFrameSettingsData OverideFrameSettings
    {
      get { return _overideFrameSettings; }
      set { _overideFrameSettings = value; }
    }

    private bool _autoFixFrameCopies = true;
    private bool _addPartHostedElementsToAssembly = true;
    private bool _addFramingHostedElementsToAssembly = true;
    private bool _calculateAssemblyMass = true;
    private bool? _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset;

    /// <summary>
    /// Like SpecialStudNumbering, the first read fixes a default from GLOBAL_STATE.IsWoodTool, and
    /// that value is kept from then on.
    /// </summary>
    public bool PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset
    {
      get
      {
        if (!_prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset.HasValue)
        {
          _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset = GLOBAL_STATE.IsWoodTool();
        }

        return _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset.Value;
      }
      set
      {
        _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset = value;
      }
    }

    public bool EnableLinkToConfiguration { get; set; }

    public bool SeparateCustomJoinConfigsByFrameType { get; set; }
    private bool _addDetailsWithFrameCommand = true;
    /// <summary>
    /// On by default and forwarded to GLOBAL_SETTINGS.UseShortUpdateWerePossible.
    /// </summary>
    public bool UseShortUpdateWerePossible { get; set; } = true;

    /// <summary>
    /// Inverted when applied: SetSettingsToStaticFields sets
    /// IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection to the opposite of this flag.
    /// </summary>
    public bool UseOldLayerJoiner { get; set; } = true;

    /// <summary>
    /// Passed unchanged to
    /// GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage; its unit is
    /// whatever that consumer expects.
    /// </summary>
    public double PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage { get; set; } = .7;

    /// <summary>
    /// The wood wall tool always reports true; other tools use the stored flag. The effective value
    /// goes to GLOBAL_SETTINGS.AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings.
    /// </summary>
    public bool AllowHeaderToTopPlateTrimmerType
    {
      get
      {
        if (GLOBAL_STATE.IsWoodWall())
        {
          return true;
        }

        return _allowHeaderToTopPlateTrimmerType;
      }
      set
      {
        _allowHeaderToTopPlateTrimmerType = value;
      }
    }
    
    private bool _recalculateVConnections = true;

    private bool _enableMainAssemblyAndCopiesSystem;

    /// <summary>
    /// Builds a fully defaulted instance, the fallback used by GetConfig. It sets explicit flags
    /// first, then fills nullable defaults, then applies tool-type overrides.
    /// </summary>
    public ToolSettings(bool x)
    {
      AllowCenterForFreeBoth = false;
      AllowAllignToSetNewCenter = false;
      CutFacesFroSolidSolidCut = false;

      CutBeams = true;
      CutTopBottomPlates = false;
      FlipHandForStructuralConnection = true;
      FilterDetailsByMaterial = false;
      FindTypesById = false;
      JoinTopBottomPlateToSideWithEndPoints = true;
      ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated = true;
      
      // Init runs before InitValuesByToolType. The tool-type step then overwrites the header and
      // type-creation flags whatever Init or the explicit assignments left.
      Init();
      InitValuesByToolType();
    }

    /// <summary>
    /// поменять значения которые не были инициализированны так как в новой версии по другому инициализуються или имеют другие адаптационые значения 
    /// </summary>
    public void CheckAndFixToolSettingsCompatability()
    {
      try
      {
        if (!DissallowJoins.HasValue)
        {
          InitValuesByToolType();
        }

        Init();

      }
      catch (Exception )
      {
      }
    }

    /// <summary>
    /// Unconditionally overwrites the king stud header flags and AllowToCreateNewTypes for the
    /// current tool: steel turns them off and everything else turns them on. Calling it on loaded
    /// settings discards the user's choices for these.
    /// </summary>
    public void InitValuesByToolType()
    {
      if (GLOBAL_STATE.IsSteelTool())
      {
        // Writes the backing field directly, bypassing the RIGHT_SIDE_ROTATE_TYPE getter, so steel
        // starts from Rotate instead of the Flip initializer.
        _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Rotate;
        ConnectHeadersToInternalKingStuds = false;
        ConnectTopSupportHeadersToInternalKingStuds = false;
        AllowToCreateNewTypes = false;
      }
      else
      {
        ConnectHeadersToInternalKingStuds = true;
        ConnectTopSupportHeadersToInternalKingStuds = true;
        AllowToCreateNewTypes = true;
      }
    }

    /// <summary>
    /// Sets only three flags and leaves everything else to field initializers. An instance built
    /// this way, such as one read from XML, gets its nullable defaults only when Init runs later.
    /// </summary>
    public ToolSettings()
    {
      AllowCenterForFreeBoth = false;
      AllowAllignToSetNewCenter = false;
      CutFacesFroSolidSolidCut = false;
    }

    private bool _applyMitterOffToWallToolMitterTopBottomPlates;

    private bool _allowHeaderToTopPlateTrimmerType;

    /// <summary>
    /// Loads the saved settings, falling back to defaults. Deserialization failures are swallowed,
    /// so a missing or unreadable file yields the defaulted instance from the flag constructor, and
    /// the compatibility pass then runs on whichever object was chosen.
    /// </summary>
    public static ToolSettings GetConfig()
    {
      // Prepared before reading so there is always a usable result, even if deserialization
      // throws.
      ToolSettings setup = new ToolSettings(true);

      string strXmlFileName = _configXmlFileName;

      try
      {

        object toolSettingAsObj =
         ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(ToolSettings), strXmlFileName)
           ;

        // The as-cast yields null for a null or foreign object; in that case the defaulted
        // instance is kept.
        var toolSettings = toolSettingAsObj as ToolSettings;

        if (toolSettings != null)
        {
          setup = toolSettings;
        }
      }
      catch (Exception)
      {

      }

      // Fills any nulls left by an older or partial file. For the defaulted instance this changes
      // little, since Init has already run.
      setup.CheckAndFixToolSettingsCompatability();

      return setup;
    }

    /// <summary>
    /// Relative name that both GetConfig and Persist pass to ApplicationData, so reading and
    /// writing use the same file.
    /// </summary>
    private static string _configXmlFileName = "FramingSettings.xml";

    /// <summary>
    /// Flip is the non-steel default; InitValuesByToolType replaces it with Rotate for steel.
    /// </summary>
    private RightSideRotateType _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Flip;

    public ResolveFramingQuestionsOptions ResolveFramingQuestions { get; set; } = new ResolveFramingQuestionsOptions();

    public ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings.StudsBetweenOpeningOptions
      StudsBetweenOpeningOptions { get; set; } = new StudsBetweenOpeningOptions();

    /// <summary>
    /// Fills only values that are still null, in dependency order, reading the unit system from
    /// ConfigAppDomain and the tool from GLOBAL_STATE. An exception stops the remaining steps and
    /// is swallowed, so later defaults can stay null.
    /// </summary>
    public void Init()
    {
      try
      {

        // The unit system only matters here when no value is stored. Imperial gets 16; any other
        // answer, including an unexpected string, takes the metric value.
        if (!MaximumLegthOfTimber.HasValue)
        {
          if (ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
          {
            MaximumLegthOfTimber = 16;
          }
          else
          {
            MaximumLegthOfTimber = 19.6850394;
          }
        }

        // Must follow the MaximumLegthOfTimber step so that the copied value is not null.
        if (!MaximumLengthOfTimberForTopCoverBottomPad.HasValue)
        {
          MaximumLengthOfTimberForTopCoverBottomPad = MaximumLegthOfTimber;
        }

        if (!MaximumLegthOfTimberSplitLenthen.HasValue)
        {
          if (ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
          {
            MaximumLegthOfTimberSplitLenthen = 1;
          }
          else
          {
            MaximumLegthOfTimberSplitLenthen = 1;
          }
        }

        // Seeds the minimum-length cascade. Example, imperial with nothing stored: this becomes
        // 0.0833333333, and the following steps copy the same 0.0833333333 into the bottom
        // cripple, top trimmer, bottom trimmer, nogging and stud minimums.
        if (!MinimalCripleCutLength.HasValue)
        {
          if (ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
          {
            MinimalCripleCutLength = 0.0833333333;
          }
          else
          {
            MinimalCripleCutLength = 0.0820209974;
          }
        }

        // Each dependent minimum copies the cripple value only when it is itself null, so stored
        // values survive.
        if (!MinimalBottomCripleCutLength.HasValue)
        {
          MinimalBottomCripleCutLength = MinimalCripleCutLength;
        }

        if (!MinimalTopTrimmerCutLength.HasValue)
        {
          MinimalTopTrimmerCutLength = MinimalCripleCutLength;
        }

        if (!MinimalBottomTrimmerCutLength.HasValue)
        {
          MinimalBottomTrimmerCutLength = MinimalCripleCutLength;
        }

        // Copies the cripple deletion flag, so trimmers follow cripples unless configured
        // separately.
        if (!DeleteTrimmerStudsIfLenthLessThenMinimal.HasValue)
        {
          DeleteTrimmerStudsIfLenthLessThenMinimal = DeleteCrippleStudsIfLenthLessThenMinimal;
        }

        if (!MinimalNoggingCutLength.HasValue)
        {
          // The .Value is safe here because the cripple minimum was set above whenever it was
          // null.
          MinimalNoggingCutLength = MinimalCripleCutLength.Value;
        }

        // Derived from the nogging minimum, not directly from the cripple minimum, so a stored
        // nogging value also becomes the stud default.
        if (!MinimalStudCutLength.HasValue)
        {
          MinimalStudCutLength = MinimalNoggingCutLength.Value;
        }

        if (!DissallowJoins.HasValue)
        {
          if (GLOBAL_STATE.IsSteelTool())
          {
            DissallowJoins = true;
          }
          else
          {
            DissallowJoins = false;
          }
        } 

        // Depends on GLOBAL_STATE.FRAME_HOST_TYPE and GLOBAL_PARAMETERS.DUT at the time Init runs.
        // Example: a floor frame in imperial still gets false, because only WallFrame reaches the
        // unit check.
        if (!RecalculateFirstLastStudSpacing.HasValue)
        {
          if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
          {
            if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
            {
              RecalculateFirstLastStudSpacing = true;
            }
            else
            {
              RecalculateFirstLastStudSpacing = false;
            }
          }
          else
          {
            RecalculateFirstLastStudSpacing = false;
          }
        }

        if (!AutoAllignCripplesWithStuds.HasValue)
        {
          if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
          {
            if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
            {
              AutoAllignCripplesWithStuds = true;
            }
            else
            {
              AutoAllignCripplesWithStuds = false;
            }
          }
          else
          {
            AutoAllignCripplesWithStuds = false;
          }
        }

        // The steel tool defaults to connecting noggings to the external wall end stud; other
        // tools default to not connecting.
        if (!ConnectNogingToExternalWallEndStud.HasValue)
        {
          if (GLOBAL_STATE.IsSteelTool())
          {
            ConnectNogingToExternalWallEndStud = true;
          }
          else
          {
            ConnectNogingToExternalWallEndStud = false;
          }
        }

        // On roofs the getter returns false, which counts as HasValue, so this default of true
        // only lands outside roofs.
        if (!MitterTopBottomPlates.HasValue)
        {
          MitterTopBottomPlates = true;
        }

        if (!MitterSideStudPlates.HasValue)
        {
          if (GLOBAL_STATE.IsSteelTool())
          {
            MitterSideStudPlates = false;
          }
          else { MitterSideStudPlates = false; }
        }
      }
      catch (Exception)
      {

      }
    }

    /// <summary>
    /// Writes the whole object to the shared settings file; write errors are swallowed and not
    /// reported.
    /// </summary>
    public void Persist()
    {
      string xmlFileName = _configXmlFileName;

      // Сохраняем переменые, чтобы не пришлось каждый раз выставлять.
      try
      {
        ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, xmlFileName);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Publishes the settings to process-wide static switches in GLOBAL_SETTINGS and several
    /// utility classes. It may also save the file, register an updater on the document's
    /// application, and migrate virtual-layer settings into the document. An exception at any step
    /// stops the remaining assignments silently, leaving the globals partly updated.
    /// </summary>
    public void SetSettingsToStaticFields(Document doc)
    {
      try
      {
        // Forcing both flags to true here means the two USE_KIRIL insert flags below are always
        // set to false.
        UseStandartInertMethodTOP_BOTTOM = true;
        UseStandartInertMethodVERTICAL = true;

        GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType = SeparateCustomJoinConfigsByFrameType;

        GLOBAL_SETTINGS.Rotate180StudVisibleInWoodTools = Rotate180StudVisibleInWoodTools;

        GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL = AllowGenericModelsInTypesList;

        GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD = !UseStandartInertMethodVERTICAL;

        GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = !UseStandartInertMethodTOP_BOTTOM;

        GLOBAL_SETTINGS.STRUCTURAL_TYPE = STRUCTURAL_TYPE;

        GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES = ExtendAnalyticalLines;

        GLOBAL_SETTINGS.OPEN_ALL_TREE = OpenAllSettings;

        GLOBAL_SETTINGS.DETAILS_FLIP_HAND = FlipHandForStructuralConnection;

        GLOBAL_SETTINGS.DETAILS_FILTER_TYPES_BY_MATERIAL = FilterDetailsByMaterial;

        GLOBAL_SETTINGS.INCLUDE_FRAME_HOST_TO_ASSEMBLY = AddFrameHostToAssembly;

        GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES = CreateSameAssembliesForEqualFrames;

        GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = FindTypesById;

        GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE = JoinTopBottomPlateToSideWithEndPoints;

        GLOBAL_SETTINGS.SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR = SplitTopBottomPlatesPerpendicular;

        // Must come after the LENGTHEN_ANALYTICAL_LINES assignment above, because for wood tools
        // it overrides the stored ExtendAnalyticalLines.
        if (GLOBAL_STATE.IsWoodTool())
        {
          GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES = false; // Аналитические линии показывают оси а не видимую часть балок в случае дерева!!
        }

        // Reads the effective AllowToCreateNewTypes, which is always true for the wood tool.
        GLOBAL_SETTINGS.AutomaticallyCreateNewTypes = AllowToCreateNewTypes;

        // Defaults and saves immediately so the file gains the value. On roofs the getter already
        // reports false, so no save happens here.
        if (!MitterTopBottomPlates.HasValue)
        {
          MitterTopBottomPlates = true;
          Persist();
        }

        if (!MitterSideStudPlates.HasValue)
        {
          if (GLOBAL_STATE.IsSteelTool())
          {
            MitterSideStudPlates = false;
          }
          else { MitterSideStudPlates = false; }

          Persist();
        }

        GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH = AllowCenterForFreeBoth;

        GLOBAL_SETTINGS.ALLOW_ALLIGN_TO_SET_NEW_CENTER = AllowAllignToSetNewCenter;


        CutUtils.CUT_SPLIT_FACES = CutFacesFroSolidSolidCut;

        GLOBAL_SETTINGS.ADD_CORE_LAYERS_TO_ASSEMBLY = AddMainFramePartToAssembly;

        GLOBAL_SETTINGS.ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY = AddPartHostedElementsToAssembly;

        GLOBAL_SETTINGS.ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY = AddFramingHostedElementsToAssembly;

        GLOBAL_SETTINGS.CALCULATE_ASSEMBLY_MASS = CalculateAssemblyMass;

        GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage =
          PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage;

        GLOBAL_SETTINGS.ADD_INSERTS_TO_ASSEMBLY = AddInsertsToAssembly;

        GLOBAL_SETTINGS.CALCULATE_INSERTS_MASS = CalculateInsertsMass;

        HostObjectProfileInLayer.IS_TOP_JUSTIFICATION = UseTopJustificationForAllBeams;

        GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER = AutoFixFrameCopies;

        // The updater is registered only when the setting is on; nothing here unregisters it when
        // the setting is off.
        if (GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER)
        {
          FrameCopyTriggerUpdater.RegisterUpdater(doc.Application.ActiveAddInId);
        }

        GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = EnableMainAssemblyAndCopiesSystem; 

        GLOBAL_SETTINGS.CUT_NOGGINGS_WITH_OPENIGN = CutNoggingsWithOpenings;

        // Runs after the earlier globals are set, and receives this instance and the document so
        // dynamic settings can act on them.
        if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
        {
          GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(this, doc);
        }

        GLOBAL_SETTINGS.OPTIMIZATION_ENABLE_ARRAYS = IncreaseSpeedOfFramingAndUpdating;

        GLOBAL_SETTINGS.OPTIMIZATION_REGENERATE = OptimizeRegenerateUsage;

        IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection = !UseOldLayerJoiner;

        HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = FrameLayersByBottomFace;
            
        // Stores an XML clone, so later edits to this instance's ResolveFramingQuestions do not
        // reach the global copy.
        GLOBAL_SETTINGS.ResolveFramingQuestions = ObjectCopier.CloneXML<ResolveFramingQuestionsOptions>(ResolveFramingQuestions);

        GLOBAL_SETTINGS.AddDetailsWithFrameCommand = AddDetailsWithFrameCommand;

        GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand = SplitTopBottomPlatesWithFrameCommand;

        GLOBAL_SETTINGS.CreatePartsWithFrameCommand = CreatePartsWithFrameCommand;

        GLOBAL_SETTINGS.SplitPartsWithFrameCommand = SplitPartsWithFrameCommand;

        GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand = ExcludePartWithFrameWallCommand;

        GLOBAL_SETTINGS.UseShortUpdateWerePossible = UseShortUpdateWerePossible;

        GLOBAL_SETTINGS.EnableLinkToConfiguration = EnableLinkToConfiguration;

        GLOBAL_SETTINGS.ActivateTypesFilter = ActivateTypesFilter;
        
        GLOBAL_SETTINGS.CheckForWallSweepsAndReveals = CheckForWallSweepsAndReveal;

        // The same flag feeds both GLOBAL_SETTINGS and WallSweepUtils, so the two stay consistent.
        WallSweepUtils.CheckForWallSeepsAndReveals = CheckForWallSweepsAndReveal;

        GLOBAL_SETTINGS.DeleteCantMakeTypeErrors = DeleteCantMakeTypeErrors;

        GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio =
          ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio;

        GLOBAL_SETTINGS.ExcludeBuildInPlaceElementsForCncMarking = ExcludeBuildInPlaceElementsForCncMarking;

        // Hands this object to the project-level virtual layer manager of the given document for
        // migration of the external-layer settings.
        new ProjectVirtualLayerSettingsManager(doc).MigrateSettingsFromDepricatedToolSettings(this);
     
        RoofUtilities.SearchForHostedLineBasedSpanDirectionElement = FrameRoofBySpanDirection;

        RoofUtilities.RotateRoofSpanDirection90DegreeClockwise = RotateRoofSpanDirection90DegreeClockwise;

        // FloorUtils receives the same two roof span switches, so floors and roofs share one
        // span-direction setting.
        ZenveFen.ElementUtils.FloorUtils.SearchForHostedLineBasedSpanDirectionElement = FrameRoofBySpanDirection;

        ZenveFen.ElementUtils.FloorUtils.RotateRoofSpanDirection90DegreeClockwise = RotateRoofSpanDirection90DegreeClockwise;

        // Uses the effective getter value, which equals EnableFormulasForWoodElements.
        ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.AlwaysGetSlopeOnFramePlane =
          AlwaysSetStartEndSlopesOnFramePlane;

        GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary = AutomaticallyLoadTypesByNameFromLibrary;

        GLOBAL_SETTINGS.AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings = AllowHeaderToTopPlateTrimmerType;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Copies the settings that can vary per frame instance from another ToolSettings. Values are
    /// read through the source's getters, so effective values are copied, and some source getters
    /// write back as they are read. Tool-wide switches such as global assembly flags are left
    /// alone.
    /// </summary>
    public void SetInstanceParameterFields(ToolSettings instanceSettings)
    {
      ObsoleteSlopedNonSlopedPlateSettingsMigrated = instanceSettings.ObsoleteSlopedNonSlopedPlateSettingsMigrated;

      // Assigned, not cloned; for a reference type both objects then point at the same options.
      StudsBetweenOpeningOptions = instanceSettings.StudsBetweenOpeningOptions;

      CutPartHostWithFrameElements = instanceSettings.CutPartHostWithFrameElements;

      CutBeams = instanceSettings.CutBeams;

      CutNonSteepedRidges = instanceSettings.CutNonSteepedRidges;

      CutTopBottomPlates = instanceSettings.CutTopBottomPlates;

      FrameLayersByCurrentLayerProfile = instanceSettings.FrameLayersByCurrentLayerProfile;

      RotatePlateByHostFace = instanceSettings.RotatePlateByHostFace;

      UseAdditionalFormulasRoof = instanceSettings.UseAdditionalFormulasRoof;

      InverseTopBottomPlateCut = instanceSettings.InverseTopBottomPlateCut;

      JoinsAreToOwnLocationPoint = instanceSettings.JoinsAreToOwnLocationPoint;

      ConsiderJoinsInOnElementBoundsAsCrossing = instanceSettings.ConsiderJoinsInOnElementBoundsAsCrossing;

      RecalculateFirstLastStudSpacing = instanceSettings.RecalculateFirstLastStudSpacing;
      AutoAllignCripplesWithStuds = instanceSettings.AutoAllignCripplesWithStuds;
      AutoAllignCriplesWithNearestLeftStud = instanceSettings.AutoAllignCriplesWithNearestLeftStud;
      VJoinPanelsLengthenLShorthenF = instanceSettings.VJoinPanelsLengthenLShorthenF;

      // Reading the source normalizes its DoNotRotate to None, so this side receives None.
      RIGHT_SIDE_ROTATE_TYPE = instanceSettings.RIGHT_SIDE_ROTATE_TYPE;
      WriteLeftRightToRightSideRotateType = instanceSettings.WriteLeftRightToRightSideRotateType;
      BottomPlateRotateType = instanceSettings.BottomPlateRotateType;

      // The source getter yields false on roofs, so a roof copy stores false rather than the
      // source's raw nullable.
      MitterTopBottomPlates = instanceSettings.MitterTopBottomPlates;
      // The setter writes both the wall and non-wall backing values, so the copied effective value
      // ends up in both.
      ApplyMitterOffToWallToolMitterTopBottomPlates = instanceSettings.ApplyMitterOffToWallToolMitterTopBottomPlates;

      CalculateDL = instanceSettings.CalculateDL;
      MitterSideStudPlates = instanceSettings.MitterSideStudPlates;

      DissallowJoins = instanceSettings.DissallowJoins;
      ReactIfFrameHostTopIsAttachedExteriorWall = instanceSettings.ReactIfFrameHostTopIsAttachedExteriorWall;
      ReactIfFrameHostTopIsAttachedInteriorWall = instanceSettings.ReactIfFrameHostTopIsAttachedInteriorWall;

      AllignWithMainFrame = instanceSettings.AllignWithMainFrame;

      EnableTopSlopedOffset = instanceSettings.EnableTopSlopedOffset;

      RecalculateOpeningProfileAfterOffset = instanceSettings.RecalculateOpeningProfileAfterOffset;

      TopPlateAllowOnlyOnSloped = instanceSettings.TopPlateAllowOnlyOnSloped;
      TopPlateAllowOnlyOnHorizontal = instanceSettings.TopPlateAllowOnlyOnHorizontal;

      TopCoverAllowOnlySloped = instanceSettings.TopCoverAllowOnlySloped;
      TopCoverAllowOnlyOnHorizontal = instanceSettings.TopCoverAllowOnlyOnHorizontal;

      BottomPlateAllowOnlyOnSloped = instanceSettings.BottomPlateAllowOnlyOnSloped;
      BottomPlateAllowOnlyOnHorizontal = instanceSettings.BottomPlateAllowOnlyOnHorizontal;

      BottomPadAllowOnlyOnSloped = instanceSettings.BottomPadAllowOnlyOnSloped;
      BottomPadAllowOnlyOnHorizontal = instanceSettings.BottomPadAllowOnlyOnHorizontal;
      
      MinimalNoggingCutLength = instanceSettings.MinimalNoggingCutLength;
      MinimalPlateLength = instanceSettings.MinimalPlateLength;
      MinimalStudCutLength = instanceSettings.MinimalStudCutLength;

      ElementIntersectsBboxResolveType = instanceSettings.ElementIntersectsBboxResolveType;

      SplitSidingIfRemainingWidthLessThen = instanceSettings.SplitSidingIfRemainingWidthLessThen;
      NoggingToPlateLimits = instanceSettings.NoggingToPlateLimits;
      MinimalSidingWithLastRow = instanceSettings.MinimalSidingWithLastRow;

      MaximumLegthOfTimber = instanceSettings.MaximumLegthOfTimber;
      MaximumLengthOfTimberForTopCoverBottomPad = instanceSettings.MaximumLengthOfTimberForTopCoverBottomPad;
      MaximumLegthOfTimberSplitLenthen = instanceSettings.MaximumLegthOfTimberSplitLenthen;
      MinimumLegthOfTimberSplit = instanceSettings.MinimumLegthOfTimberSplit;

      ConnectHeadersToInternalKingStuds = instanceSettings.ConnectHeadersToInternalKingStuds;
      ConnectTopSupportHeadersToInternalKingStuds = instanceSettings.ConnectTopSupportHeadersToInternalKingStuds;
      ConnectLongNoggingToInternalOpeningElement = instanceSettings.ConnectLongNoggingToInternalOpeningElement;

      SelectTopSupportConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth;
      SeparateJoinedOpeningsFmModules = instanceSettings.SeparateJoinedOpeningsFmModules;
      SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth;
      SelectHeaderConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectHeaderConfigurationByCombinedJoinedOpeningWidth;
      AllowBraceAnOpeningIntersection = instanceSettings.AllowBraceAnOpeningIntersection;

      AllowFirstLastSpacingBiggerThenStudSpacing = instanceSettings.AllowFirstLastSpacingBiggerThenStudSpacing;
      MinimalCripleCutLength = instanceSettings.MinimalCripleCutLength;
      MinimalBottomCripleCutLength = instanceSettings.MinimalBottomCripleCutLength;
      DeleteCrippleStudsIfLenthLessThenMinimal = instanceSettings.DeleteCrippleStudsIfLenthLessThenMinimal;
      // Must precede the BeamCreator assignment: AlwaysSetStartEndSlopesOnFramePlane reads
      // EnableFormulasForWoodElements, so the static switch picks up the copied formula flag.
      EnableFormulasForWoodElements = instanceSettings.EnableFormulasForWoodElements;

      ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.AlwaysGetSlopeOnFramePlane =
        AlwaysSetStartEndSlopesOnFramePlane;

      RecalculateVConnections = instanceSettings.RecalculateVConnections;

      MinimalTopTrimmerCutLength = instanceSettings.MinimalTopTrimmerCutLength;
      // Reads the source's backing field directly; this gives the same value as its property
      // getter.
      MinimalBottomTrimmerCutLength = instanceSettings.minimalBottomTrimmerCutLength;

      DeleteTrimmerStudsIfLenthLessThenMinimal = instanceSettings.DeleteTrimmerStudsIfLenthLessThenMinimal;

      CutLogEnds = instanceSettings.CutLogEnds;
      // Copies the source's effective justification, which may be Origin or Top from its
      // overrides. This instance's own getter applies its overrides again on the next read.
      ZJustification = instanceSettings.ZJustification;

      TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = instanceSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound;
      OpeningSizeLimits = instanceSettings.OpeningSizeLimits;
    }

    /// <summary>
    /// Returns the minimum length below which an element of the given stud type counts as too
    /// short. The checks run in a fixed order and the first match wins. Any type not matched, or a
    /// needed nullable that is still null (its .Value throws and the exception is caught), falls
    /// through to 0.005.
    /// </summary>
    public double GetMinimalDistanceWithDeleteSetting(StudType studType)
    {
      try
      {
        // Cripple minimums only apply while cripple deletion is on. Example: a TopCrippleStud with
        // deletion off matches none of the later branches and returns 0.005.
        if (studType == StudType.TopCrippleStud && DeleteCrippleStudsIfLenthLessThenMinimal)
        {
          return MinimalCripleCutLength.Value;
        }

        if (studType == StudType.BottomCripleStud && DeleteCrippleStudsIfLenthLessThenMinimal)
        {
          return MinimalBottomCripleCutLength.Value;
        }

        // Trimmer types use the separate trimmer deletion flag; with it off, they also end at
        // 0.005.
        if (studType == StudType.TopTrimmerStud)
        {
          if (DeleteTrimmerStudsIfLenthLessThenMinimal.Value)
          {
            return MinimalTopTrimmerCutLength.Value;
          }
        }

        // Plain TrimmerStud shares the bottom trimmer minimum.
        if (studType == StudType.BottomTrimmerStud || studType == StudType.TrimmerStud)
        {
          if (DeleteTrimmerStudsIfLenthLessThenMinimal.Value)
          {
            return MinimalBottomTrimmerCutLength.Value;
          } 
        }

        // Plates, covers and pads return MinimalPlateLength whatever the deletion flags say, which
        // is 0 unless set.
        if (StudTypeUtilities.IsTopOrBottomPlate(studType) 
          || StudTypeUtilities.IsTopCoverOrBottomPad(studType)
          )
        {
          return MinimalPlateLength;
        }

        // Studs of no type (INVALID) share the nogging minimum.
        if (studType == StudType.NoggingStud || studType == StudType.INVALID || studType == StudType.TopStud)
        {
          return MinimalNoggingCutLength.Value;
        }

        // Vertical studs and vertical noggings use MinimalStudCutLength, which Init derives from
        // the nogging minimum.
        if (studType == StudType.VerticalStud || studType == StudType.VerticalNoggingStud)
        {
          return MinimalStudCutLength.Value;
        }

      }
      catch (Exception)
      {

      }

      // Fallback for unmatched types, disabled deletion and errors alike.
      return 0.005;
    }

    /// <summary>
    /// Default ratio forwarded to GLOBAL_SETTINGS by SetSettingsToStaticFields; it is not copied
    /// per instance.
    /// </summary>
    public double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio { get; set; } = 10;

    /// <summary>
    /// Created per instance and copied by assignment in SetInstanceParameterFields.
    /// </summary>
    public ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features.NoggingToPlateLimits NoggingToPlateLimits { get; set; }
      = new NoggingToPlateLimits();

    /// <summary>
    /// Defaults to true and is copied per instance; it is not pushed to static fields here.
    /// </summary>
    public bool CutNonSteepedRidges { get; set; } = true;

    public bool TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound { get; set; } = true;
  }
}
