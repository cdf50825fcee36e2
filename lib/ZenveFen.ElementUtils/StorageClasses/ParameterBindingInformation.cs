using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// How a parameter of the document is bound to elements.
    /// </summary>
    public class ParameterBindingInformation
    {
        public ParameterBindingInformation(Binding bindingType)
        {
            BindingType = bindingType;
        }

        public Binding BindingType { get; private set; }
    }
}
