// Stand-in for Autodesk.Revit.Exceptions.InvalidOperationException (Revit API).
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException() { }

        public InvalidOperationException(string message) : base(message) { }
    }
}
