/*
 * Holds the rule parameters and flags behind a stud spacing form: the DGL1, DGR1, SPLM and SPACING
 * rules, calculated DGL1 and DGR1 rules, the stud spacing rule and the spacing type. Every
 * property except StudSpacingType only stores its value and raises no change notification.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class VerticalSpacingVM
    {
        private bool _freeBothEndsVisible;
        public bool FreeBothEndsVisible
        {
            get { return _freeBothEndsVisible; }
            set { _freeBothEndsVisible = value;
            }
        }


        public RuleParameterExtended RuleCalculatedDGL1
        {
            get { return ruleCalculatedDGL1; }
            set { ruleCalculatedDGL1 = value; }
        }

        public RuleParameterExtended RuleCalculatedDGR1
        {
            get { return ruleCalculatedDGR1; }
            set { ruleCalculatedDGR1 = value; }
        }

        public RuleParameterExtended RuleSPACING
        {
            get { return ruleSPACING; }
            set { ruleSPACING = value; }
        }


        private bool _formDefaultConfig;
        /// <summary>
        /// True if form is for Default config, false if form is loaded with config not default config
        /// </summary>
        public bool FormDefaultConfig
        {
            get { return _formDefaultConfig; }
            set { _formDefaultConfig = value;
            }
        }

        private SpacingType _studSpacingType;
        public SpacingType StudSpacingType
        {
            get { return _studSpacingType; }
            // Setting the type also writes its enum name into RuleStudSpacingVm.ValueString.
            // RuleStudSpacingVm must therefore be assigned first, or this setter throws a
            // NullReferenceException.
            set { _studSpacingType = value; RuleStudSpacingVm.ValueString = _studSpacingType.ToString(); }
        }





        public RuleParameterExtended RuleSPLM
        {
            get { return ruleSPLM; }
            set { ruleSPLM = value; }
        }

        public RuleParameterExtended RuleDGL1
        {
            get { return ruleDGL1; }
            set { ruleDGL1 = value; }
        }

        public RuleParameterExtended RuleDGR1
        {
            get { return ruleDGR1; }
            set { ruleDGR1 = value; }
        }


        RuleParameterExtended ruleSPLM;

        RuleParameterExtended ruleDGL1;

        RuleParameterExtended ruleDGR1;

        RuleParameterExtended ruleSPACING;

        RuleParameterExtended ruleCalculatedDGL1;

        RuleParameterExtended ruleCalculatedDGR1;

        /// <summary>
        /// Backing field of the rule that StudSpacingType mirrors its value into; it stays null
        /// until RuleStudSpacingVm is set.
        /// </summary>
        RuleParameterExtended ruleStudSpacingVM;
        public RuleParameterExtended RuleStudSpacingVm
        {
            get { return ruleStudSpacingVM; }
            set { ruleStudSpacingVM = value; }
        }
    }
}
