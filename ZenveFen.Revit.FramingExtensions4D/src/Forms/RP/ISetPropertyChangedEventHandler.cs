using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// A group of rule fields that hands a change handler on to each field it holds.
    /// </summary>
    public interface ISetPropertyChangedEventHandler
    {
        void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler);
    }
}
