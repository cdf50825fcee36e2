using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// What the dimensioning of an assembly view keeps on the view (as XML in its "AssemblyDimensions"
    /// parameter): the grid markers placed in it and the offsets of the sheathing dimensions.
    /// </summary>
    public class ViewDimensions
    {
        private const string ParameterName = "AssemblyDimensions";

        [XmlIgnore]
        private View _view;

        public List<ViewGridInstance> GridAnnotationInstances { get; set; } = new List<ViewGridInstance>();

        /// <summary>How far the sheathing stands out from the frame, as its dimensions measured it.</summary>
        public double SheetingOffset { get; set; }

        /// <summary>How much the sheathing is lengthened on the left, at the top or bottom.</summary>
        public double LeftSideLenghtenedTopOrBottom { get; set; }

        /// <summary>The data kept on the view; empty data when it keeps none or it can't be read.</summary>
        public static ViewDimensions GetViewDimensions(View view)
        {
            ViewDimensions result = null;
            try
            {
                string xml = ParameterUtils.GetParameterValueString(view, ParameterName);
                if (!string.IsNullOrWhiteSpace(xml))
                    result = Serializer.DeserializeXml(xml, typeof(ViewDimensions), true) as ViewDimensions;
            }
            catch
            {
            }
            result = result ?? new ViewDimensions();
            result._view = view;
            return result;
        }

        public void Persist(View view)
        {
            _view = view;
            ParameterUtils.SetParameterValue(view, ParameterName, Serializer.SerializeXml(this));
        }

        /// <summary>Deletes the dimensions of the view (not its spot dimensions).</summary>
        internal void DeleteDimensions(Document doc) =>
            DeleteInView(doc, e => e is Dimension && !(e is SpotDimension));

        internal void DeleteSpotDimensions(Document doc) => DeleteInView(doc, e => e is SpotDimension);

        /// <summary>Deletes the grid markers placed in the view, and forgets them.</summary>
        internal void DeleteGridAnnotations(Document doc)
        {
            foreach (ViewGridInstance instance in GridAnnotationInstances)
            {
                Element marker = doc.GetElement(instance.GridAnnotationInView?.Uid ?? "");
                if (marker != null) doc.Delete(marker.Id);
            }
            GridAnnotationInstances.Clear();
            if (_view != null) Persist(_view);
        }

        private void DeleteInView(Document doc, System.Func<Element, bool> kind)
        {
            if (_view == null) return;
            List<ElementId> ids = new FilteredElementCollector(doc, _view.Id).WhereElementIsNotElementType().Where(e => e.OwnerViewId == _view.Id && kind(e)).Select(e => e.Id).ToList();
            if (ids.Any()) doc.Delete(ids);
        }
    }
}
