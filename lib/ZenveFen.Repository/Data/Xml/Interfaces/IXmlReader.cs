namespace ZenveFen.Repository.Data.Xml.Interfaces
{
    /// <summary>
    /// Reads a T from XML.
    /// </summary>
    public interface IXmlReader<out T>
    {
        T Read();
    }
}
