/*
 * Holds one category choice for a configuration list, keeping a Revit BuiltInCategory and its
 * display name in step, and supplies a sorted list of the document's categories to pick from. The
 * name is read from the document's category settings whenever the category is set, and again on
 * read while it is still blank. SetAllTemplates must supply the document first; until then these
 * lookups throw inside try blocks, the errors are swallowed, and the stored name stays as it was.
 * Name and Category are the XML-serialized values, while CategoryId and AllTemplates are marked
 * XmlIgnore.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class CategoryConfigItem : INotifyPropertyChanged
    {
        private BuiltInCategory _category = BuiltInCategory.INVALID;

        private string _name = "";

        private List<ElementIdAndName> _allTeplates;
        [XmlIgnore]
        private Document _doc;

        public CategoryConfigItem() { }
        public string Name
        {
            get
            {
                // The lookup is retried on every read while the name is blank, so a name that was
                // saved empty is filled in once a document is set.
                if (string.IsNullOrWhiteSpace(_name))
                {
                    try
                    {
                        if (_category != BuiltInCategory.INVALID)
                        {
                            _name = _doc.Settings.Categories.get_Item(_category).Name;
                        }
                    }
                    catch { }
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [XmlIgnore]
        public ElementId CategoryId
        {
            get
            {
                return new ElementId(_category);
            }
            set
            {
                if (value != null)
                {
                    // The id's integer value is cast straight to BuiltInCategory, so the invalid
                    // id of the None entry maps to INVALID and clears the name.
                    _category = (BuiltInCategory)value.IntegerValue;
                    try
                    {
                        if (_category != BuiltInCategory.INVALID)
                        {
                            _name = _doc.Settings.Categories.get_Item(_category).Name;
                        }
                        else
                        {
                            _name = "";
                        }
                            
                    }
                    catch { }
                    // This is the only change notification in the class; the Category and Name
                    // setters raise none.
                    OnPropertyChanged("CategoryId");
                }
            }
        }
        public BuiltInCategory Category
        {
            get
            {
                return _category;
            }
            // During XML deserialization no document is set yet, so for a valid category the
            // lookup throws and the name keeps its loaded value.
            set
            {
                _category = value;
                try
                {
                    if (_category != BuiltInCategory.INVALID)
                    {
                        _name = _doc.Settings.Categories.get_Item(_category).Name;
                    }
                    else
                    {
                        _name = "";
                    }
                }
                catch { }
            }
        }
        [XmlIgnore]
        public List<ElementIdAndName> AllTemplates { get { return _allTeplates; } set { _allTeplates = value; } }
        public void SetAllTemplates(List<ElementIdAndName> allTemplates, Document doc)
        {
            _allTeplates = allTemplates;
            _doc = doc;
        }
        /// <summary>
        /// Adds every category in the document plus a None entry with the invalid id, then sorts by
        /// name; if anything throws, the list built so far is returned unsorted.
        /// </summary>
        public static List<ElementIdAndName> GetAllTagtemplatesInDocument(Document doc)
        {
            List<ElementIdAndName> allCategories = new List<ElementIdAndName>();
            try
            {
                foreach (Category c in doc.Settings.Categories)
                {
                    allCategories.Add(new ElementIdAndName(c.Id, c.Name));
                }
                allCategories.Add(new ElementIdAndName(ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")));

                allCategories = allCategories.OrderBy(x => x.Name).ToList();
            }
            catch { }
            return allCategories;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        
    }
}
