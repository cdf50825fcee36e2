/*
 * Exposes a settable dictionary of extra settings with string keys and values of any type.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    using System.Collections.Generic;

    public interface IAdditionalSettings
    {
        Dictionary<string, object> AdditionalSettings { get; set; }
    }
}
