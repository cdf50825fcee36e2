using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The column sizes of a window's lists, kept in an XML file of the tools' application data.
    /// </summary>
    public class ColumnSizePeristance
    {
        /// <summary>
        /// The sizes stored in the file; new ones where the file is missing or unreadable.
        /// </summary>
        public static ColumnSizePeristance Get(string fileName)
        {
            try
            {
                if (ApplicationData.DeserializeXml(typeof(ColumnSizePeristance), fileName) is ColumnSizePeristance sizes)
                    return sizes;
            }
            catch
            {
            }
            return new ColumnSizePeristance();
        }

        public void Persist(string fileName)
        {
            ApplicationData.SerializeXml(this, fileName);
        }
    }
}
