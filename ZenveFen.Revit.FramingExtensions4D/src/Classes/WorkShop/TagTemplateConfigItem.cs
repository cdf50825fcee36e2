/*
 * Holds the workshop's tag settings: whether to create tags and which tag family symbol to use.
 * These are saved to TagTemplate.xml, or to a metric/imperial-specific path when that flag is on.
 * GetConfig loads an instance or builds a default one, then Init binds it to a Revit document,
 * fills AllTemplates from the cached list of tag types and resolves the stored choice. The choice
 * is kept three ways (integer id, unique id and family-and-type name), so GetTemplate can still
 * find the symbol by name when the id no longer matches. The TagTemplateId setter and
 * SetAllTemplates both rely on _doc, which Init or SetAllTemplates sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class TagTemplateConfigItem:  INotifyPropertyChanged
    {
        #region Members
        private bool createTag;
        #endregion
        #region Public Properties

       

        public bool CreateTag
        {
            get { return createTag; }
            set { createTag = value; }
        }



        #endregion
        #region Methods

        /// <summary>
        /// The XmlIgnore marks keep the document, the template list and the ElementId wrapper out
        /// of the file, so only CreateTag, TagTemplateUID, TagTemplateID and TagTemplateName are
        /// written. Any failure while saving is swallowed, so the caller cannot tell whether the
        /// save happened.
        /// </summary>
        public void Persist()
        {
            try
            {
                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    string path = AssemblyViewConfig.GetPathToMetricImperial("TagTemplate.xml");
                    ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, path);

                }
                else
                {
                    ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, "TagTemplate.xml");
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the shared TagTemplate.xml first; when the metric/imperial flag is on, that result
        /// is replaced by the unit-specific file, so the shared file's contents are not used if the
        /// unit file cannot be read. A null result or any exception falls through to a fresh
        /// instance with an empty name, which is still bound to doc through Init.
        /// </summary>
        public static TagTemplateConfigItem GetConfig(Document doc)
        {
            try
            {
                var config = ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(TagTemplateConfigItem), "TagTemplate.xml") as TagTemplateConfigItem;
                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    string path = AssemblyViewConfig.GetPathToMetricImperial("TagTemplate.xml");
                    config = ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(TagTemplateConfigItem), path) as TagTemplateConfigItem;

                }
                
                if (config != null)
                {
                    // Init must run before returning so that later TagTemplateId sets and
                    // GetTemplate calls have a document and a template list to work with.
                    config.Init(doc);
                    return config;
                }

            }
            catch { }

            var newConfig = new TagTemplateConfigItem();
            newConfig.InitDefault();
            newConfig.Init(doc);
            return newConfig;
        }

        public void InitDefault()
        {
            TagTemplateName = "";
        }
        #endregion
        #region Revit Tag Template

        string _tagTemplateUID = "";
        public string TagTemplateUID { get => _tagTemplateUID; set => _tagTemplateUID = value; }

        int _tagTemplateID = -1;

        public int TagTemplateID
        {
            get { return _tagTemplateID; }
            set { _tagTemplateID = value; }
        }
        
        /// <summary>
        /// Only wraps TagTemplateID. Setting it stores the integer, refreshes UID and name from
        /// _doc and raises PropertyChanged; a null value is ignored entirely. Assigning
        /// InvalidElementId stores -1, which normally leads UpdateTypeInfo to clear UID and name.
        /// </summary>
        [XmlIgnore]
        public ElementId TagTemplateId
        {
            get { 
                
                return new ElementId(TagTemplateID);
          
            }
            set { if (value != null)
                {
                    TagTemplateID = value.IntegerValue;

                    UpdateTypeInfo(_doc);

                    OnPropertyChanged(nameof(TagTemplateId));
                } }
        }

        private string _tagTemplateName = "";
        public string TagTemplateName
        {
            get { return _tagTemplateName; }
            set { _tagTemplateName = value; }
        }



        //Constructors

        public TagTemplateConfigItem()
        {


        }

        public TagTemplateConfigItem(ElementId tagTemplateTypeId)
        {

            // _doc is still null while this constructor runs, so the UpdateTypeInfo call made by
            // the setter gets no document; only the integer id is sure to be set.
            TagTemplateId = tagTemplateTypeId;
        }




        //Methods           

        public void UpdateTypeInfo(Document doc)
        {
            try
            {


                var type = CollectorUtils.GetElement(doc, TagTemplateId) as FamilySymbol;

                // When the id points to nothing or to a non-symbol, UID and name keep their old
                // values, which lets GetTemplate still match by name later; only an explicitly
                // invalid id clears them.
                if (type != null)
                {
                    TagTemplateUID = type.UniqueId;
                    TagTemplateName = ElementInfoUtils.GetFamilyAndTypeName(type);

                }
                else if (TagTemplateId == ElementId.InvalidElementId)
                {
                    TagTemplateUID = "";
                    TagTemplateName = "";
                }
            }
            catch { }
        }

        /// <summary>
        /// Filled by Init or SetAllTemplates with the document's tag types plus a None entry;
        /// GetTemplate searches it by name.
        /// </summary>
        [XmlIgnore]
        public List<VM.ElementAndIdAndName> AllTemplates { get => _allTeplates; set => _allTeplates = value; }

        private List<VM.ElementAndIdAndName> _allTeplates = new List<VM.ElementAndIdAndName>();

        /// <summary>
        /// Writes the backing fields directly, so unlike the TagTemplateId setter it raises no
        /// PropertyChanged and does not itself refresh the name. When nothing resolves, only the id
        /// is reset to -1, while UID and name stay for a later name match.
        /// </summary>
        public void SetAllTemplates(List<VM.ElementAndIdAndName> allTemplates, Document doc = null)
        {
            _allTeplates = allTemplates;

            if (doc != null)
            {
                _doc = doc;
            }

            try
            {
                var viewType = GetTemplate(_doc);
                if (viewType != null)
                {
                    _tagTemplateID = viewType.Id.IntegerValue;

                    _tagTemplateUID = viewType.UniqueId;
                }
                else
                {
                    _tagTemplateID = ElementId.InvalidElementId.IntegerValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Resolves in three steps: the stored id in doc, then an AllTemplates entry whose
        /// family-and-type name equals TagTemplateName, then one whose bare type name equals it.
        /// For example, if id 12345 no longer exists but an entry's type name equals the stored
        /// name, that entry's id is written back so the next call succeeds at step one. A blank
        /// name, a null list or any exception yields null.
        /// </summary>
        public FamilySymbol GetTemplate(Document doc)
        {
            try
            {

                if (CollectorUtils.GetElement(doc, TagTemplateId) is FamilySymbol result)
                {
                    return result;
                }
                if (!string.IsNullOrWhiteSpace(TagTemplateName))
                {
                    var elem = AllTemplates.Find(x => x.Elem != null && ElementInfoUtils.GetFamilyAndTypeName(x.Elem, false) == TagTemplateName);

                    //if not found we try to get it only by name.
                    if (elem == null)
                    {
                        elem = AllTemplates.Find(x => x != null && x.Elem != null && x.Elem.Name == TagTemplateName);

                        //modify the id so that next time we can fetch it with the id
                        if (elem != null)
                        {
                            try
                            {
                                TagTemplateID = elem.Elem.Id.IntegerValue;
                                // UpdateTypeInfo reads the element from the entry's own document;
                                // since TagTemplateID now points to a FamilySymbol there, it
                                // overwrites TagTemplateUID and TagTemplateName with that symbol's
                                // current values.
                                UpdateTypeInfo(elem.Elem.Document);
                            }
                            catch { }
                        }
                    }


                    if (elem != null)
                    {
                        // The result is fetched from doc by the entry's id, not taken from the
                        // entry's Elem.
                        return CollectorUtils.GetElement(doc, elem.ElementID) as FamilySymbol;
                    }

                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Order matters: _doc and AllTemplates must be set before GetTemplate, because the name
        /// fallback searches the list. Assigning through TagTemplateId then refreshes UID and name
        /// and raises PropertyChanged. If nothing resolves, the loaded id, UID and name are left as
        /// they were.
        /// </summary>
        public void Init(Document doc)
        {
            _doc = doc;

            AllTemplates = GetAllTagTemplatesInDocument(doc);
            var viewType = GetTemplate(doc);
            if (viewType != null)
            {
                TagTemplateId = viewType.Id;
            }
        }


        /// <summary>
        /// Public but kept out of the XML; set by Init or SetAllTemplates and read by the
        /// TagTemplateId setter.
        /// </summary>
        [XmlIgnore]
        public Document _doc;

        /// <summary>
        /// Collects element types in the categories listed in GLOBAL_PARAMETERS.TagCategories. The
        /// foreach casts each one to FamilySymbol outside the inner try, so an element of another
        /// type throws and the outer catch returns the symbols gathered up to that point.
        /// </summary>
        public static List<FamilySymbol> GetTagSymbol(Document doc)
        {
            var viewTypeList = new List<FamilySymbol>();
            try
            {
                var filter = new ElementMulticategoryFilter(GLOBAL_PARAMETERS.TagCategories);
                var col = new FilteredElementCollector(doc);
                var elemCollect = col.WherePasses(filter).WhereElementIsElementType().ToElements();
                foreach (FamilySymbol viewType in elemCollect)
                {
                    try
                    {
                        if (viewType != null)
                        {
                            viewTypeList.Add(viewType);
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch { }



            return viewTypeList;
        }


        public static List<VM.ElementAndIdAndName> GetAllTagTemplatesInDocument(Document doc)
        {
            // The cache key is the same for every document; doc only reaches the factory.
            return Cache.GlobalCache.CacheManager.Get<List<VM.ElementAndIdAndName>>(WorkshopCache.AllTagTemplatesKey, () => GetAllTagTemplatesInDocumentInner(doc));
        }

        public static List<VM.ElementAndIdAndName> GetAllTagTemplatesInDocumentInner(Document doc)
        {
            var allViewTypesInproject = new List<VM.ElementAndIdAndName>();
            try
            {
                var viewTypeList = GetTagSymbol(doc);
                if (viewTypeList != null && viewTypeList.Count > 0)
                {
                    foreach (var viewType in viewTypeList)
                    {
                        allViewTypesInproject.Add(new VM.ElementAndIdAndName(viewType, viewType.Id, ElementInfoUtils.GetFamilyAndTypeName(viewType)));
                    }
                }

                // The None entry carries InvalidElementId, so picking it stands for no tag type.
                // It is added before sorting, so it is ordered by its localized caption like any
                // other entry.
                allViewTypesInproject.Add(new VM.ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalListItemNone", "-- None --")));
                allViewTypesInproject = allViewTypesInproject.OrderBy(x => x.Name).ToList();
            }
            catch { }
            // A failure part way through returns the list as built so far, possibly unsorted and
            // without the None entry.
            return allViewTypesInproject;
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
