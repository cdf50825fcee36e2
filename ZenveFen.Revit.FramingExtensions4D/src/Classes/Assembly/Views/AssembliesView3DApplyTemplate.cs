using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views
{
    /// <summary>
    /// Turns the 3D views of an assembly as the 3D view on the template sheet is turned towards its
    /// own assembly.
    /// </summary>
    public class AssembliesView3DApplyTemplate
    {
        private readonly AssemblyInstance _assembly;
        private readonly List<View> _assemblyViews;
        private readonly ViewSheet _templateSheet;

        public AssembliesView3DApplyTemplate(AssemblyInstance assembly, List<View> assemblyViews, ViewSheet templateSheet)
        {
            _assembly = assembly;
            _assemblyViews = assemblyViews;
            _templateSheet = templateSheet;
        }

        /// <summary>
        /// Each 3D view of the assembly takes the orientation of the template sheet's 3D view,
        /// carried from the template's assembly to this one (the template's own when the sheet
        /// belongs to no assembly).
        /// </summary>
        public void ApplyView3DTemplates()
        {
            var template = _templateSheet.GetViewsOnSheet().OfType<View3D>().FirstOrDefault();
            if (template == null)
            {
                return;
            }
            var templateAssembly = _templateSheet.GetAssemblyFromElement() ?? template.GetAssemblyFromElement();
            var toThisAssembly = templateAssembly == null
                ? Transform.Identity
                : _assembly.GetTransform().Multiply(templateAssembly.GetTransform().Inverse);
            var orientation = template.GetOrientation();
            foreach (var view in _assemblyViews.OfType<View3D>().Where(v => v.Id != template.Id))
            {
                view.SetOrientation(new ViewOrientation3D(toThisAssembly.OfPoint(orientation.EyePosition),
                    toThisAssembly.OfVector(orientation.UpDirection), toThisAssembly.OfVector(orientation.ForwardDirection)));
            }
        }
    }
}
