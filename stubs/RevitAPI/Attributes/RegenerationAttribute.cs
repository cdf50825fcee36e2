// Stand-in for Autodesk.Revit.Attributes.RegenerationAttribute (Revit API): when an external command's
// changes are regenerated.
using System;

namespace Autodesk.Revit.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
            Option = option;
        }

        public RegenerationOption Option { get; }
    }
}
