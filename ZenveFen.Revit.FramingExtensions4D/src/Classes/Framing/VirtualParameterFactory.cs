/*
 * Create returns a new provider each call, and that provider persists an element's virtual
 * parameters by passing it to StudInfo.PersistElementParameters.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

public static class VirtualParameterFactory
{
    public static IPersistVirtualParameter Create()
    {
        return new StudInfoVirtualParametersProvider();
    }
}

public class StudInfoVirtualParametersProvider : IPersistVirtualParameter
{
    public void PersistVirtualParameters(Element element)
    {
        StudInfo.PersistElementParameters(element);
    }
}
