/*
 * Holds the shared ("Common") framing settings, which are serialized to XML. Only InsertRidgeStuds
 * and RidgeSettings are written, because the other public properties are marked XmlIgnore.
 * CreateRuleParameters builds the rule-parameter list that the settings UI shows. RidgeSettings is
 * created on first read from the current InsertRidgeStuds value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonSettingsBase : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        #region Private Fields
        private InsertRidgeStudsSettings _ridgeSettings;
        private bool _insertRidgeStuds;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        private bool _isVisible = true;
        /// <summary>
        /// Stays INVALID until a caller assigns a stud type; the value is not serialized.
        /// </summary>
        private StudType _studsType = StudType.INVALID;
        #endregion


        #region Constructors
        public CommonSettingsBase() { }
        #endregion


        #region Pablic Properties
        public bool InsertRidgeStuds { get => _insertRidgeStuds; set => _insertRidgeStuds = value; }

        /// <summary>
        /// Fixed group label; the empty setter discards assigned values, so the label is always
        /// "Common".
        /// </summary>
        [XmlIgnore]
        public string GroupName { get => "Common"; set { } }

        [XmlIgnore]
        public bool IsVisible { get => _isVisible; set => _isVisible = value; }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        /// <summary>
        /// Replaces any earlier collection on every call, so parameter objects from earlier calls
        /// are no longer referenced here.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent)
        {
            // Any exception is swallowed; _ruleParameters then keeps whatever was added before the
            // failure.
            try
            {
                _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                RuleParameterExtended rp1 = new RuleParameterExtended
                {
                    Name = "ruleMaterialType",
                    Caption = groupIdent + Localization.GetString("globalCaptionMaterialType")
                };

                // The only offered choice is "Wood", and the value below selects it.
                rp1.AddKeyValue("Wood", "Wood", "");

                rp1.ValueString = "Wood";
                rp1.SetDataType(typeof(string));
                _ruleParameters.Add(rp1);
                // The parameter is hidden after being added, so the list holds it but it is not
                // visible.
                rp1.IsVisible = false;

            }
            catch
            {
            }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
        }

        #endregion Pablic Properties

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        [XmlIgnore]
        public string TAG { get => "CommonSettings"; set {} }

        [XmlIgnore]
        public string DisplayName { get; set; }
        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }
        public InsertRidgeStudsSettings RidgeSettings
        {
            get
            {
                // Lazy creation reads InsertRidgeStuds only once: if the flag is true on first
                // read, the settings are built with true, and later flag changes do not rebuild
                // them.
                if (_ridgeSettings == null)
                {
                    _ridgeSettings = new InsertRidgeStudsSettings(_insertRidgeStuds);
                }
                return _ridgeSettings;
            }
            set => _ridgeSettings = value;
        }

    }
}
