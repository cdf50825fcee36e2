// Stand-in for Autodesk.Revit.DB.Structure.StructuralFramingUtils (Revit API): whether a framing
// member's end joins other members.
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Structure
{
    public static class StructuralFramingUtils
    {
        private class Ends
        {
            public readonly bool[] Disallowed = new bool[2];
        }

        private static readonly ConditionalWeakTable<FamilyInstance, Ends> States = new ConditionalWeakTable<FamilyInstance, Ends>();

        /// <summary>Stand-in: an end joins unless DisallowJoinAtEnd was called for it.</summary>
        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end) =>
            !States.GetOrCreateValue(familyInstance).Disallowed[end];

        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end) =>
            States.GetOrCreateValue(familyInstance).Disallowed[end] = false;

        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) =>
            States.GetOrCreateValue(familyInstance).Disallowed[end] = true;
    }
}
