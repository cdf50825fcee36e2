/*
 * Builds a default measurement configuration: a fixed set of rules keyed by category or group,
 * each tied to the view types it may be used in. The constructor stores a rule-name provider and
 * fills four view-type arrays through Initialize, which Create then hands to each rule it makes.
 * Create also sets grid and level details to measure at the location line, then renames every rule
 * through the provider before returning. The static helpers give other code the same view sets, a
 * rebar rule and the category whose parameters an uncategorized rule borrows.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.ConfigurationProviders;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Builds the default MeasureConfiguration: one rule per element category or group, each
    /// limited to the view types in which it applies.
    /// </summary>
    public class DefaultMeasureConfigurationFactory : IFactory<MeasureConfiguration, string>
    {
        /// <summary>
        /// Family-instance categories handled by smart dimensions; the list is static and mutable,
        /// so changes affect every user.
        /// </summary>
        public static List<BuiltInCategory> SmartDimensionsFamilyInstaceCategories = new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming,
                                                                                                                                  BuiltInCategory.OST_Windows, BuiltInCategory.OST_Doors, BuiltInCategory.OST_StructuralFoundation,
                                                                                                                                  BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructConnections,
                                                                                                                                  BuiltInCategory.OST_DuctFitting, BuiltInCategory.OST_PipeFitting,
                                                                                                                                  BuiltInCategory.OST_ConduitFitting, BuiltInCategory.OST_CableTrayFitting };

        /// <summary>
        /// Called once per rule at the end of Create; whatever it returns becomes that rule's final
        /// Name.
        /// </summary>
        private IValueProvider<MeasureRule, string> _measureRuleNameProvider;
        /// <summary>
        /// These four arrays are set only in Initialize, and every rule of the matching kind built
        /// by one Create call receives the same array instance.
        /// </summary>
        private ElementViewType[] _pointBasedDetailsAvailableViews;
        private ElementViewType[] _standardAvailableViews;
        private ElementViewType[] _pointBasedElementsAvailableViews;
        private ElementViewType[] _partAvailableViews;

        /// <summary>
        /// Chains to the provider constructor, so Initialize runs on this path as well.
        /// </summary>
        public DefaultMeasureConfigurationFactory(Document document) : this(new ByCategoryMeasureRuleNameProvider(document))
        {           
        }

        public DefaultMeasureConfigurationFactory(IValueProvider<MeasureRule, string> measureRuleNameProvider)
        {
            _measureRuleNameProvider = measureRuleNameProvider;
            // Fills the view arrays that Create uses; without this, each rule would receive null
            // views.
            Initialize();
        }

        /// <summary>
        /// Each call builds new MeasureRule objects, and name sets only the configuration's Name.
        /// The list holds 28 rules: three structural framing, three point-and-face detail, and one
        /// for each other entry. "Parts" and "Part Openings" share a category and differ only in
        /// GroupId -99.
        /// </summary>
        public virtual MeasureConfiguration Create(string name)
        {
            // Grids and levels share GroupId 5 but have different categories, and like other
            // point-based elements they are limited to section views.
            var gridRule = new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Grids", Category = -2000220, GroupId = 5 };
            var levelRule = new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Levels", Category = -2000240, GroupId = 5 };
            // Grids and levels are measured at their location line on every axis.
            InitializeLineMeasureRule(gridRule);
            // This only changes the MeasureDetails that the MeasureRule constructor already
            // created; if there are none, the rule is left as built.
            InitializeLineMeasureRule(levelRule);

            var config = new MeasureConfiguration
            {
                Name = name,
                Rules = new List<MeasureRule>()
                {
                    new MeasureRule(_standardAvailableViews) { Name = "Structural Framing", Category = -2001320 },
                    new MeasureRule(_standardAvailableViews) { Name = "Structural Framing", Category = -2001320 },
                    new MeasureRule(_standardAvailableViews) { Name = "Structural Framing", Category = -2001320 },
                    GetPointAndFaceBasedDetailDim1(),
                    GetPointAndFaceBasedDetailDim2(),
                    GetPointAndFaceBasedDetailDim3(),
                    new MeasureRule(_pointBasedDetailsAvailableViews) { Name = "Hosted Point Based Details", GroupId = 3, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Point Based Elements", GroupId = 2, IsPointBased = true },
                    new MeasureRule(_standardAvailableViews) { Name = "Walls", Category = -2000011 },
                    new MeasureRule(_partAvailableViews) { Name = "Parts", Category = -2000269, IsPointBased = true },
                    new MeasureRule(_partAvailableViews) { Name = "Part Openings", Category = -2000269, IsPointBased = true, GroupId = -99 },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Windows", Category = -2000014, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Doors", Category = -2000023, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Columns", GroupId = 4, IsPointBased = true },                    
                    new MeasureRule(_standardAvailableViews) { Name = "Duct Curves", Category = -2008000 },
                    new MeasureRule(_standardAvailableViews) { Name = "Pipe Curves", Category = -2008044 },
                    new MeasureRule(_standardAvailableViews) { Name = "Cable Trays", Category = -2008130 },
                    new MeasureRule(_standardAvailableViews) { Name = "Conduits", Category = -2008132 },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Duct Fittings", Category = -2008010, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Pipe Fittings", Category = -2008049, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Conduit Fittings", Category = -2008128, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Cable Tray Fittings", Category = -2008126, IsPointBased = true },
                    new MeasureRule(_pointBasedElementsAvailableViews) { Name = "Structural Foundations", Category = -2001300, IsPointBased = true},
                    new MeasureRule(_standardAvailableViews) { Name = "Floors", Category = -2000032 },
                    gridRule,
                    levelRule,
                    new MeasureRule(_standardAvailableViews) { Name = "Line Based Elements", GroupId = 6 },
                    GetRebarRule(),
                }
            };

            // Overwrites every literal Name above with the provider's value, so those literals
            // serve only as input to the provider.
            InitializeMeasureRulesNameByProvider(config);
            // The caller therefore sees provider-supplied names, not the literals written in the
            // list above.
            return config;
        }

        /// <summary>
        /// Same settings as Dim1 and Dim3; each call returns a new instance.
        /// </summary>
        protected MeasureRule GetPointAndFaceBasedDetailDim2()
        {
            return new MeasureRule(_pointBasedDetailsAvailableViews) { Name = "Point & Face Based Details", GroupId = 1, IsPointBased = true };
        }

        protected MeasureRule GetPointAndFaceBasedDetailDim3()
        {
            return new MeasureRule(_pointBasedDetailsAvailableViews) { Name = "Point & Face Based Details", GroupId = 1, IsPointBased = true };
        }

        /// <summary>
        /// The three Dim methods return identical settings but separate objects, so the
        /// configuration holds three distinct point-and-face rules.
        /// </summary>
        protected MeasureRule GetPointAndFaceBasedDetailDim1()
        {
            return new MeasureRule(_pointBasedDetailsAvailableViews) { Name = "Point & Face Based Details", GroupId = 1, IsPointBased = true };
        }     

        /// <summary>
        /// Uses the standard view set, so rebar gets the same four view types as walls or floors.
        /// </summary>
        protected MeasureRule GetRebarRule()
        {
            return GetRebarRule(_standardAvailableViews);
        }

        /// <summary>
        /// Static so callers without a factory instance can build a rebar rule with their own view
        /// set; its "Rebar" name stays unless the rule is later passed to
        /// InitializeMeasureRulesNameByProvider.
        /// </summary>
        public static MeasureRule GetRebarRule(IEnumerable<ElementViewType> availableViews)
        {
            return new MeasureRule(availableViews) { Name = "Rebar", Category = -2009000 };
        }

        /// <summary>
        /// Uncategorized rules borrow a real category's parameters: group 6 uses structural
        /// framing, point-and-face rules use -2009030, and all others keep their own category.
        /// </summary>
        public static int GetCategoryForParametersWhenCategoryInvalid(MeasureRule rule)
        {
            // GroupId 6 is checked first, so a line-based rule gets the framing category even if
            // it would also pass the point-and-face check.
            if(rule.GroupId == 6)//Line-based element has to have same parameters Line-based family in 'Structural Frame' category
            {
                return -2001320;
            }
            if(rule.IsPointFaceBasedRule())
            {
                return -2009030;
            }

            // For example, the "Walls" rule falls through both checks and returns its own
            // -2000011.
            return rule.Category;
        }

        /// <summary>
        /// Protected so a derived factory can reuse it after building its own rule list; mutates
        /// the rules in place.
        /// </summary>
        protected void InitializeMeasureRulesNameByProvider(MeasureConfiguration configuration)
        {
            foreach (var rule in configuration.Rules)
            {
                // The whole rule is passed, so the provider can use Category, GroupId or the
                // literal Name to choose the result.
                rule.Name = _measureRuleNameProvider.Provide(rule);
            }
        } 

        private void InitializeLineMeasureRule(MeasureRule rule)
        {
            // All three axes are switched together, so horizontal, vertical and length
            // measurements of one detail stay consistent.
            foreach (var measureDetails in rule.MeasureDetails)
            {
                measureDetails.HorizontalDetails.MeasurementsSide = MeasureSide.LocationLine;
                measureDetails.VerticalDetails.MeasurementsSide = MeasureSide.LocationLine;
                measureDetails.LengthDetails.MeasurementsSide = MeasureSide.LocationLine;                                                              
            }
        }

        /// <summary>
        /// Must run before Create; the constructor guarantees this, since the fields are otherwise
        /// never assigned.
        /// </summary>
        private void Initialize()
        {
            // The static helpers return a fresh array on each call, so these fields are not shared
            // with other callers of those helpers.
            _pointBasedDetailsAvailableViews = GetPointBasedDetailsAvailableViews();
            _standardAvailableViews = GetStandardAvailableViews();
            // Point-based elements are measured only in section views.
            _pointBasedElementsAvailableViews = new ElementViewType[] { ElementViewType.Section };
            // Parts are measured in horizontal and section views only, fewer than the standard
            // set.
            _partAvailableViews = new ElementViewType[] { ElementViewType.Horizontal, ElementViewType.Section };
        }

        public static ElementViewType[] GetPointBasedDetailsAvailableViews()
        {
            // Point-based details and standard rules allow the same four view types in a different
            // order; change the order only if nothing depends on it.
            return new ElementViewType[] { ElementViewType.Section, ElementViewType.Horizontal, ElementViewType.Vertical, ElementViewType.Diagonal };
        }

        /// <summary>
        /// Public and static so other code can get the same standard set; each call returns a new
        /// array, so a caller changing it affects no rule made here.
        /// </summary>
        public static ElementViewType[] GetStandardAvailableViews()
        {
            return new ElementViewType[] { ElementViewType.Horizontal, ElementViewType.Vertical, ElementViewType.Section, ElementViewType.Diagonal };
        }
    }
}
