/*
 * Builds and holds the plate settings view models for a frame configuration and groups them into
 * two tabs. Create makes four paired view models, for top plates, top covers, bottom plates and
 * bottom pads, each with a non-sloped and a sloped child. It puts the top two kinds into one tab
 * and the bottom two into the other. GetTabs, Update and ExecuteOnRuleParameters all read the
 * fields Create sets, so Create must run first; before it, GetTabs yields two null entries and
 * Update does nothing.
 */
using System;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class PlateVmsManager
    {

        private readonly Document _doc;
        private readonly DefaultFrameInfo _frameConfiguration;

        private NonSlopedAndSlopedPlateVm _topPlateSlopedNonSlopedVm;
        private NonSlopedAndSlopedPlateVm _bottomPlateSlopedNonSlopedVm;
        private NonSlopedAndSlopedPlateVm _bottomPadSlopedNonSlopedVm;
        private NonSlopedAndSlopedPlateVm _topCoverSlopedNonSlopedVm;


        private PlatesDoubleTab _bottomPlates;
        private PlatesDoubleTab _topPlates;

        bool extendEndsIsEnabled;

        IEventAggregator _eventAggregator;

        public PlateVmsManager(Document doc, DefaultFrameInfo frameConfiguration, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _frameConfiguration = frameConfiguration;
            _doc = doc;
        }

        public void Create(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            // An exception at any step is caught and dropped, leaving the fields after it null;
            // for example, a failure while building the bottom-plate view model leaves the bottom
            // pad and both tabs unset, so GetTabs then returns nulls.
            try
            {
                // Every paired view model gets the same configuration, document, filter and event
                // aggregator, differing only in stud type.
                this._topPlateSlopedNonSlopedVm = new
                    NonSlopedAndSlopedPlateVm(StudType.TopStud, _frameConfiguration, _doc, typesFilter, _eventAggregator);
                this._topPlateSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt);

                this._topCoverSlopedNonSlopedVm = new
                    NonSlopedAndSlopedPlateVm(StudType.TopCover, _frameConfiguration, _doc, typesFilter, _eventAggregator);
                this._topCoverSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt);


                this._bottomPlateSlopedNonSlopedVm
                    = new NonSlopedAndSlopedPlateVm(StudType.BottomStud, _frameConfiguration, _doc, typesFilter, _eventAggregator);
                this._bottomPlateSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt);

                this._bottomPadSlopedNonSlopedVm
                    = new NonSlopedAndSlopedPlateVm(StudType.BottomPad, _frameConfiguration, _doc, typesFilter, _eventAggregator);
                this._bottomPadSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt);

                this._topPlates =
                    new PlatesDoubleTab(StudType.TopStud)
                    {
                        DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds", "")
                    };
                // Each tab holds a single parameter whose ValueObject is the ordered list of four
                // child view models, non-sloped before sloped and top plate before top cover.
                _topPlates.RuleParameters.Add
                    (new RuleParameterExtended()
                    {
                        ValueObject =
                        new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                        {
                            _topPlateSlopedNonSlopedVm.NonSlopedVm,
                            _topPlateSlopedNonSlopedVm.SlopedVm,
                            _topCoverSlopedNonSlopedVm.NonSlopedVm,
                            _topCoverSlopedNonSlopedVm.SlopedVm,
                        }
                    , ToolTipDescription = "TabsInTab"
                    });


                this._bottomPlates
                    = new PlatesDoubleTab(StudType.BottomStud)
                    {
                        DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds", "")
                    };

                // Same layout as the top tab, with bottom plates before bottom pads.
                _bottomPlates.RuleParameters
                    .Add(new RuleParameterExtended()
                    {
                        ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                        {
                        _bottomPlateSlopedNonSlopedVm.NonSlopedVm,
                        _bottomPlateSlopedNonSlopedVm.SlopedVm,
                        _bottomPadSlopedNonSlopedVm.NonSlopedVm,
                        _bottomPadSlopedNonSlopedVm.SlopedVm,
                        }
                    ,
                        ToolTipDescription = "TabsInTab"
                    }
                    );
            }

            catch
            { 
                
            }
        }

        public void Update()
        {
            try
            {
                // Copies edited values into each view model's custom-join parameters in this
                // order; an exception in one skips the ones after it.
                _topPlateSlopedNonSlopedVm.UpdateCustomJoinParameters();
                _bottomPlateSlopedNonSlopedVm.UpdateCustomJoinParameters();
                _bottomPadSlopedNonSlopedVm.UpdateCustomJoinParameters();
                _topCoverSlopedNonSlopedVm.UpdateCustomJoinParameters();
            }
            catch
            {
                
            }
        }

        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            // A new collection is built on each call, holding the top tab and then the bottom tab;
            // the tabs themselves are the ones Create built.
            return new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                this._topPlates,
                this._bottomPlates
            };
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        { 
            try
            {
                // Calls the action eight times in a fixed order, non-sloped then sloped for top
                // plate, top cover, bottom plate and bottom pad. A missing view model passes null
                // instead of being skipped, so the action must accept null, and an exception stops
                // the remaining calls.
                actionToExecute(this._topPlateSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(this._topPlateSlopedNonSlopedVm?.SlopedVm?.RuleParameters);

                actionToExecute(this._topCoverSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(this._topCoverSlopedNonSlopedVm?.SlopedVm?.RuleParameters);

                actionToExecute(this._bottomPlateSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(this._bottomPlateSlopedNonSlopedVm?.SlopedVm?.RuleParameters);

                actionToExecute(this._bottomPadSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(this._bottomPadSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
            }
            catch { }
        }

    }
}
