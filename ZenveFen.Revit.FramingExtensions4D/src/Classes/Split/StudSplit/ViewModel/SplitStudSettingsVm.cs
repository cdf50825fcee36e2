/*
 * Turns a StudSplitSettings object into an editable list of RuleParameterExtended rows and writes
 * the edited values back. The constructor only stores the settings, a tab caption and a callback.
 * CreateRuleParameters builds the rows and must run before UpdateFromRuleParameters, because
 * RuleParameters stays null until then. The two methods are linked only by row names such as
 * "ruleArraySpacing", so a row renamed in one place must be renamed in the other.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using ZenveFen.Global;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
    public class SplitStudSettingsVm : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
      


        public event PropertyChangedEventHandler PropertyChanged;

        public string TAG { get; set; }
        public string GroupName { get; set; }
        public string DisplayName { get; set; }
        public bool IsVisible { get; set; }

        public StudType StudsType { get; set; }
        
        /// <summary>
        /// Source of every row's starting value, and the target that UpdateFromRuleParameters
        /// assigns the edited values to.
        /// </summary>
        private StudSplitSettings _base;

        /// <summary>
        /// Null until CreateRuleParameters runs; each call to that method replaces it with a new
        /// collection.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        private Document _doc;
        private string _tabCaption;
        private Action<bool> _enableOkButton;

        /// <summary>
        /// Builds no rows; the caller must call CreateRuleParameters with a document before the
        /// rows can be shown or read.
        /// </summary>
        public SplitStudSettingsVm(StudSplitSettings splitSettigns, string tabCaption, Action<bool> enableOkButton)
        {
            _enableOkButton = enableOkButton;
            _tabCaption = tabCaption;
            _base = splitSettigns;
            IsVisible = true;
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }


        /// <summary>
        /// Final row order, traced below: direction, offset, split by slope, spacer, offset from
        /// selected element, pick element, spacer, spacing, number, minimal distance of last split.
        /// </summary>
        public void CreateRuleParameters(Document doc, FormShowReason showReason)
        {
            _doc = doc;
            string validationErrorMessageOcurante =""; 

            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

            // With weak events the handler is wrapped, and the wrapper is given a delegate that
            // removes it from the collection's PropertyChanged; otherwise PropertyChangedMy is
            // attached directly.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy,
                        h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // The direction is held as the enum member's name, and each choice is keyed by that
            // name with a localized caption, so GetCurrentArrayDirection can parse it back with
            // Enum.Parse.
            RuleParameterExtended ruleArrayDirection = new RuleParameterExtended()
            {
                Name = "ruleArrayDirection", Caption = _tabCaption,
                ValueString =
                    Enum.GetName(typeof(ArrayFromTopBottom), _base.ArrayDirection)
            };
            ruleArrayDirection.SetDataType(typeof(string));

            ruleArrayDirection.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ArrayFromTopBottom.FromBottom),
                FramingLocalizationUtils.GetString("globalCaptionCrippleSpacingFromStart"), "");
            ruleArrayDirection.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ArrayFromTopBottom.FromTop),
                FramingLocalizationUtils.GetString("globalCaptionOffsetFromEnd"), "");
            _ruleParameters.Add(ruleArrayDirection);

            // Length row named "ruleArrayOffset", seeded from _base.Offset; GetStartEndOffset
            // reads it back by that name.
            var ruleOffsetFromEnd = new RuleParameterExtended(doc, "ruleArrayOffset",
                FramingLocalizationUtils.GetString("globalCaptonOffset"),
                UnitType.UT_Length, _base.Offset, validationErrorMessageOcurante, true)
            {
                ValidationCallback = Validator.ValidateDouble
            };
            _ruleParameters.Add(ruleOffsetFromEnd);

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleSplitBySlope",
                FramingLocalizationUtils.GetString("globalCaptionSplitBySlope"), _base.SplitBySlope,
                GLOBAL_STATE.IsRoof()));

            // Spacing row; the inserts below use its index as their anchor, so it must be in the
            // list before them.
            var ruleArraySpacing = new RuleParameterExtended(doc, "ruleArraySpacing", Localization.GetString("globalCaptionSpacing"),
                UnitType.UT_Length, _base.Spacing, validationErrorMessageOcurante, true)
            {
                ValidationCallback = Validator.ValidateDouble
            };
            _ruleParameters.Add(ruleArraySpacing);

            _ruleParameters.Add(RuleParameterExtended.CreateIntParameter("ruleArrayNumber",
                Localization.GetString("globalCaptionNumber"), _base.Number));

            
            // Any exception while building or inserting the extra rows is swallowed. The list then
            // keeps the five rows added above plus whatever inserts already succeeded.
            try
            {
                // A two-space Label row used as a visual spacer; its name is prefixed with
                // GroupName, which is empty unless the caller set it first.
                var ruleEmpty = new RuleParameterExtended()
                {
                    Name = GroupName + "ruleEmpty",
                    Caption = "",
                };
                ruleEmpty.SetDataType(typeof(Label));
                ruleEmpty.ValueString = "  ";

                // Row for the pick-element command; only its captions are set here.
                var offsetFromElementRule = new RuleParameterExtendedWithCommand()
                {
                    Name = "pickElementToOffsetFrom",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                    CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement") 
                };

                var ruleOffsetFromSelectedElement = new RuleParameterExtended(doc, "offsetFromSelectedElementRule",
                    Localization.GetString("globalCaptionOffsetFromSelectedElement"),
                    UnitType.UT_Length, _base.OffsetFromSelectedElement, validationErrorMessageOcurante, true)
                {
                    ValidationCallback = Validator.ValidateDouble

                };


              

                var ruleMinimalDistanceOfLastSplit = new RuleParameterExtended(doc, "minimalDistaceOfLastSplitRule",
                    Localization.GetString("globalCaptionMinimalLengthOfLastElement"),
                    UnitType.UT_Length, _base.MinimalDistanceOfLastSplit, validationErrorMessageOcurante, true)
                {
                    ValidationCallback = Validator.ValidateDouble
                };


                // Each insert looks up the spacing row's index again and puts the new row directly
                // before it, so later inserts land below earlier ones. Spacing starts at index 3:
                // the spacer goes to 3, the offset row to 4, the pick row to 5 and the second
                // spacer to 6, which leaves spacing at 7. The same spacer instance appears twice
                // in the list.
                _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing"), ruleEmpty);
                _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing"), ruleOffsetFromSelectedElement);
                _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing"), offsetFromElementRule);
                _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing"), ruleEmpty);

                // Appended after the number row, so it ends up last.
                _ruleParameters.Add(ruleMinimalDistanceOfLastSplit);
                ruleMinimalDistanceOfLastSplit.ValidationCallback = Validator.ValidateDouble;
                ruleOffsetFromEnd.ValidationCallback = Validator.ValidateDouble;
                ruleArraySpacing.ValidationCallback = Validator.ValidateDouble;
            }
            catch
            { }

            
            PropertyChangedMy(ruleArrayDirection, null);
        }


        /// <summary>
        /// Reads each row by name and assigns it to _base in this order. Because the catch is
        /// empty, an exception part way through keeps the fields already assigned and skips the
        /// rest. That exception could come from a missing row or an unparsable direction, so
        /// ArrayDirection, which is read last, is the first value lost.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            try
            {
                _base.OffsetFromSelectedElement =
                    RuleParameters.FindParameter("offsetFromSelectedElementRule")
                       .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                            _base.OffsetFromSelectedElement);

                _base.MinimalDistanceOfLastSplit = GetMinimalDistanceOfLastElement(doc);
                _base.Spacing = GetSpacing(doc);
                _base.Offset = GetStartEndOffset(doc);
                _base.SplitBySlope = RuleParameters.UpdateBoolean("ruleSplitBySlope", _base.SplitBySlope);
                _base.Number = _ruleParameters.FindParameter("ruleArrayNumber").GetValueInteger(_base.Number);
                _base.ArrayDirection = GetCurrentArrayDirection();                       
            }
            catch
            { }

        }
        


        
        /// <summary>
        /// Reads the minimal-distance row as a length, passing the current _base value as the extra
        /// argument; the row name must match the misspelled name used when the row was created.
        /// </summary>
        private double GetMinimalDistanceOfLastElement(Document doc)
        {

            return RuleParameters.FindParameter("minimalDistaceOfLastSplitRule")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MinimalDistanceOfLastSplit);
        }

        /// <summary>
        /// Same pattern for the spacing row, passing _base.Spacing.
        /// </summary>
        private double GetSpacing(Document doc)
        {

            return _ruleParameters.FindParameter("ruleArraySpacing")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.Spacing);
        }

        /// <summary>
        /// Same pattern for the "ruleArrayOffset" row, passing _base.Offset.
        /// </summary>
        private double GetStartEndOffset(Document doc)
        {
            return _ruleParameters.FindParameter("ruleArrayOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.Offset);

        }

        /// <summary>
        /// Enum.Parse throws if the stored string is not an ArrayFromTopBottom member name.
        /// Enum.Parse throws on a null string as well. In UpdateFromRuleParameters either exception
        /// is caught, and ArrayDirection keeps its old value.
        /// </summary>
        private ArrayFromTopBottom GetCurrentArrayDirection()
        {
            return (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayDirection").GetValueString());
        }


        /// <summary>
        /// Handler attached to the rule collection in CreateRuleParameters, which also calls it
        /// once directly after building the rows.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Does nothing if the minimal-distance row is absent. Otherwise it writes the row's text
        /// back through the ValueString setter, so any work that setter does runs again on the same
        /// value.
        /// </summary>
        private void RevalidatelDistanceFomEndValidationError()
        {
            RuleParameterExtended minimalDistanceRule = RuleParameters.FindParameter("minimalDistaceOfLastSplitRule");
            if (minimalDistanceRule != null)
            {
                minimalDistanceRule.ValueString = minimalDistanceRule.ValueString;
            }
        }
    }
}
