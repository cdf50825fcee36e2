/*
 * Implements IOpeningCurveValidator by accepting every curve, so no opening curve is rejected.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
   public class EmptyValidator : IOpeningCurveValidator
      {

      public bool IsCurveValidForFrame(Curve c)
         {
         return true;
         }

      }

   }
