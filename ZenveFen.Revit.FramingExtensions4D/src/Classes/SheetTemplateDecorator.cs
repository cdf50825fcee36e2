using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The sheets that assembly sheets are made after: named by the sheet item's template, found in
    /// the document or else in the template project that the settings name.
    /// </summary>
    public static class SheetTemplateDecorator
    {
        /// <summary>
        /// The template sheet of the item: the sheet its template names in the document, else the
        /// sheet of that name in the template project; null when there is none.
        /// </summary>
        public static ViewSheet GetSheetTemplate(AssemblyViewConfigItem item, Document doc, View view = null)
        {
            if (item?.ViewTemplate == null)
            {
                return null;
            }
            if (item.ViewTemplate.GetViewTemplate(doc, view, item) is ViewSheet sheet)
            {
                return sheet;
            }
            var name = item.ViewTemplate.ViewTemplateName;
            var templateDocument = GetTemplateDocument(doc);
            if (templateDocument == null || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            return new FilteredElementCollector(templateDocument).OfClass(typeof(ViewSheet)).Cast<ViewSheet>()
                .FirstOrDefault(s => s.Name == name);
        }

        /// <summary>The template project that the settings name, opened; null when there is none or its file is missing.</summary>
        public static Document GetTemplateDocument(Document doc)
        {
            var path = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
            return path == null ? null : DocumentUtils.OpenDocument(doc.Application, path);
        }
    }
}
