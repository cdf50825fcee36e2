using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Parameter values of elements kept apart from the elements, so that reading them again does
    /// not go to the element.
    /// </summary>
    public interface IElementCachedParameters
    {
        /// <summary>
        /// The kept value of the element's parameter; when none is kept, the factory may give it.
        /// parameterExists tells whether a value was found.
        /// </summary>
        object GetCachedParameterValue(Element element, string parameterName, Func<object> factory, out bool parameterExists);

        void SetCachedParameterValue(Element element, string parameterName, object value, bool parameterExistsOnElement);
    }
}
