// Stand-in for Autodesk.Revit.Exceptions.ModificationOutsideTransactionException (Revit API): a change to a
// document while no transaction is open.
namespace Autodesk.Revit.Exceptions
{
    public class ModificationOutsideTransactionException : System.InvalidOperationException
    {
        public ModificationOutsideTransactionException() { }
        public ModificationOutsideTransactionException(string message) : base(message) { }
    }
}
