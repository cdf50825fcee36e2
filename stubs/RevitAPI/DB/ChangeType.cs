// Stand-in for Autodesk.Revit.DB.ChangeType (Revit API): the kind of change that triggers an updater:
// an element added, or a given parameter of an element changed.
using System;

namespace Autodesk.Revit.DB
{
    public class ChangeType
    {
        private ChangeType(bool isAddition, ElementId parameterId)
        {
            IsAddition = isAddition;
            ParameterId = parameterId;
        }

        /// <summary>Stand-in: true for the addition of elements.</summary>
        internal bool IsAddition { get; }

        /// <summary>Stand-in: the parameter whose change triggers; null for an addition.</summary>
        internal ElementId ParameterId { get; }

        internal static ChangeType Addition() => new ChangeType(true, null);

        internal static ChangeType OfParameter(ElementId parameterId) => new ChangeType(false, parameterId);
    }
}
