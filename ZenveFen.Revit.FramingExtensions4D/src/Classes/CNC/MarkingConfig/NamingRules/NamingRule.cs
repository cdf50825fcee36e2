/*
 * Holds an ordered list of naming items that builds a text name for a Revit element, the pool of
 * items not yet in that list, and WPF commands that add, remove and reorder items. The
 * XML-serialized Rules list and the observable RuleItems collection carry the same content. Rules
 * hands back the raw deserialized list until RuleItems is first read, which converts it once into
 * the collection; from then on Rules mirrors the collection. AvailableItems is filled by the
 * constructor and, on every read, drops any item whose GUID is already in the rule. GenerateName
 * joins each item's value for the element in list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.WPFStyles.Collections;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// Kept for reading existing marking data. The XmlElement mappings on Rules fix which concrete
    /// naming-item types can appear in the serialized list.
    /// </summary>
    [Obsolete("For new items with marking rules use NamingRuleByParameter")]
    public class NamingRule : INotifyPropertyChanged
    {
        #region Public properties
        [XmlElement("CNCPartNameNI", typeof(CNCPartNameNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("CNCPartNumberNI", typeof(CNCPartNumberNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("CutLengthNI", typeof(CutLengthNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("FmSortMarkNI", typeof(FmSortMarkNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("FmFramingMemberTypeNI", typeof(FmFramingMemberTypeNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("FmHostSortMarkNI", typeof(FmHostSortMarkNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("FramingMemberNI", typeof(FramingMemberNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("FramingMemberDescriptionNI", typeof(FramingMemberDescriptionNI), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("FmModuleMarkNI", typeof(FmModuleMarkNI), Form = XmlSchemaForm.Unqualified)]
        public List<Object> Rules   
        {
            get
            {
                // Before RuleItems has ever been read, serialization works on the raw _rules list.
                // Afterwards it works on a fresh object copy of _ruleItems, so edits made through
                // the UI are what get written out.
                return _rulesRead == false
                    ? _rules
                    : (_ruleItems.Cast<Object>()).ToList();
            }
            set
            {
                _rules = value;
            }
        }
        /// <summary>
        /// Set by the first read of RuleItems and never cleared. It switches the source used by
        /// Rules and enables SynchronizeSelectedWithAvailabale.
        /// </summary>
        private bool _rulesRead;

        private List<Object> _rules;

        [XmlIgnore]
        public TrulyObservableCollection<INamingItem> RuleItems   
        {
            get
            {
                // The conversion from _rules happens only while _ruleItems is null. Every element
                // must be an INamingItem, or the cast throws. An empty or null _rules gives an
                // empty collection instead.
                if (_ruleItems == null && _rules != null && _rules.Count > 0)
                {
                    _ruleItems = new TrulyObservableCollection<INamingItem>(_rules.Cast<INamingItem>().ToList());
                }
                else if (_ruleItems == null)
                    _ruleItems = new TrulyObservableCollection<INamingItem>();

                _rulesRead = true;
                return _ruleItems;
            }
            set
            {
                _ruleItems = value;
                // Any item in the new collection that has a matching GUID in the available pool is
                // removed from the pool. Setting null skips the sync, because the method checks
                // _ruleItems first.
                SynchronizeSelectedWithAvailabale();
            }
        }
        private TrulyObservableCollection<INamingItem> _ruleItems;

        public TextPositionRule TextPositioningRule
        {
            get;
            set;
        }

        [XmlIgnore]
        public TrulyObservableCollection<INamingItem> AvailableItems
        {
            // Syncing on every read keeps an item from showing in both lists.
            get { SynchronizeSelectedWithAvailabale(); return _availableItems; }
            set
            {
                _availableItems = value;
                OnPropertyChanged("AvailableItems");
            }
        }

        

        [XmlIgnore]
        private TrulyObservableCollection<INamingItem> _availableItems;
        #endregion

        #region INotify Properties
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the null check, so a concurrent unsubscribe
        /// can't null it between the check and the call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Public methodes
        public string GenerateName(Element element)
        {
            // Items contribute in list order, and only the joined result is trimmed. With no items
            // the result is an empty string.
            if (RuleItems != null && RuleItems.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (INamingItem ni in RuleItems)
                {
                    sb.Append(ni.GetValue(element));
                }
                return sb.ToString().Trim();
            }
            return "";
        }
        #endregion

        #region Commans
        [XmlIgnore]
        public ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                {
                    // Built lazily from two delegates, both of which ignore the command parameter:
                    // one calls MoveItemDown and the other calls IsAnySelectedForMoveDown.
                    _moveDown = new RelayCommandWithRS(
                        (param) =>
                        {
                            MoveItemDown();
                        },
                        (param) => IsAnySelectedForMoveDown(null)
                        );
                }
                return _moveDown;
            }
            set
            {
                _moveDown = value;
            }
        }
        [XmlIgnore]
        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(
                        (param) =>
                        {
                            MoveItemUp();
                        },
                        (param) => IsAnySelectedForMoveUp(null)
                        );
                }
                return _moveUp;
            }
            set
            {
                _moveUp = value;
            }
        }
        [XmlIgnore]
        public ICommand Add
        {
            get
            {
                if (_add == null)
                {
                    _add = new RelayCommandWithRS(
                        (param) =>
                        {
                            AddItemToSelected();
                        },
                        (param) => IsAnySelectedInAvailable(null)
                        );
                }
                return _add;
            }
            set
            {
                _add = value;
            }
        }
        [XmlIgnore]
        public ICommand Remove
        {
            get
            {
                if (_remove == null)
                {
                    _remove = new RelayCommandWithRS(
                        (param) =>
                        {
                            RemoveItemFromSelected();
                        },
                        (param) => IsAnySelectedInSelected(null)
                        );
                }
                return _remove;
            }
            set
            {
                _remove = value;
            }
        }
        #endregion
        #region Commad methodes
        /// <summary>
        /// Only the first item flagged IsSelectedSelected counts. For three items with the flag on
        /// index 2, the check is 2 &lt; 2, which is false. Any exception yields false.
        /// </summary>
        public bool IsAnySelectedForMoveDown(object command)
        {
            try
            {
                INamingItem item = RuleItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                    return RuleItems.IndexOf(item) < RuleItems.Count - 1;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// False when the first flagged item is already at index 0 or when none is flagged.
        /// </summary>
        public bool IsAnySelectedForMoveUp(object command)
        {
            try
            {
                INamingItem item = RuleItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                    return RuleItems.IndexOf(item) != 0;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// The available pool uses IsSelected, while the rule list uses IsSelectedSelected, so the
        /// two lists keep separate selection flags.
        /// </summary>
        public bool IsAnySelectedInAvailable(object command)
        {
            try
            {
                return AvailableItems.Any(x => x.IsSelected);
            }
            catch
            {
            }
            return false;
        }
        public bool IsAnySelectedInSelected(object command)
        {
            try
            {
                return RuleItems.Any(x => x.IsSelectedSelected);
            }
            catch
            {
            }
            return false;
        }
        public void AddItemToSelected()
        {
            try
            {
                // First throws when nothing is flagged. The catch absorbs that and leaves both
                // lists unchanged.
                INamingItem itemToAdd = AvailableItems.First(x => x.IsSelected);
                if (itemToAdd != null)
                {
                    // After the Add, reading AvailableItems runs the GUID sync, which already
                    // drops this item from the pool before Remove is called.
                    RuleItems.Add(itemToAdd);
                    AvailableItems.Remove(itemToAdd);
                    // The flag is cleared so the item is not selected again when it returns to the
                    // pool.
                    itemToAdd.IsSelected = false;
                }
            }
            catch
            {
            }
        }
        public void RemoveItemFromSelected()
        {
            try
            {
                // Only the first flagged item moves, and it is appended to the end of the pool.
                // Its IsSelectedSelected flag stays set.
                INamingItem itemToRemove = RuleItems.First(x => x.IsSelectedSelected);
                if (itemToRemove != null)
                {
                    RuleItems.Remove(itemToRemove);
                    AvailableItems.Add(itemToRemove);
                }
            }
            catch
            {
            }
        }
        private void MoveItemDown()
        {
            try
            {
                INamingItem item = RuleItems.First(x => x.IsSelectedSelected);
                if (item != null)
                {
                    int nextIndex = (RuleItems.IndexOf(item));
                    // The post-increment leaves index at the item's position and nextIndex one
                    // past it. For [A,B,C] with B flagged, index is 1, nextIndex is 2, and the
                    // swap gives [A,C,B]. On the last item, nextIndex is out of range, and the
                    // catch swallows the exception.
                    int index = nextIndex++;
                    INamingItem temp = RuleItems[index];
                    RuleItems[index] = RuleItems[nextIndex];
                    RuleItems[nextIndex] = temp;
                    var newRule = new TrulyObservableCollection<INamingItem>();
                    foreach (INamingItem namingItem in RuleItems)
                        newRule.Add(namingItem);

                    // The reordered items are copied into a new collection and assigned through
                    // the setter, so the rule list is replaced by a new instance and the pool sync
                    // runs.
                    RuleItems = null;
                    RuleItems = newRule;
                    // Keeps _rules in step with the new order, in case RuleItems is rebuilt from
                    // it later.
                    _rules = RuleItems.Cast<object>().ToList();
                }
            }
            catch
            {
            }
        }
        private void MoveItemUp()
        {
            try
            {
                INamingItem item = RuleItems.First(x => x.IsSelectedSelected);
                if (item != null)
                {
                    int previousIndex = (RuleItems.IndexOf(item));
                    // The post-decrement leaves index at the item's position and previousIndex one
                    // before it. For [A,B,C] with C flagged, it swaps positions 2 and 1 to give
                    // [A,C,B]. At index 0, previousIndex is -1, which throws and is caught.
                    int index = previousIndex--;
                    INamingItem temp = RuleItems[index];
                    RuleItems[index] = RuleItems[previousIndex];
                    RuleItems[previousIndex] = temp;
                    var newRule = new TrulyObservableCollection<INamingItem>();
                    foreach (INamingItem namingItem in RuleItems)
                        newRule.Add(namingItem);

                    RuleItems = null;
                    RuleItems = newRule;
                    _rules = RuleItems.Cast<object>().ToList();
                }
            }
            catch
            {
            }
        }
        public void SynchronizeSelectedWithAvailabale()
        {
            // Does nothing until RuleItems has been read. For each rule item, only the first pool
            // entry with the same GUID is removed.
            if (_rulesRead && _ruleItems != null)
            {
                foreach (INamingItem selected in _ruleItems)
                {
                    INamingItem namingItem = _availableItems.FirstOrDefault(x => x.GUID == selected.GUID);
                    if (namingItem != null)
                        _availableItems.Remove(namingItem);
                }
            }
        }
        #endregion
        public NamingRule()
        {
            // Starting with an empty list means Rules never returns null before RuleItems is read.
            _rules = new List<object>();

            _availableItems = new TrulyObservableCollection<INamingItem>
                {
                    new CNCPartNameNI(), 
                    new CNCPartNumberNI(), 
                    new CutLengthNI(LabelUtils.GetLabelFor(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH)),
                    new FmSortMarkNI(),
                    new FmFramingMemberTypeNI(),
                    new FmModuleMarkNI(),
                    new FmHostSortMarkNI(),
                    new FramingMemberNI(), 
                    new FramingMemberDescriptionNI()
                };
        }   

        /// <summary>
        /// Backing fields for the lazily created commands. Each is built on the first get unless a
        /// setter has already assigned one.
        /// </summary>
        private ICommand _add;
        private ICommand _remove;
        private ICommand _moveDown;
        private ICommand _moveUp;
    }
}
