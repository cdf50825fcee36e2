/*
 * Holds the shared state of a configuration component view model: the Revit document, a beam type
 * cache, a configuration type, a types filter and a list of rule parameters grouped under a group
 * name. The constructor stores only the filter, and derived classes call Init to supply the
 * document, cache and type and to create the rule parameter collection. Init routes the
 * collection's property changes to PropertyChangedMy, which passes them on to
 * PropertyChangedHandler. AddEmptyRule then appends spacer rows to that collection.
 */
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig {
     public class ComponentWithTypeVM : IRuleParameterExtendedProvider, INotifyPropertyChanged {

        public static String GroupIdent = "    ";
        protected static String LengthFormat = "";

        public event PropertyChangedEventHandler PropertyChanged;
        private bool _isVisible = true;
        protected Document _document;

        /// <summary>
        /// The document, under the name the derived pages use.
        /// </summary>
        protected Document _doc { get => _document; set => _document = value; }

        private String _groupName = "Openings";
        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// XmlSerializer skips this collection, and it stays null until Init creates it.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters {
            get {
                return _ruleParameters;
            }
            set {
                _ruleParameters = value;
            }
        }

        /// <summary>
        /// This fresh cache is replaced by the one passed to Init.
        /// </summary>
        protected BeamTypesCahce GlobalBeams = new BeamTypesCahce();
        protected ConfigurationType ct = ConfigurationType.NONE;
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        protected TypesFilter _typesFilter;
        private String _tag;
        public String TAG {
            get {
                return _tag;
            }
            set {
                _tag = value;
            }
        }
        public String GroupName {
            get {
                return _groupName;
            }
            set {
                _groupName = value;
            }
        }
        private String _displayName;
        public String DisplayName {
            get {
                return _displayName;
            }
            set {
                _displayName = value;
            }
        }

        public bool IsVisible {
            get {
                return _isVisible;
            }
            set {
                _isVisible = value;
            }
        }
        private StudType _studsType = StudType.INVALID;

        public StudType StudsType {
            get {
                return _studsType;
            }
            set {
                _studsType = value;
            }
        }

        /// <summary>
        /// Only the filter is stored here, so the document, cache and rule collection wait for
        /// Init.
        /// </summary>
        public ComponentWithTypeVM( TypesFilter typesFilter ) {
            _typesFilter = typesFilter;
        }
        /// <summary>
        /// Forwards to the PropertyChangedHandler field, not the PropertyChanged event, and does
        /// nothing while that field is null.
        /// </summary>
        public virtual void PropertyChangedMy( Object sender, PropertyChangedEventArgs e ) {
            if( PropertyChangedHandler != null ) {
                PropertyChangedHandler( sender, e );
            }
        }
        /// <summary>
        /// Each call creates a new empty collection, so rules added before a second call are
        /// dropped.
        /// </summary>
        protected void Init( Document doc, BeamTypesCahce beamCache, ConfigurationType ct ) {
            _document = doc;
            GlobalBeams = beamCache;
            this.ct = ct;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

            // In the weak path, PropertyChangedMy is wrapped by MakeWeakSpecial together with a
            // callback that unsubscribes it from the collection's PropertyChanged.
            if( GLOBAL_SETTINGS.USE_WEAK_EVENTS ) {
                _ruleParameters.SetPropertyChangedEventHandler( EventHandlerUtils.MakeWeakSpecial( new PropertyChangedEventHandler( this.PropertyChangedMy ), h => _ruleParameters.PropertyChanged -= h ) );
            } else {
                _ruleParameters.SetPropertyChangedEventHandler( new PropertyChangedEventHandler( this.PropertyChangedMy ) );
            }

        }
        /// <summary>
        /// Needs Init first, because Add on a null RuleParameters throws NullReferenceException.
        /// </summary>
        protected void AddEmptyRule() {
            RuleParameterExtended rpe = new RuleParameterExtended() {
                Name = GroupName + "ruleEmpty",
                Caption = "",
            };
            // The Label data type and the two-space value make a blank row with an empty caption.
            rpe.SetDataType( typeof(System.Windows.Controls.Label) );
            rpe.ValueString = "  ";
            RuleParameters.Add( rpe );
        }
    }
}
