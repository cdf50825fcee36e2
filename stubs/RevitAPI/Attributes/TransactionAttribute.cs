// Stand-in for Autodesk.Revit.Attributes.TransactionAttribute (Revit API): how an external command
// handles transactions.
using System;

namespace Autodesk.Revit.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
