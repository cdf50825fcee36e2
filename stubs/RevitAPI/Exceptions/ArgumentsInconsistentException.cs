// Stand-in for Autodesk.Revit.Exceptions.ArgumentsInconsistentException (RevitAPI.dll).
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
