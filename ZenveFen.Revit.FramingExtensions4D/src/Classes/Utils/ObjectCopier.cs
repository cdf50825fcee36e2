using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Deep copies of settings objects, made by writing them to XML and reading them back.
    /// </summary>
    public static class ObjectCopier
    {
        /// <summary>
        /// A copy of what XmlSerializer writes of the object (its runtime type); null for null.
        /// </summary>
        public static T CloneXML<T>(this T source)
        {
            return source == null ? default(T) : source.CloneObjectByXmlSerialization();
        }
    }
}
