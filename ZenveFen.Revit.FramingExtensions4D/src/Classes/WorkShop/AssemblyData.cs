/*
 * Reads an assembly instance's transform and main element once, at construction. It then answers
 * whether that main element gets the smart-assemblies special case. The answer is true only when
 * the global smart-assemblies setting is on and BeamUtils reports the element as sloped structural
 * framing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;



using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class AssemblyData
    {
        public Transform AssemblyTransform { get; set; }
        public Element MainElement { get; set; }

        public AssemblyData(AssemblyInstance assemblie)
        {
            AssemblyTransform = assemblie.GetAssemblyTransform();
            MainElement = assemblie.GetMainElementOfAssembly();
        }


        public bool SpecialCaseSmartAssemblies()
        {
            //==============================================//
            //SpecialCase for Smart Assemblies Enabling Join//
            //==============================================//
            return IsAssemblyMainElementSlopedStructuralFraming(MainElement);
        }


        public static bool IsAssemblyMainElementSlopedStructuralFraming(Element mainElement)
        {
            // When the global setting is off, this returns false without inspecting the element at
            // all.
            if (!GLOBAL_SETTINGS.IsSmartAssemblies) return false;
            return BeamUtils.IsStructuralFramingAndSloped(mainElement, true);
        }
    }
}
