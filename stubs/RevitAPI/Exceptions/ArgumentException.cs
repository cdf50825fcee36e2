// Stand-in for Autodesk.Revit.Exceptions.ArgumentException (Revit API): an argument that Revit rejects.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException() { }
        public ArgumentException(string message) : base(message) { }
    }
}
