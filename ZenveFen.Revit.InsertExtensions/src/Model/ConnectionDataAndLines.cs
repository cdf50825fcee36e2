using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// A connection with the layout and array lines limited to it.
    /// </summary>
    public class ConnectionDataAndLines
    {
        public ConnectionDataAndLines(ConnectionData connection, LayoutAndArrayLines lines)
        {
            Connection = connection;
            Lines = lines;
        }

        public ConnectionData Connection { get; }

        public LayoutAndArrayLines Lines { get; }
    }
}
