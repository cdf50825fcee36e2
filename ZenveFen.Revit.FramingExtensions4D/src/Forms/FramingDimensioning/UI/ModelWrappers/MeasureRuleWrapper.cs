/*
 * Wraps a MeasureRule, or a group of rules, for the UI. Built from one rule, it wraps the common
 * details and general text-note settings, and turns the model's MeasureDetails array into an
 * ObservableCollection that is written back to the model on changes. Built from a list, it takes
 * the first rule as its own Model but skips that setup. Instead each rule gets its own full
 * wrapper in InnerMeasureRules, and GetRules, IsNestedRule, AddRule and RemoveRule work on that
 * list.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureRuleWrapper : ModelWrapper<MeasureRule>
    {
        public MeasureRuleWrapper(MeasureRule model, bool displayFullTextNoteSetting) : base(model)
        {
            Initialize(displayFullTextNoteSetting);
        }

        /// <summary>
        /// An empty list gives a null Model and an empty InnerMeasureRules, and a null list throws
        /// from FirstOrDefault before the try. On this path CommonMeasureDetails,
        /// GeneralTextNoteSettings and MeasureDetails stay null. An exception while building the
        /// inner wrappers is caught and leaves InnerMeasureRules null.
        /// </summary>
        public MeasureRuleWrapper(List<MeasureRule> models, bool displayFullTextNoteSetting) : base(models.FirstOrDefault())
        {
            try
            {
                InnerMeasureRules = models.Select(x => new MeasureRuleWrapper(x, displayFullTextNoteSetting)).ToList();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Whenever InnerMeasureRules is set, even to an empty list, it returns their models in
        /// list order, so three inner wrappers give three rules. Otherwise it returns OfOneExt of
        /// its own model.
        /// </summary>
        public IEnumerable<MeasureRule> GetRules()
        {
            if (this.InnerMeasureRules != null)
            {
                return this.InnerMeasureRules.Select(x => x.Model);
            }

            return this.Model.OfOneExt();
        }

        public List<MeasureRuleWrapper> InnerMeasureRules { get; set; }
        public Guid ID
        {
            get { return GetValue<Guid>(nameof(ID)); }
            set { SetValue(value, nameof(ID)); }
        }
        public string Name
        {
            get { return GetValue<string>(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        /// <summary>
        /// Int representation of BuiltInCategory
        /// </summary>
        public int Category
        {
            get { return GetValue<int>(nameof(Category)); }
            set { SetValue(value, nameof(Category)); }
        }
        public bool IsPointBased
        {
            get { return GetValue<bool>(nameof(IsPointBased)); }
            set { SetValue(value, nameof(IsPointBased)); }
        }
        public int GroupId
        {
            get { return GetValue<int>(nameof(GroupId)); }
            set { SetValue(value, nameof(GroupId)); }
        }

        public CommonMeasureDetailsWrapper CommonMeasureDetails { get; private set; }
        public MainTextNoteSettingsWrapper GeneralTextNoteSettings { get; private set; }
        public ObservableCollection<MeasureDetailsWrapper> MeasureDetails { get; private set; }

        /// <summary>
        /// Order matters: the collection must exist before InitializeHandlers subscribes to its
        /// CollectionChanged event.
        /// </summary>
        private void Initialize(bool displayFullTextNoteSetting)
        {
            InitializeComplex(displayFullTextNoteSetting);
            InitializeCollections();
            InitializeHandlers();
        }

        private void InitializeComplex(bool displayFullTextNoteSetting)
        {
            this.CommonMeasureDetails = new CommonMeasureDetailsWrapper(Model.CommonDetails);
            this.GeneralTextNoteSettings = new MainTextNoteSettingsWrapper(Model.GeneralTextNoteSettings, displayFullTextNoteSetting);
        }
        private void InitializeCollections()
        {
            var isPointBased = this.IsPointBased;
            var measureDetails = Model.MeasureDetails.Select(m => new MeasureDetailsWrapper(m));

            MeasureDetails = new ObservableCollection<MeasureDetailsWrapper>(measureDetails);
        }
        /// <summary>
        /// Every change but Move (Add, Remove, Replace and Reset) is mirrored back to the model by
        /// reassigning the whole array.
        /// </summary>
        private void InitializeHandlers()
        {
            MeasureDetails.CollectionChanged += (s, e) =>
            {
                if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Move)
                {
                    // Rebuilds the array from the wrappers' models in the collection's current
                    // order, so adding a fourth item hands the model a new four-element array. The
                    // model is updated before PropertyChanged is raised, so listeners see the new
                    // array.
                    this.Model.MeasureDetails = MeasureDetails.Select(w => w.Model).ToArray();
                    OnPropertyChanged(nameof(MeasureDetails));
                }

                return;
            };
        }

        #region Additional methods

        /// <summary>
        /// True only for a list-built wrapper with at least one inner rule. An empty list gives
        /// false, even though GetRules then returns no rules.
        /// </summary>
        public bool IsNestedRule()
        {
            return this.InnerMeasureRules != null && this.InnerMeasureRules.Any();
        }
        /// <summary>
        /// Has effect only when InnerMeasureRules is set. On a wrapper built from a single rule the
        /// list is null, so Add throws and the catch returns with nothing added.
        /// </summary>
        public void AddRule(MeasureRule clonedRule, bool displayFullTextNoteSetting)
        {
            try
            {
                this.InnerMeasureRules.Add(new MeasureRuleWrapper(clonedRule, displayFullTextNoteSetting));
            }
            catch
            {
            }
        }
        public void RemoveRule(MeasureRule rule)
        {
            try
            {
                // Removes every inner wrapper whose model Equals the given rule, so duplicates are
                // all removed. A null list is caught the same way as in AddRule.
                InnerMeasureRules.RemoveAll(x => x.Model.Equals(rule));
            }
            catch
            {
            }
        }
        #endregion
    }
}
