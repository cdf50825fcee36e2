/*
 * Builds and keeps the view models for the custom configurations of a joined trimmer between two
 * openings. CreateJoinedTrimmerRuleParameters makes four CustomJoinedTrimmerVM objects (left,
 * middle, right and rotated center), each from a custom type of the JoinedTrimmer, and creates
 * their rule parameters. It stores them in one list and subscribes to an event that applies one
 * serialized type to every stored view model. UpdateFromRuleParameters then pushes each view
 * model's edited parameters back, so it depends on CreateJoinedTrimmerRuleParameters having run
 * first.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Manage view models of joined trimmer custom configurations
    /// </summary>
    public class JoindeOpeningVmsManager
    {
        /// <summary>
        /// The list is filled in the order left, middle, right, center. Each call to
        /// CreateJoinedTrimmerRuleParameters appends four more.
        /// </summary>
        private readonly List<CustomJoinedTrimmerVM> _trimmerVms = new List<CustomJoinedTrimmerVM>();

        public CustomJoinedTrimmerVM Left;
        public CustomJoinedTrimmerVM Right;
        public CustomJoinedTrimmerVM Center;
        public CustomJoinedTrimmerVM Middle;

        private readonly IEventAggregator _eventAggregator;

        public JoindeOpeningVmsManager(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Gets or sets the top cripple rule paramterss.
        /// </summary>
        /// <value>
        /// The top cripple.
        /// </value>
        public CustomTopCrippleVm TopCripple { get; set; }

        /// <summary>
        /// Creates rule parameters for joined trimmer VMs.
        /// </summary>
        /// <param name="trimmer">The trimmer data mode.</param>
        /// <param name="ct">The ct.</param>
        /// <param name="mt">The mt.</param>
        /// <param name="beamCache">The beam cache.</param>
        /// <param name="doc">The document.</param>
        /// <param name="typesFilter">The types filter.</param>
        /// <param name="extendEndsEnabled">if set to <c>true</c> [extend ends enabled].</param>
        /// <param name="joinType">Type of the join.</param>
        public void CreateJoinedTrimmerRuleParameters(JoinedTrimmer trimmer, ConfigurationType ct,
            StructuralMaterialType mt, BeamTypesCahce beamCache, Document doc, TypesFilter typesFilter,
            bool extendEndsEnabled, OpeningOpeningJoinType joinType)
        {
            //patterns control configuration views
            CustomJoinedTrimmerVM tml = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerLeft", ""), trimmer, trimmer.LeftCustom.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);

            // The middle view model uses CenterCustom, while tmCenter below uses
            // CenterCustomRotated. All four take their CustomTypeLeft.
            CustomJoinedTrimmerVM tmc = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerMiddle", ""), trimmer, trimmer.CenterCustom.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);

            CustomJoinedTrimmerVM tmr = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerRight", ""), trimmer, trimmer.RightCustom.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);

            CustomJoinedTrimmerVM tmCenter = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerCenter", ""), trimmer, trimmer.CenterCustomRotated.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);

            // Only for door-to-window joins are the left and right captions replaced. These
            // captions come from Ac.Mui.Localization, not FramingLocalizationUtils. The middle and
            // center captions stay as they are.
            if (joinType == OpeningOpeningJoinType.DoorToWindow)
            {
                tml.DisplayName = Ac.Mui.Localization.GetString("globalCaptionJoinedTrimmerLeftWindowDoor");
                tmr.DisplayName = Ac.Mui.Localization.GetString("globalCaptionJoinedTrimmerRightWindowDoor");
            }
            

            // Unlike CustomHeaderVmBase, these calls pass false for isReadOnly.
            tml.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            tmc.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            tmr.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            tmCenter.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);

            // add trimmer configuration rules to configuration stack
            _trimmerVms.Add(tml);
            _trimmerVms.Add(tmc);
            _trimmerVms.Add(tmr);
            _trimmerVms.Add(tmCenter);

            // The subscription is made after the four view models are in the list, so a published
            // type reaches all of them.
            _eventAggregator.GetEvent<SetTypeForAllJoinedTrimmersEvent>().Subscribe(SetTypeForAllTrimmers);
        }

        public List<CustomJoinedTrimmerVM> GeTrimmerVms()
        {
            return _trimmerVms;
        }

        /// <summary>
        /// Forwards the chosen type to each stored view model in list order. An exception from one
        /// stops the loop for the rest and is then ignored.
        /// </summary>
        public void SetTypeForAllTrimmers(SerializedTypeByDepth trimmerItem)
        {
            try
            {
                GeTrimmerVms().ForEach(trimmerVm => trimmerVm.SetTypeForAllTrimmers(trimmerItem));
            }
            catch {}
        }

        /// <summary>
        /// Updates rule parameters of joined trimmer VMs.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            // There is no try/catch here, so an exception from any view model reaches the caller.
            // If the list is still empty, nothing happens.
            GeTrimmerVms().ForEach(trimmerVm => trimmerVm.UpdateCustomJoinParameters());
        }
    }
}
