/*
 * Declares area calculators: one that measures a given assembly instance, and one that computes
 * from state supplied at construction.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public interface IAssemblyAreaCalculator
    {
        double Calculate(AssemblyInstance assembly);
    }

    public interface ICalculator
    {
        double Calculate();
    }
}
