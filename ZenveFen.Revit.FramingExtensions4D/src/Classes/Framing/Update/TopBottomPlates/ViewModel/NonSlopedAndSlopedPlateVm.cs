/*
 * Builds two PlateBlockVm instances for one plate type, one from the non-sloped settings and one
 * from the sloped settings, plus a boolean parameter that marks them as symmetrical.
 * CreateRuleParameters must run first: it creates both view models, then inserts the symmetry
 * parameter into NonSlopedVm and applies visibility and names. Later edits to that parameter reach
 * Sync through the subscribed handler. UpdateCustomJoinParameters writes both view models back,
 * then stores the symmetry flag in the shared DefaultFrameInfo and, when the flag is true,
 * replaces the sloped settings with an XML clone of the non-sloped ones.
 */
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using Autodesk.Revit.DB;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
   public class NonSlopedAndSlopedPlateVm
      {

      /// <summary>
      /// Shared configuration that supplies the settings pair for each plate type and receives the
      /// symmetry flag and cloned settings on update.
      /// </summary>
      private readonly DefaultFrameInfo _frameConfiguration;

      private readonly Document _doc;
      /// <summary>
      /// Passed to every PlateBlockVmFactory.Create call; this class never assigns it, so it keeps
      /// its default false.
      /// </summary>
      private bool extendEndsIsEnabled;
      private readonly TypesFilter _typesFilter;

      /// <summary>
      /// Chooses which settings pair and which symmetry flag of the configuration this instance
      /// reads and writes.
      /// </summary>
      private readonly StudType _plateType;

      private IEventAggregator _eventAggregator;

      /// <summary>
      /// Null until CreateRuleParameters runs; after that, index 0 of its RuleParameters holds the
      /// symmetry parameter.
      /// </summary>
      public  PlateBlockVm NonSlopedVm { get; set; }
      public PlateBlockVm SlopedVm { get; set; }

      public NonSlopedAndSlopedPlateVm(StudType plateType, DefaultFrameInfo frameConfiguration, Document doc, TypesFilter typesFilter, IEventAggregator eventAggregator)
         {
         _eventAggregator = eventAggregator;
         _plateType = plateType;

         _typesFilter = typesFilter;
         _frameConfiguration = frameConfiguration;
         _doc = doc;
         }


      /// <summary>
      /// Only reapplies visibility and display names; the configuration is written later, in
      /// UpdateCustomJoinParameters.
      /// </summary>
      public void Sync(bool areSymmetrical)
         {
         SetVisibilityAndNames(areSymmetrical);
         }

      /// <summary>
      /// Needs NonSlopedVm set. SlopedVm is null-checked for visibility only, and the
      /// non-symmetrical branch dereferences it directly.
      /// </summary>
      private void SetVisibilityAndNames(bool areSymmetrical)
         {
         if (SlopedVm != null)
            SlopedVm.IsVisible = !areSymmetrical;
         if (areSymmetrical)
            {
            // Names are always built with the Wood configuration and material, not the ct and mt
            // given to CreateRuleParameters.
            NonSlopedVm.DisplayName=	StudTypeUtilities.GetEnumName(_plateType, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood,
           StructuralMaterialType.Wood);
            }
         else
            {
            NonSlopedVm.DisplayName = StudTypeUtilities.GetEnumName(_plateType, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood,
           StructuralMaterialType.Wood, "NonSlopedPlate");
            SlopedVm.DisplayName = StudTypeUtilities.GetEnumName(_plateType, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood,
              StructuralMaterialType.Wood, "SlopedPlate");
            // TAG is assigned only in this branch; the symmetrical branch leaves any earlier TAG
            // in place.
            NonSlopedVm.TAG = "CustomDisplayName";
            SlopedVm.TAG = "CustomDisplayName";
            }
         }

      private void PlatesAreSymmetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
         // Fires on any property change of the parameter; when the sender is not a
         // RuleParameterExtended or its boolean is null, nothing happens.
         bool? areEquals = (sender as RuleParameterExtended)?.GetValueBoolean();
         if (areEquals != null)
            Sync((bool)areEquals);

         }

      /// <summary>
      /// Order matters: the view models must exist before the symmetry parameter is inserted into
      /// NonSlopedVm.RuleParameters.
      /// </summary>
      public void CreateRuleParameters(BeamTypesCahce beamCache,ConfigurationType ct, StructuralMaterialType mt)
         {
         CreateSlopedNonSlopedVms(beamCache,ct,mt);
         CreateSlopedNonSlopedSymmetricalParameter();
         }

      private void CreateSlopedNonSlopedSymmetricalParameter()
         {
         // The initial flag comes from the configuration entry that matches _plateType.
         var areSymmetrical = PlatesDifferentBlocksHelper.IsPlatesSymmetrical(_frameConfiguration,_plateType);

       // The name "SlopedAndNonSlopedPlateAreSymmetrical" must match the key read back in
       // UpdateSlopedNonSlopedSymmetricalParameter.
       RuleParameterExtended rpSymmetrical = RuleParameterExtended.CreateBooleanParameter("SlopedAndNonSlopedPlateAreSymmetrical", FramingLocalizationUtils.GetString("globalCaptionSlopedAndNonSlopedPlatesAreSymmetrical"), areSymmetrical, true);
         // Subscribes through EventHandlerUtils.MakeWeakSpecial, passing a lambda that can detach
         // the handler from rpSymmetrical.
         rpSymmetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PlatesAreSymmetricalChanged,
         h => rpSymmetrical.PropertyChanged -= h);
         // Inserted at index 0 so the toggle comes before the plate's own parameters.
         this.NonSlopedVm.RuleParameters.Insert(0, rpSymmetrical);
         // Called directly because PropertyChanged does not fire for the starting value.
         SetVisibilityAndNames(areSymmetrical);
         
         }

      /// <summary>
      /// Each case pairs the matching non-sloped and sloped settings; for example, BottomPad uses
      /// BottomPadSettings and SlopedBottomPadSettings.
      /// </summary>
      private void CreateSlopedNonSlopedVms(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
         {

         switch (_plateType)
            {
            case StudType.BottomStud:
            NonSlopedVm = PlateBlockVmFactory.Create(StudType.BottomStud, _frameConfiguration.BottomPlateSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
            SlopedVm = PlateBlockVmFactory.Create(StudType.BottomStud, _frameConfiguration.SlopedBottomPlateSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
               break;
            case StudType.TopCover:
            NonSlopedVm = PlateBlockVmFactory.Create(StudType.TopCover, _frameConfiguration.TopCoverSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
            SlopedVm = PlateBlockVmFactory.Create(StudType.TopCover, _frameConfiguration.SlopedTopCoverSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
               break;

            case StudType.BottomPad:
            NonSlopedVm = PlateBlockVmFactory.Create(StudType.BottomPad, _frameConfiguration.BottomPadSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
            SlopedVm = PlateBlockVmFactory.Create(StudType.BottomPad, _frameConfiguration.SlopedBottomPadSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
               break;
            case StudType.TopStud:
            // Any plate type not listed falls through to the top plate settings.
            default:
            NonSlopedVm = PlateBlockVmFactory.Create(StudType.TopStud, _frameConfiguration.TopPlateSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
            SlopedVm = PlateBlockVmFactory.Create(StudType.TopStud, _frameConfiguration.SlopedTopPlateSettings, _doc, _typesFilter,extendEndsIsEnabled,true,_eventAggregator);
               break;
            }
         // Both view models build their parameters from the same cache, configuration type and
         // material.
         NonSlopedVm.CreateRuleParameters(beamCache, ct, mt);
         SlopedVm.CreateRuleParameters(beamCache, ct, mt);
         }


      /// <summary>
      /// The view models write their values first, so the clone made afterwards copies the
      /// already-updated non-sloped settings.
      /// </summary>
      public void UpdateCustomJoinParameters()
         {
         NonSlopedVm.UpdateFromRuleParameters();
         SlopedVm .UpdateFromRuleParameters();
         UpdateSlopedNonSlopedSymmetricalParameter();
         }

      private void UpdateSlopedNonSlopedSymmetricalParameter()
         {
         // Unlike the creation switch, this one has no default, so a plate type outside these four
         // cases leaves the configuration unchanged.
         switch (_plateType)
            {
            case StudType.BottomStud:
           // Reads the toggle by name, passing the current flag. When the flag is true, the sloped
           // settings are overwritten by an XML clone of the non-sloped settings, which discards
           // what SlopedVm just wrote.
           _frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical =NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical", _frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical);
                if (_frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical)
               _frameConfiguration.SlopedBottomPlateSettings = _frameConfiguration.BottomPlateSettings.CloneXML();
               break;
            case StudType.TopCover:
           _frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical = NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical", _frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical);
                if (_frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical)
               _frameConfiguration.SlopedTopCoverSettings = _frameConfiguration.TopCoverSettings.CloneXML();
               break;

            case StudType.BottomPad:
          _frameConfiguration.SlopedAndNonSlopedBottomPadsAreSymmetrical = NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical", _frameConfiguration.SlopedAndNonSlopedBottomPadsAreSymmetrical);
               if (_frameConfiguration.SlopedAndNonSlopedBottomPadsAreSymmetrical)
               _frameConfiguration.SlopedBottomPadSettings = _frameConfiguration.BottomPadSettings.CloneXML();
               break;
            case StudType.TopStud:
           _frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical =NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical", _frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical);
                if (_frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical)
               _frameConfiguration.SlopedTopPlateSettings = _frameConfiguration.TopPlateSettings.CloneXML();
               break;
            }
         
         }

      }
   }
