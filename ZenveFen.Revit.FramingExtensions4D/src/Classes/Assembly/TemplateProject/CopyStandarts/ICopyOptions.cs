/*
 * Declares a rule that takes template and project element lists of one element type and returns a
 * resulting element list.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public interface ICopyOptions
    {
        List<Element> ApplyCopyOptions<T>(List<T> templateElements, List<T> projectElements) where T : Element;
    }
}
