/*
 * Couples a Revit parameter with the integer ids of the categories it was found in and a flag for
 * being read from an element type. The category set stays mutable, and
 * DocumentSharedParameterProvider adds to it.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class ParameterWithCategories 
    {
        public ParameterWithCategories(HashSet<int> categories, Parameter parameter, bool isTypeParameter)
        {
            Categories = categories;
            Parameter = parameter;
            IsTypeParameter = isTypeParameter;
        }

        public HashSet<int> Categories { get; private set; }

        public Parameter Parameter { get; private set; }

        public bool IsTypeParameter { get; private set; }

    }
}
