// Stand-in for Autodesk.Revit.Exceptions.OperationCanceledException (Revit API): the user cancelled, as when a
// pick is ended with Esc.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : System.OperationCanceledException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}
