/*
 * Holds the vertical-stud settings of a frame configuration and exposes them to an editor as a
 * list of rule parameters. CreateRuleParameters must run first. It stores the document, builds the
 * boolean, length and spacing parameters plus a VerticalSpacingVM that references them, appends
 * the parameters of a stud block join view model, and routes every change to PropertyChangedMy.
 * UpdateFromRuleParameters later copies the edited values back into the persisted properties.
 * Validate is attached as the callback of the length parameters, and the AddStuds parameter
 * switches the spacing parameters between editable and read-only.
 */
using Ac;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using System.ComponentModel;
using System.Linq;
using ZenveFen.Revit.WPFStyles.EventsHandlers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Ac;
    using ZenveFen.CommonControls;
    using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
    using ZenveFen.Revit.FramingExtensions4D;
    using ZenveFen.Revit.FramingExtensions4D.Classes;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
    using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
    using ZenveFen.Revit.WPFStyles.EventsHandlers;
    using ZenveFen.Revit.WPFStyles.ObservableCollections;
    using ZenveFen.Utilities;
    using Autodesk.Revit.DB;
    using Prism.Events;

    /// <summary>
    /// Public properties without XmlIgnore are the persisted settings; RuleParameters and
    /// PropertyChangedHandler exist only while an editor is built from them.
    /// </summary>
    public class VerticalStudsFrameInfo : StudGroupFrameInfoBase
    {
        /// <summary>
        /// Set only in CreateRuleParameters, so the validation and change-handling methods that
        /// pass it on depend on that call having run first.
        /// </summary>
        private Autodesk.Revit.DB.Document _doc;

        /// <summary>
        /// Extra listener, notified after the base handling of each parameter change; XmlIgnore
        /// keeps it out of the serialized settings.
        /// </summary>
        [XmlIgnore]
        public System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler;

        public bool AddStuds { get; set; } = true;

        public bool AllignWithGrid { get; set; }

        /// <summary>
        /// -1 marks a spacing not yet chosen; CreateRuleParameters replaces it with DGL1, so with
        /// the defaults Spacing becomes 2 on first use.
        /// </summary>
        public double Spacing { get; set; } = -1;

        /// <summary>
        /// SPLM bounds the spacing: ValidateDGL1 and IsDGL1Valid compare against it, and
        /// UpdateFromRuleParameters falls back to it for DGL1.
        /// </summary>
        public double SPLM { get; set; } = 2;

        public double DGL1 { get; set; } = 2;

        public double DGR1 { get; set; } = 2;

        /// <summary>
        /// Fixes the group caption and stud type; the numeric defaults come from the property
        /// initializers.
        /// </summary>
        public VerticalStudsFrameInfo()
        {
            GroupName = "Vertical Studs";
            StudsType = StudType.VerticalStud;
        }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }

        public bool SameStartEndOffset { get; set; }

        public SpacingType StudSpacingType { get; set; }

        /// <summary>
        /// Re-entry guard: while the AddStuds branch of PropertyChangedMy toggles read-only flags,
        /// any further call to PropertyChangedMy returns at once.
        /// </summary>
        private bool addStudsChanging;

        /// <summary>
        /// Created from FormOldSettingsMigrator on the first read while null, so any read
        /// (GetDefaultSymbol, CreateRuleParameters, XML serialization) fills it; a value assigned
        /// through the setter, for example on deserialization, is kept as is.
        /// </summary>
        private CustomConnectionBase _block;
        public CustomConnectionBase Block
        {
            get
            {
                if (_block == null)
                {
                    _block = FormOldSettingsMigrator.Migrate(this);
                }
                return _block;
            }
            set { _block = value; }
        }

        /// <summary>
        /// Built in CreateRuleParameters; until then UpdateFromRuleParameters skips it.
        /// </summary>
        CustomJoinVmBase _studBlockVm;

        public void CreateRuleParameters(
            Autodesk.Revit.DB.Document doc,
            string lengthFormat,
            string groupIdent,
            BeamTypesCahce beamCache,
            TypesFilter typesFilter,
            ConfigurationType ct,
            IEventAggregator eventAggregator, 
            bool includeEndStudOffset = true)
        {
            // Each call replaces the collection, so parameters from an earlier call are dropped
            // and the handler is attached to the new collection.
            _doc = doc;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            InitOnCreateRuleParameters(doc, beamCache);

            // GLOBAL_SETTINGS.USE_WEAK_EVENTS picks between wrapping PropertyChangedMy with
            // EventHandlerUtils.MakeWeakSpecial, whose second argument removes the wrapper from
            // RuleParameters.PropertyChanged, and attaching it directly.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                ObservableRuleParametersExtensions.SetPropertyChangedEventHandler(
                    RuleParameters, 
                    EventHandlerUtils.MakeWeakSpecial(
                        new PropertyChangedEventHandler(PropertyChangedMy), 
                        h => { RuleParameters.PropertyChanged -= h; }));
            }
            else
            {
                RuleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
            }


            RuleParameterExtended pAddStuds = RuleParameterExtended.CreateBooleanParameter(
                "ruleAddStuds",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionAddStuds"),
                this.AddStuds);

            RuleParameters.Add(pAddStuds);

            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                "ruleAllignWithGrid",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionAllignWithGrid"),
                this.AllignWithGrid,
                ConfigurationTypeUtils.IsMainFrame(ct)));

            RuleParameterExtended pSPLM = new RuleParameterExtended(
                doc,
                "SPLM",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionSPLM"),
                UnitType.UT_Length,
                this.SPLM,
                lengthFormat);

            RuleParameterExtended pDGL1 = new RuleParameterExtended(
                doc,
                "DGL1",
                groupIdent + Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                UnitType.UT_Length,
                this.DGL1,
                lengthFormat);

            // Spacing is resolved after pDGL1 was built, so pSPACING starts from DGL1 when no
            // spacing was stored; with defaults both are 2.
            if (this.Spacing == -1)
            {
                this.Spacing = DGL1;
            }

            // SPACING reuses the DGL1 caption; it is the value that ValidateDGL1 checks.
            RuleParameterExtended pSPACING = new RuleParameterExtended(
                doc,
                "SPACING",
                groupIdent + Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                UnitType.UT_Length,
                this.Spacing,
                lengthFormat);

            RuleParameterExtended pDGR1 = new RuleParameterExtended(
                doc,
                "DGR1",
                groupIdent + Ac.Mui.Localization.GetString("globalCaptionDGR1"),
                UnitType.UT_Length,
                this.DGR1,
                lengthFormat);

            RuleParameters.Add(pSPLM);
            RuleParameters.Add(pDGL1);

            pSPACING.IsVisible = false;
            RuleParameters.Add(pSPACING);

            // DGR1 is added in both branches; without the end offset it is also made read-only and
            // DGL1 is hidden.
            if (includeEndStudOffset)
            {
                RuleParameters.Add(pDGR1);
            }
            else
            {
                pDGR1.ReadOnly = true;
                pDGL1.IsVisible = false;
                RuleParameters.Add(pDGR1);
            }

            // These run regardless of the branch above, so the IsVisible change made there has no
            // lasting effect.
            pDGR1.IsVisible = false;
            pDGL1.IsVisible = false;
            pSPACING.IsVisible = false;

            // The vm holds the same parameter objects that are in RuleParameters, so changes made
            // through it act on those entries.
            RuleParameterExtended pStudSpacingVM = new RuleParameterExtended();

            VerticalSpacingVM vm = new VerticalSpacingVM();
            vm.RuleDGL1 = pDGL1;
            vm.RuleSPACING = pSPACING;
            vm.RuleSPLM = pSPLM;
            vm.RuleDGR1 = pDGR1;
            vm.RuleStudSpacingVm = pStudSpacingVM;
            vm.StudSpacingType = this.StudSpacingType;
            // FormDefaultConfig is true exactly when the end offset is excluded.
            vm.FormDefaultConfig = !includeEndStudOffset;

            // The two calculated parameters are string-typed copies of the DGL1 and DGR1 text;
            // they are not added to RuleParameters, only the vm holds them.
            RuleParameterExtended pRuleCalculatedDGL1 = new RuleParameterExtended();
            RuleParameterExtended pRuleCalculatedDGR1 = new RuleParameterExtended();

            pRuleCalculatedDGL1.IsVisible = false;
            pRuleCalculatedDGL1.Name = "ruleCalculatedDGL1";
            pRuleCalculatedDGL1.Caption = "ruleCalculatedDGL1";
            pRuleCalculatedDGL1.ValueString = pDGL1.ValueString;
            pRuleCalculatedDGL1.SetDataType(typeof(String));


            pRuleCalculatedDGR1.IsVisible = false;
            pRuleCalculatedDGR1.Name = "ruleCalculatedDGR1";
            pRuleCalculatedDGR1.Caption = "ruleCalculatedDGR1";
            // Without the end offset the calculated DGR1 starts empty.
            if (includeEndStudOffset)
                pRuleCalculatedDGR1.ValueString = pDGR1.ValueString;
            else
                pRuleCalculatedDGR1.ValueString = "";
            pRuleCalculatedDGR1.SetDataType(typeof(String));

            vm.RuleCalculatedDGL1 = pRuleCalculatedDGL1;
            vm.RuleCalculatedDGR1 = pRuleCalculatedDGR1;

            pStudSpacingVM.IsVisible = false;
            pStudSpacingVM.Name = "ruleStudSpacingVM";
            pStudSpacingVM.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionSameStartEndStudOffset");
            pStudSpacingVM.ValueString = "ruleStudSpacingVM";
            pStudSpacingVM.SetDataType(typeof(VerticalSpacingVM));
            pStudSpacingVM.ValueObject = vm;
            RuleParameters.Add(pStudSpacingVM);

            // The calculated values become visible only when the end offset is included.
            if (includeEndStudOffset)
            {
                vm.RuleCalculatedDGL1.IsVisible = true;
                vm.RuleCalculatedDGR1.IsVisible = true;
            }


            // DGR1 is marked read-only here, but the final PropertyChangedMy call sets ReadOnly to
            // the opposite of AddStuds for DGR1 as well, so with AddStuds true it ends up
            // editable.
            pDGR1.ReadOnly = true;

            // Only SPLM and SPACING have cases in Validate; DGL1 and DGR1 fall through to a null
            // result.
            pSPLM.ValidationCallback = Validate;
            pDGL1.ValidationCallback = Validate;
            pDGR1.ValidationCallback = Validate;
            pSPACING.ValidationCallback = Validate;

            // Reading Block here runs the migration if no block is set yet; the join view model's
            // parameters are appended after the stud parameters.
            _studBlockVm = new CustomJoinVmBase(
                      this.Block,
                      false,
                      StudType.VerticalStud,
                      false,
                      typesFilter,
                      _doc,
                      false,
                      eventAggregator,
                      FrameOpeningType.StandardOpening,
                      ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.T,
                      false);

            _studBlockVm.CreateCustomJoinRuleParameters(
                beamCache,
                ct,
                GLOBAL_STATE.GetCurrentStructuralMaterialType());

            RuleParameters.AddRange(_studBlockVm.RuleParameters);

            // Applies the current AddStuds value to the read-only flags once, as if it had just
            // been changed; e is null, so PropertyChangedHandler receives a null argument.
            this.PropertyChangedMy(pAddStuds, null);
        }

        public void UpdateFromRuleParameters(Autodesk.Revit.DB.Document doc)
        {
            // The outer catch swallows every exception, so a failure part-way keeps the fields
            // already copied and leaves the later ones at their old values.
            try
            {
                this.AddStuds = RuleParameters.UpdateBoolean(
                    "ruleAddStuds",
                    this.AddStuds);

                this.AllignWithGrid = RuleParameters.UpdateBoolean(
                    "ruleAllignWithGrid",
                    this.AllignWithGrid);

                this.DGL1 = (RuleParameters.UpdateDoubleLength("DGL1", doc, this.DGL1));
                this.SPLM = (RuleParameters.UpdateDoubleLength("SPLM", doc, this.SPLM));

                this.Spacing = (RuleParameters.UpdateDoubleLength("SPACING", doc, this.Spacing));


                this.DGR1 = (RuleParameters.UpdateDoubleLength("DGR1", doc, this.DGR1));

                // The check uses Spacing but resets DGL1: if Spacing exceeds SPLM or is below 1.5
                // times Width, DGL1 takes SPLM. Example: Width 0.5, SPLM 2, Spacing 0.6; 0.6 is
                // below 0.75, so DGL1 becomes 2.
                if (!IsDGL1Valid(this.Spacing))
                {
                    this.DGL1 = this.SPLM;
                }


                this.SameStartEndOffset = RuleParameters.UpdateBoolean(
                  "ruleSameStartEnd",
                  this.SameStartEndOffset);

                this.Rotate90 = RuleParameters.UpdateBoolean(
                   "ruleRotate90",
                   this.Rotate90);

                // If the lookup fails or ValueObject is not a VerticalSpacingVM, the resulting
                // exception is caught here, keeping the old StudSpacingType and letting the join
                // update below still run.
                try
                {
                    this.StudSpacingType = (RuleParameters.FindParameter("ruleStudSpacingVM").ValueObject as VerticalSpacingVM).StudSpacingType;
                }
                catch
                {

                }

                  // Null until CreateRuleParameters has run, in which case the join parameters are
                  // not copied back.
                  _studBlockVm?.UpdateCustomJoinParameters();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only changes raised by a RuleParameterExtended are handled: the base overload runs
        /// first, then PropertyChangedHandler, then the AddStuds handling.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (addStudsChanging) return;


            RuleParameterExtended rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                this.PropertyChangedMy(rp, _doc, this.RuleParameters);
                PropertyChangedHandler?.Invoke(sender, e);

                try
                {

                    if (rp.Name == "ruleAddStuds")
                    {

                        try
                        {
                            // The flag is set before any ReadOnly change and cleared in finally,
                            // so handling resumes even after an exception.
                            addStudsChanging = true;
                            bool addStuds = rp.GetValueBoolean();

                            // Exact names of the spacing parameters whose editability follows
                            // AddStuds.
                            List<string> parameterNames = new List<string>()
                            {
                                "DGL1",
                                "SPLM",
                                "SPACING",
                                "DGR1",
                                "ruleStudSpacingVM"
                            };

                            foreach (RuleParameterExtended item in this.RuleParameters)
                            {
                                if (parameterNames.Contains(item.Name))
                                {
                                    FlipReadOnly(item, addStuds);
                                }
                            }

                            // Uses Contains rather than equality, so a name with extra text around
                            // ruleRotate180 also matches; only the first match is changed.
                            var pRuleRotate90 = RuleParameters.FirstOrDefault(x => x.Name.Contains("ruleRotate180"));

                            if (pRuleRotate90 != null)
                            {
                                FlipReadOnly(pRuleRotate90, addStuds);
                            }

                            var pStudSpacingVM = RuleParameters.FirstOrDefault(x => x.Name == "ruleStudSpacingVM");

                            // Most vm rules are objects already handled in the loop above;
                            // repeating FlipReadOnly on them changes nothing. The calculated DGL1
                            // and DGR1 rules are reached only this way. A ValueObject of another
                            // type makes vm null and throws, which the outer catch swallows.
                            if (pStudSpacingVM != null && pStudSpacingVM.ValueObject != null)
                            {
                                FlipReadOnly(pStudSpacingVM, addStuds);

                                VerticalSpacingVM vm = pStudSpacingVM.ValueObject as VerticalSpacingVM;

                                FlipReadOnly(vm.RuleDGL1, addStuds);
                                FlipReadOnly(vm.RuleSPACING, addStuds);
                                FlipReadOnly(vm.RuleSPLM, addStuds);
                                FlipReadOnly(vm.RuleDGR1, addStuds);
                                FlipReadOnly(vm.RuleStudSpacingVm, addStuds);
                                FlipReadOnly(vm.RuleCalculatedDGL1, addStuds);
                                FlipReadOnly(vm.RuleCalculatedDGR1, addStuds);
                            }
                        }
                        finally
                        {
                            addStudsChanging = false;
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Net effect is ReadOnly = !addStuds: with addStuds true, ReadOnly true becomes false and
        /// ReadOnly false is left alone; a null rule or a setter exception is ignored.
        /// </summary>
        void FlipReadOnly(RuleParameterExtended r, bool addStuds)
        {
            try
            {
                if (r != null)
                {
                    if (r.ReadOnly == addStuds)
                    {
                        r.ReadOnly = !r.ReadOnly;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null for an accepted value and a localized message otherwise; an exception is
        /// swallowed and whatever message was set before it is returned.
        /// </summary>
        public string Validate(RuleParameterExtended rp)
        {
            string error = null;

            try
            {
                switch (rp.Name)
                {
                    case "SPLM":
                        this.ValidateDouble(rp, out error);
                        if (error == null)
                        {
                            // A new SPLM moves the upper bound for SPACING, so SPACING is
                            // rechecked.
                            ReValidateDGL1();
                        }
                        break;

                    case "SPACING":
                        this.ValidateDGL1(rp, out error);
                        break;

                    // A change of the parameter with this exact name triggers the SPACING recheck,
                    // since ValidateDGL1 takes its lower bound from Width.
                    case "Vertical StudsruleWidth":
                        ReValidateDGL1();
                        break;

                }
            }
            catch
            {

            }
            return error;
        }

        /// <summary>
        /// Assigns SPACING its own text, so the value stays the same; the SPLM and width cases rely
        /// on the assignment itself. With no SPACING entry this throws, and Validate catches it.
        /// </summary>
        private void ReValidateDGL1()
        {
            var p = this.RuleParameters.ToList().Find(x => x.Name == "SPACING");
            p.ValueString = p.ValueString;
        }

        /// <summary>
        /// Checks SPACING against two bounds: at most AllowedSpacingCoef times SPLM and at least
        /// 1.5 times Width. The minimum check runs last, so its message replaces the maximum one
        /// when both fail.
        /// </summary>
        string ValidateDGL1(RuleParameterExtended rp, out string error)
        {
            error = null;

            double valueInFeet = this.ValidateDouble(rp, out error);

            if (error == null)
            {
                // An unreadable SPLM falls back to 0, which makes allowedMax 0 and rejects
                // positive spacings.
                double splm = this.RuleParameters.ToList().Find(x => x.Name == "SPLM")
                    .GetValueDoubleFromDoubleOfFractional(
                    this._doc,
                    UnitType.UT_Length, 0);

                double allowedMax = splm;

                allowedMax = CommonFrameInfo.AllowedSpacingCoef * splm;

                if (!DoubleUtilities.IsLessOrEqual(valueInFeet, allowedMax))
                {
                    error = string.Format(
                        Ac.Mui.Localization.GetString("globalMessageValueLesserThan"),
                        Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                        FramingLocalizationUtils.GetString("globalCaptionSPLM"));
                }

                double minAllowed = this.Width;
                // Example: Width 0.5 gives a minimum of 0.75, so 0.6 fails and 0.75 passes.
                if (valueInFeet < (1.5 * minAllowed))
                {
                    error = string.Format(
                        Ac.Mui.Localization.GetString("globalMessageValueGreatherThan"),
                        Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                       "1.5 * " + Ac.Mui.Localization.GetString("globalCaptionWallWidth"));
                }
            }

            return error;
        }

        /// <summary>
        /// Same lower bound as ValidateDGL1, but the upper bound is SPLM itself without
        /// AllowedSpacingCoef, and it reads the stored fields rather than the parameters.
        /// </summary>
        bool IsDGL1Valid(double dgl1)
        {
            if (dgl1 > this.SPLM)
            {
                return false;
            }

            if (dgl1 < (1.5 * this.Width))
            {
                return false;
            }

            return true;
        }

        private double ValidateDouble(RuleParameterExtended rp, out string error)
        {
            error = null;
            // Sentinel returned when the text cannot be read as a number. Being negative, it also
            // fails the check below, so unreadable input ends with the positive-number message;
            // zero passes both checks.
            double invalidValue = -9912399;

            double valueInFeet = rp.GetValueDoubleFromDoubleOfFractional(this._doc,
                UnitType.UT_Length,
                invalidValue);

            if (DoubleUtilities.IsDoublesEqual(valueInFeet, invalidValue))
            {
                error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
            }

            if (valueInFeet < 0)
            {
                error = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
            }

            return valueInFeet;
        }

        /// <summary>
        /// Reading Block may run the migration first; the choice of symbol for the given layer
        /// width is left to the block definition.
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol GetDefaultSymbol(Autodesk.Revit.DB.Document doc, double currentLayerWidth)
        {

            return Block.Definition.GetFirstSymbol(doc, currentLayerWidth);

        }
    }
}
