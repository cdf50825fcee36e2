/*
 * Runs formula calculation on a beam Element, for both ends unless Start or End is passed.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    using Autodesk.Revit.DB;

    public interface IBeamFormulaCalculator
    {
        void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both);
    }
}
