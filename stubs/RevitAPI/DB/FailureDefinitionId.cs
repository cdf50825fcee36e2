// Stand-in for Autodesk.Revit.DB.FailureDefinitionId (Revit API): the id (a Guid) of a kind of
// failure.
using System;

namespace Autodesk.Revit.DB
{
    public class FailureDefinitionId
    {
        public FailureDefinitionId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is FailureDefinitionId other && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();

        public static bool operator ==(FailureDefinitionId left, FailureDefinitionId right) =>
            ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);

        public static bool operator !=(FailureDefinitionId left, FailureDefinitionId right) => !(left == right);
    }
}
