using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Reads the object of T that an element holds in the provided schema.
    /// </summary>
    public class InfoFromExtendedDataSchemaProvider<T> : IValueProvider<Element, T>
    {
        public InfoFromExtendedDataSchemaProvider(IProvider<GeneralElementSchema<T>> persistanceSchemaProvider)
        {
            PersistanceSchemaProvider = persistanceSchemaProvider;
        }

        public IProvider<GeneralElementSchema<T>> PersistanceSchemaProvider { get; }

        /// <summary>
        /// The default of T when there is no schema provider or the element holds nothing.
        /// </summary>
        public T Provide(Element element)
        {
            var schema = PersistanceSchemaProvider?.Provide();
            return schema == null ? default(T) : schema.GetInfo(element);
        }
    }
}
