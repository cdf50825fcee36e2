/*
 * View models for the custom header, sill and top-support configuration tabs of an opening.
 * CustomHeaderVmBase hands its base fixed options (standard opening, wall join type F), then names
 * itself from the stud type. CreateCustomJoinRuleParameters takes two parameters from the shared
 * opening info and shows them as an extra group. UpdateCustomJoinParameters later writes their
 * boolean values back into that same opening info, so it must run after
 * CreateCustomJoinRuleParameters. HeaderSimpleAndCustomVm only sets its group name and an empty
 * parameter list for a combined header tab.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Header vm
    /// </summary>
    public class CustomHeaderVmBase : CustomJoinVmBase
    {
        /// <summary>
        /// Holds the parameter objects taken from the opening info's RuleParametersB.
        /// UpdateCustomJoinParameters reads the same objects back, so it only has values after
        /// CreateCustomJoinRuleParameters has filled this collection.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _additionalParameters =
            new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// The opening info is both where the extra parameters come from and where
        /// UpdateCustomJoinParameters stores their values.
        /// </summary>
        private DefaultOpeningFrameInfoBase _openingInfo;

        /// <summary>
        /// Konstruktor widoku wzorca zastosowanego dla pierwszego tabu układu kalulacyjnego filmu JC dla nadproża
        /// <param name="customConnection">Ostatni dostępny wzorzec</param>
        /// <param name="extendEndsIsEnabled">Warunek przendłużenia żtrzcin</param>
        /// </summary>
        public CustomHeaderVmBase(CustomConnectionBase customConnection, bool extendEndsIsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, DefaultOpeningFrameInfoBase openingInfo, IEventAggregator eventAggregator)
            : base(
                customConnection, extendEndsIsEnabled, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, FrameOpeningType.StandardOpening,
                WallJoinType.F, false)
        {
            _openingInfo = openingInfo;

            // The three stud types below each add a localized caption after "Custom ". Any other
            // stud type keeps just "Custom " and leaves GroupName as the base set it.
            DisplayName = "Custom ";
            if (StudsType == StudType.HeaderStud)
            {
                GroupName = "Header";
                DisplayName = DisplayName + FramingLocalizationUtils.GetString("globalCaptionHeader", "");
            }

            if (StudsType == StudType.SillStud)
            {
                GroupName = "Sill";
                DisplayName = DisplayName + FramingLocalizationUtils.GetString("globalCaptionSill", "");
            }

            if (StudsType == StudType.TopSupportHeaderStud)
            {
                GroupName = "SupportHeaderStud";
                DisplayName = DisplayName + FramingLocalizationUtils.GetString("globalCaptionTopSupport", "");
            }
        }

        /// <summary>
        /// Tworzy reguły parametrów dla widowku
        /// <param name="beamCache">Kolekcja wszystkich rodzin typów łat użytych do parametrów</param>
        /// <param name="ct">Typ konfiguracji</param>
        /// <param name="mt">The mt.</param>
        /// <param name="isReadOnly">Jeśli ustawione na prawdę wartości są niedostępne do modyfikacji</param>
        /// </summary>
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            // Errors in building the extra group are ignored, so the base parameters are still
            // created.
            try
            {
                if (StudsType == StudType.SillStud)
                {
                    RuleParameterExtended rulGroup = new RuleParameterExtended()
                    {
                        ToolTipDescription = "Black",
                        Name = "additionalParametersGroup",
                        Caption = @"Additional Parameters",
                        ValueObject = _additionalParameters,
                    };

                    // The group is added before it is filled. Its ValueObject points to the
                    // collection itself, so items added next show up inside the group.
                    RuleParameters.Add(rulGroup);

                    _additionalParameters.Add(_openingInfo.RuleParametersB.FindParameter("openingSillRotateByRule"));
                    _additionalParameters.Add(_openingInfo.RuleParametersB.FindParameter("openingSillIsSkylightLikeRule"));
                }
                if (StudsType == StudType.HeaderStud)
                {
                    // Unlike the sill group, the header group is only visible when
                    // GLOBAL_STATE.IsFloorRoof() holds.
                    RuleParameterExtended rulGroup = new RuleParameterExtended()
                    {
                        IsVisible = GLOBAL_STATE.IsFloorRoof(),
                        ToolTipDescription = "Black",
                        Name = "additionalParametersGroup",
                        Caption = @"Additional Parameters",
                        ValueObject = _additionalParameters,
                    };
                    
                    RuleParameters.Add(rulGroup);

                    _additionalParameters.Add(_openingInfo.RuleParametersB.FindParameter("openingHeaderRotateByRule"));
                    _additionalParameters.Add(_openingInfo.RuleParametersB.FindParameter("openingHeaderIsSkylightLikeRule"));
                }
            }
            catch {}

            // The base call is always made with true for read-only, whatever isReadOnly holds.
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
        }

        public override void UpdateCustomJoinParameters()
        {
            try
            {
                // The parameter named "...RotateByRule" feeds the RotateBySlope property, and
                // "...IsSkylightLikeRule" feeds IsSkylightLike.
                if (StudsType == StudType.SillStud)
                {
                    _openingInfo.SillIsSkylightLike =
                        _additionalParameters.FindParameter("openingSillIsSkylightLikeRule").GetValueBoolean();

                    _openingInfo.SillRotateBySlope =
                        _additionalParameters.FindParameter("openingSillRotateByRule").GetValueBoolean();
                }

                if (StudsType == StudType.HeaderStud)
                {
                    _openingInfo.HeaderIsSkylightLike =
                        _additionalParameters.FindParameter("openingHeaderIsSkylightLikeRule").GetValueBoolean();

                    _openingInfo.HeaderRotateBySlope =
                        _additionalParameters.FindParameter("openingHeaderRotateByRule").GetValueBoolean();
                }
            }
            catch {}

            // The base update runs even if reading the extra parameters threw.
            base.UpdateCustomJoinParameters();
        }
    }

    /// <summary>
    /// Vm for combined header custom and simple rule configurations.
    /// </summary>
    public class HeaderSimpleAndCustomVm : DoubleTabOpeningRuleParameterProviderBase
    {
        /// <summary>
        /// The group name is "Header" unless the stud type is TopSupportHeaderStud. RuleParameters
        /// starts empty for the caller to fill.
        /// </summary>
        public HeaderSimpleAndCustomVm(StudType studType)
        {
            IsVisible = true;

            StudsType = studType;

            GroupName = "Header";
            if (StudsType == StudType.TopSupportHeaderStud)
            {
                GroupName = "SupportHeaderStud";
            }

            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }
    }
}
