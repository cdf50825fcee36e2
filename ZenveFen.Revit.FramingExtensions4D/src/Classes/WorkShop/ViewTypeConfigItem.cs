/*
 * Holds a chosen Revit view family type in the inherited Id, Uid and Name, keeping all three in
 * step with the element whenever it can be found. InitDocument or SetTemplates binds a document;
 * RevitElementId and UpdateTypeInfo use that binding, while GetTemplate and ApplyTo take the
 * document as an argument. GetTemplate resolves by unique id, then by display name in
 * AllTemplates, then by integer id, and ApplyTo uses the result to change a view's type. The list
 * of choices comes from a cached, sorted list of detail and section view types with an optional No
 * Template entry.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ZenveFen.Utilities;
using Ac.Mui;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class ViewTypeConfigItem : NewFolder.PersistableElement, INotifyPropertyChanged
    {

        #region Revit ViewType
        /// <summary>
        /// Not serialized; it wraps the inherited integer Id. Setting it refreshes Uid and Name
        /// through UpdateTypeInfo using _doc and raises PropertyChanged, so InitDocument has to
        /// come first for the refresh to find anything. A null value is ignored.
        /// </summary>
        [XmlIgnore]
        public ElementId RevitElementId
        {
            get
            {

                return new ElementId(Id);

            }
            set
            {
                if (value != null)
                {
                    Id = value.IntegerValue;
                    UpdateTypeInfo(_doc);

                    OnPropertyChanged(nameof(RevitElementId));
                }
            }
        }



        [XmlIgnore]
        Document _doc;




        /// <summary>
        /// Default constructor, required for XML serialization
        /// </summary>
        public ViewTypeConfigItem()
        {


        }

        public ViewTypeConfigItem(ElementId viewTypeId)
        {

            // _doc is still null here, so the refresh started by the setter runs without a
            // document.
            RevitElementId = viewTypeId;
        }




        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                var type = GetElement(doc);
                // An id that points to nothing, or to something that is not a view family type,
                // leaves Uid and Name as they were; only InvalidElementId clears them.
                if (type != null)
                {
                    SetElementData(type);
                }
                else if (RevitElementId == ElementId.InvalidElementId)
                {
                    Uid = "";
                    base.Name = "";
                }
            }
            catch { }
        }

        /// <summary>
        /// Name comes from GetFamilyAndTypeNameFromParameter, the same function used to name the
        /// list entries, which is what lets GetTemplate match this Name against AllTemplates.
        /// </summary>
        private void SetElementData(ViewFamilyType element)
        {
            Uid = element.UniqueId;
            base.Name = ElementInfoUtils.GetFamilyAndTypeNameFromParameter(element);
            Id = element.Id.IntegerValue;

        }

        private ViewFamilyType GetElement(Document doc)
        {
            var viewType = CollectorUtils.GetElement(doc, RevitElementId) as ViewFamilyType;

            return viewType;
        }





        List<VM.ElementAndIdAndName> _allTeplates = new List<VM.ElementAndIdAndName>();

        [XmlIgnore]
        public List<VM.ElementAndIdAndName> AllTemplates
        {
            get => _allTeplates;
            set => _allTeplates = value;
        }

        /// <summary>
        /// Tries the stored Uid first, then an AllTemplates entry whose Name equals this Name, then
        /// the integer id. The name step runs only when Name is not blank and the list has entries.
        /// No match or any exception returns null.
        /// </summary>
        public ViewFamilyType GetTemplate(Document doc)
        {
            try
            {
                if (CollectorUtils.GetElement(doc, Uid) is ViewFamilyType result)
                {
                    return result;
                }
                if (!string.IsNullOrWhiteSpace(Name) && !ZenveFen.Utilities.CollectionUtils.IsNullOrEmptyIList(AllTemplates))
                {
                    // Matches on display name alone; the first entry with an equal name wins.
                    var it = AllTemplates.Find(x => { return x.Name == this.Name; });
                    if (it != null)
                    {
                        return CollectorUtils.GetElement(doc, it.ElementID) as ViewFamilyType;
                    }
                }
                result = CollectorUtils.GetElement(doc, RevitElementId) as ViewFamilyType;
                if (result != null)
                {
                    return result;
                }
            }
            catch { }

            return null;

        }

        public void InitDocument(Document doc)
        {

            _doc = doc;

        }

        public static List<VM.ElementAndIdAndName> GetAllTemplatesInProject(Document doc, bool addNone = true)
        {
            // The cache key is the same for every document and does not include addNone, which
            // only reaches the factory.
            return Cache.GlobalCache.CacheManager.Get<List<VM.ElementAndIdAndName>>(WorkshopCache.AllViewTypesTemplatesKey, () => GetAllTemplatesInProjectInner( doc,addNone));
        }

        private static List<VM.ElementAndIdAndName> GetAllTemplatesInProjectInner(Document doc, bool addNone = true)
        {
            var allViewTypesInproject = new List<VM.ElementAndIdAndName>();
            try
            {
                var viewTypeList = ZenveFen.ElementUtils.ViewUtils.GetAllViewTypesDetailAndSection(doc, false);
                foreach (var viewType in viewTypeList)
                {
                    allViewTypesInproject.Add(new VM.ElementAndIdAndName(viewType, viewType.Id, ElementInfoUtils.GetFamilyAndTypeNameFromParameter(viewType)));
                }
            }
            catch { }

            // This sits outside the try, so the No Template entry is present even when collecting
            // the view types fails.
            if (addNone)
            {
                allViewTypesInproject.Add(new VM.ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }

            allViewTypesInproject = allViewTypesInproject.OrderBy(x => x.Name).ToList();

            return allViewTypesInproject;
        }


        /// <summary>
        /// Writes through SetElementData or Id directly and raises no PropertyChanged. When nothing
        /// resolves, only Id becomes -1; Uid and Name stay, so a later GetTemplate can still match
        /// by them.
        /// </summary>
        public void SetTemplates(List<VM.ElementAndIdAndName> allTemplates, Document doc = null)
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
                    SetElementData(viewType);
                }
                else
                {
                    Id = ElementId.InvalidElementId.IntegerValue;
                }
            }
            catch { }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public Document GetDocument()
        {
            return _doc;
        }

        /// <summary>
        /// Set Viewtype to a given view
        /// </summary>
        /// <param name="view"></param>
        public void ApplyTo(View view)
        {
            try
            {
                if (view != null)
                {
                    // The type is resolved in the view's own document, not in _doc.
                    var viewType = GetTemplate(view.Document);
                    if (viewType != null)
                    {
                        Element elem = view;
                        // ChangeTypeId modifies the model, so the caller needs an open
                        // transaction; any failure, including having none open, is swallowed and
                        // the view keeps its type.
                        elem.ChangeTypeId(viewType.Id);
                        view = elem as View;
                    }
                }

            }
            catch { }
        }



        #endregion
    }
}
