// Stand-in for Autodesk.Revit.Exceptions.ArgumentsInconsistentException (Revit API).
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException() { }

        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
