/*
 * Internal check of whether a Revit Curve is valid for framing an opening.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    internal interface IOpeningCurveValidator
    {
        bool IsCurveValidForFrame(Curve c);
    }
}
