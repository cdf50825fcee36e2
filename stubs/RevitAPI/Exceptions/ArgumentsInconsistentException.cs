// Stand-in for Autodesk.Revit.Exceptions.ArgumentsInconsistentException (Revit API): arguments that don't fit
// together, such as the two ends of a curve that is too short.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
