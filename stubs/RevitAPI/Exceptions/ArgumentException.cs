// Stand-in for Autodesk.Revit.Exceptions.ArgumentException (RevitAPI.dll).
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message) { }
    }
}
