/*
 * Declares an assembly type change in three steps: a pre-step for each assembly, the change to a
 * main type, and a post-step over the assemblies sharing it.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    interface IAssemlyChangeType
    {
        AssemblyInstance ChangeType(AssemblyInstance assemblie, ElementId mainAssemblieType);
        void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain);
        void PreChangeType(AssemblyInstance assemblie);
    }
}
