/*
 * Stores one view template choice for an assembly view type as a unique id, an integer id and a
 * name. This lets it be saved to XML and found again in a project where the ids may differ.
 * SetAllViewTemplates gives it a document and a list of candidate templates, then resolves and
 * records the current match. GetViewTemplate resolves by unique id first, then by name among the
 * candidates filtered by view kind, then by integer id, and logs a warning when a named template
 * cannot be found. ApplyTo assigns the resolved template to a view and logs when the view rejects
 * it. Members marked XmlIgnore are runtime state only and are not saved.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Resources.ML;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using System.ComponentModel;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class ViewTemplateConfigItem : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Empty UID and name with id -1 means no template is chosen.
        /// </summary>
        private string _viewTemplateUID = "";
        private int _viewTemplateID = -1;
        private string _viewTemplateName = "";
        private RevitAssemblyViewType _assViewType = RevitAssemblyViewType.Invalid;
        private bool _readOnly = false;

        public RevitAssemblyViewType AssViewType
        {
            get { return _assViewType; }
            set { _assViewType = value; }
        }

        /// <summary>
        /// Runtime document set by SetAllViewTemplates. The ViewTemplateId setter uses it to
        /// refresh the UID and name.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.DB.Document _doc;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        public string ViewTemplateUID
        {
            get { return _viewTemplateUID; }
            set { _viewTemplateUID = value; }
        }

        public int ViewTemplateID
        {
            get { return _viewTemplateID; }
            set { _viewTemplateID = value; }
        }

        /// <summary>
        /// Builds a new ElementId from the stored integer on every read. The setter ignores null;
        /// otherwise it stores the integer, refreshes the UID and name from _doc, and raises the
        /// change notification.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.DB.ElementId ViewTemplateId
        {
            get { return new Autodesk.Revit.DB.ElementId(ViewTemplateID); }
            set
            {
                if (value != null)
                {
                    ViewTemplateID = value.IntegerValue;
                    UpdateTypeInfo(_doc);

                    OnPropertyChanged("ViewTemplateId");
                }
            }
        }

        public string ViewTemplateName
        {
            get { return _viewTemplateName; }
            set { _viewTemplateName = value; }
        }





        private List<ElementAndIdAndName> _allViewTemplates;
        /// <summary>
        /// Parameterless constructor needed by XML deserialization.
        /// </summary>
        public ViewTemplateConfigItem()
        {

        }
        private ScheduleCountType countType = ScheduleCountType.ByAssemblyInstance;

        /// <summary>
        /// DisplayName gives the label shown for this property in property grids.
        /// </summary>
        [DisplayName("Count Field Type")]
        public ScheduleCountType CountType
        {
            get { return countType; }
            set { countType = value; }
        }

        public ViewTemplateConfigItem(RevitAssemblyViewType assemblyViewType, View viewTemplate, bool readOnly = false)
        {
            AssViewType = assemblyViewType;
            _readOnly = readOnly;
            if (viewTemplate != null)
            {
                ViewTemplateId = viewTemplate.Id;
                // Set after the id, so the UID and name always match the given template, whatever
                // UpdateTypeInfo did with a null _doc.
                SetDataFromElement(viewTemplate);
            }
            else
            {
                // The id becomes InvalidElementId; the UID and name keep their empty defaults
                // unless UpdateTypeInfo clears them.
                ViewTemplateId = ElementId.InvalidElementId;
            }
        }

        /// <summary>
        /// A found view overwrites all three identifiers. An invalid id clears the UID and name. A
        /// valid id that matches nothing leaves the stored UID and name untouched, so
        /// GetViewTemplate can still find the template by them later.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                View view = CollectorUtils.GetElement(doc, ViewTemplateId) as View;
                if (view != null)
                {
                    SetDataFromElement(view);
                }
                else if (ViewTemplateId == ElementId.InvalidElementId)
                {
                    ViewTemplateUID = "";
                    ViewTemplateName = "";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// All three identifiers come from one view, which keeps them consistent with each other.
        /// </summary>
        private void SetDataFromElement(View fsReal)
        {
            ViewTemplateUID = fsReal.UniqueId;
            ViewTemplateID = fsReal.Id.IntegerValue;
            ViewTemplateName = fsReal.Name;
        }
        [XmlIgnore]
        public List<ElementAndIdAndName> AllViewTemplates
        {
            get
            {
                return _allViewTemplates;
            }
            set
            {
                _allViewTemplates = value;
            }
        }

        /// <summary>
        /// Must run before GetViewTemplate or GetTemplate can look up by name, since those read
        /// AllViewTemplates. Resolution passes no view and no item config, so a missing template is
        /// not logged here. The id is written to the field directly, which skips UpdateTypeInfo and
        /// the notification. When nothing is found, only the id is reset to invalid and the UID and
        /// name are kept.
        /// </summary>
        public void SetAllViewTemplates(Document doc, List<ElementAndIdAndName> viewTemplates, RevitAssemblyViewType revitAssemblyViewType)
        {
            _doc = doc;
            _allViewTemplates = viewTemplates;

            AssViewType = revitAssemblyViewType;

            try
            {
                View v = GetViewTemplate(_doc, null);
                if (v != null)
                {
                    _viewTemplateID = v.Id.IntegerValue;
                    SetDataFromElement(v);
                }
                else
                {
                    _viewTemplateID = ElementId.InvalidElementId.IntegerValue;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The result is null when nothing matches. A warning is logged only when a name is
        /// configured and a view (other than a sheet or schedule) or an item config was passed.
        /// </summary>
        public View GetViewTemplate(
            Document doc,
            View v = null,
            AssemblyViewConfigItem itemConfig = null)
        {
            try
            {
                View viewTemplate = CollectorUtils.GetElement(doc, ViewTemplateUID) as View;
                if (viewTemplate != null)
                {
                    return viewTemplate;
                }

                if (!string.IsNullOrWhiteSpace(ViewTemplateName))
                {
                    // AllViewTemplates must be set. If it is null, the exception is caught and the
                    // method returns null without trying the id or logging anything.
                    var res = AllViewTemplates.FindAll(x => x.Name == ViewTemplateName);
                    if (res.Any())
                    {
                        var elements = res.Select(x => CollectorUtils.GetElement(doc, x.ElementID));
                        if (AssViewType == RevitAssemblyViewType.Sheet)
                        {
                            // If no ViewSheet matches, control falls through to the integer id
                            // lookup.
                            var viewTemplate2 = elements.FirstOrDefault(x => x is ViewSheet) as View;
                            if (viewTemplate2 != null)
                            {
                                return viewTemplate2;
                            }
                        }
                        else if (AssViewType == RevitAssemblyViewType.TreeDOrtho)
                        {
                            // viewTemplate is still null here because the unique id lookup failed,
                            // so the first View3D among the name matches is taken.
                            if (!(viewTemplate is View3D))
                            {
                                viewTemplate = elements.FirstOrDefault(x => x is View3D) as View;
                            }
                        }
                        else if (AssemblyViewTypeUtiltes.IsSchedule(AssViewType))
                        {
                            if (!(viewTemplate is ViewSchedule))
                            {
                                viewTemplate = elements.FirstOrDefault(x => x is ViewSchedule) as View;
                            }
                        }
                        else
                        {
                            // Any other view type takes the first name match whatever its class.
                            return elements.First() as View;
                        }
                        if (viewTemplate != null)
                        {
                            return viewTemplate;
                        }
                    }
                }

                // Lookup by integer id. 3D ortho views accept only a View3D and schedule types
                // only a ViewSchedule; all other types, sheets included, accept any View.
                viewTemplate = CollectorUtils.GetElement(doc, ViewTemplateId) as View;
                if (viewTemplate != null)
                {
                    if (AssViewType == RevitAssemblyViewType.TreeDOrtho)
                    {
                        if (viewTemplate is View3D)
                        {
                            return viewTemplate;
                        }
                    }
                    else
                    {
                        if (AssemblyViewTypeUtiltes.IsSchedule(AssViewType))
                        {
                            if (viewTemplate is ViewSchedule)
                            {
                                return viewTemplate;
                            }
                        }
                        else
                        {
                            return viewTemplate;
                        }
                    }
                }

                // An item with no name returns null quietly; only a configured but unresolved name
                // is reported.
                if (!string.IsNullOrWhiteSpace(ViewTemplateName))
                {
                    if (v != null)
                    {
                        if (!(v is ViewSheet) && !(v is ViewSchedule))
                        {
                            AssemblyErrorLoger.Log(ReportItemType.ViewTemplateNotFoundInCurrentProject, v,
                            string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnViewTemplateNotFoundInCurrentProject), ViewTemplateName));
                        }
                    }
                    else if (itemConfig != null)
                    {
                        AssemblyErrorLoger.Log(ReportItemType.ViewTemplateNotFoundInCurrentProject, itemConfig,
                        string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnViewTemplateNotFoundInCurrentProject), ViewTemplateName));
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Unlike GetViewTemplate, there is no unique id step. The id match must be a ViewSchedule,
        /// while the name fallback returns the first candidate's element with no type check.
        /// </summary>
        public Autodesk.Revit.DB.Element GetTemplate(Document doc)
        {
            try
            {
                Autodesk.Revit.DB.Element viewTemplate = CollectorUtils.GetElement(doc, ViewTemplateId) as Autodesk.Revit.DB.ViewSchedule;
                if (viewTemplate != null)
                {
                    return viewTemplate;
                }

                if (!string.IsNullOrWhiteSpace(ViewTemplateName))
                {
                    var res = AllViewTemplates.Find(x => x.Name == ViewTemplateName);
                    if (res != null)
                    {
                        return CollectorUtils.GetElement(doc, res.ElementID);
                    }
                }

            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Resolves in the view's own document and passes no view, so a missing template is not
        /// logged here. Assigning ViewTemplateId needs an open transaction; exceptions are
        /// swallowed. A template the view rejects is logged, except for sheets and schedules.
        /// </summary>
        public void ApplyTo(View view)
        {
            try
            {
                if (view != null)
                {
                    View viewTemplate = GetViewTemplate(view.Document, null);
                    if (viewTemplate != null)
                    {
                        if (view.IsValidViewTemplate(viewTemplate.Id))
                        {
                            view.ViewTemplateId = viewTemplate.Id;
                        }
                        else if (!(view is ViewSheet) && !(view is ViewSchedule))
                        {
                            AssemblyErrorLoger.Log(ReportItemType.ViewTemplateIsInvalidForView, view,
                                string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnViewTemplateIsInvalidForView), ViewTemplateName));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #region implementation of INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copied to a local so a subscriber removed between the null check and the call cannot
            // cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
