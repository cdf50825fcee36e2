/*
 * Contract to persist virtual parameters onto a given Revit Element.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    public interface IPersistVirtualParameter
    {
        void PersistVirtualParameters(Element element);
    }
}
