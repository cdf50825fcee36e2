/*
 * Exposes a joined opening's bottom trimmer for editing as a T-type custom join on bottom trimmer
 * studs. The base view model edits the block of the trimmer's double-position join. This class
 * adds one boolean rule parameter for the trimmer-manager option. CreateCustomJoinRuleParameters
 * builds the parameters before UpdateCustomJoinParameters reads them back. On update, the boolean
 * is written onto the joined trimmer first, and then the base writes its own values.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
  public class JoinedBottomTrimmerCustomVm : CustomJoinVmBase
  {
    /// <summary>
    /// The model whose option flag is read when parameters are built and written back on update;
    /// its DoublePositionJoin.Block is the object handed to the base.
    /// </summary>
    private readonly JoinedBottomTrimmer _joinedBottomTrimmer;
    /// <summary>
    /// Set once in the constructor; when true, the extra boolean parameter gets false as its final
    /// creation argument even if OPEN_ALL_TREE is set.
    /// </summary>
    private bool _isJoinedBottomTrimmerWindowWindow;

    /// <summary>
    /// Edits the bottom trimmer block of a joined opening (its door and window sides).
    /// </summary>
    public JoinedBottomTrimmerCustomVm(JoinedBottomTrimmer joinedBottomTrimmer, bool extendEndsEnabled, bool isInstanceConfiguration,
      TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator, bool isJoinedBottomTrimmerWindowWindow)
      : base(joinedBottomTrimmer.DoublePositionJoin.Block, extendEndsEnabled, StudType.BottomTrimmerStud, isInstanceConfiguration,
        typesFilter, doc, false, eventAggregator, connectionType: WallJoinType.T, isJoinedBottomTrimmerWindowWindow: isJoinedBottomTrimmerWindowWindow)
    {
      _joinedBottomTrimmer = joinedBottomTrimmer;
      _isJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
    }

    public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
    {
      _connectionType = WallJoinType.T;
      // The parameter name is also the lookup key in UpdateCustomJoinParameters, so both strings
      // must stay identical.
      _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString("globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow"), _joinedBottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow, GLOBAL_SETTINGS.OPEN_ALL_TREE && !_isJoinedBottomTrimmerWindowWindow));

      // Base parameters are added after the extra one and are created with false for read-only,
      // whatever isReadOnly the caller passed.
      base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
    }

    public override void UpdateCustomJoinParameters()
    {
      try
      {
        // If the lookup or conversion throws, the assignment is skipped, so the flag keeps its
        // prior value and the base update below still runs.
        _joinedBottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow = _ruleParameters.UpdateBoolean(
          "DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", _joinedBottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow);
      }
      catch { } //it is fine

      base.UpdateCustomJoinParameters();
    }
  }
}
