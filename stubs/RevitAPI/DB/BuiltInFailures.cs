// Stand-in for Autodesk.Revit.DB.BuiltInFailures (Revit API): the ids of Revit's own failures,
// with those that the code names. Each id is made once per run.
using System;

namespace Autodesk.Revit.DB
{
    public static class BuiltInFailures
    {
        public static class FamilyFailures
        {
            public static FailureDefinitionId CannotMakeTypeCB { get; } = new FailureDefinitionId(Guid.NewGuid());
        }
    }
}
