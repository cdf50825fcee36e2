/*
 * Extension predicates that classify a FamilyInstanceReferenceType value as a weak reference, as a
 * center reference plane, or as any named side or center reference plane.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public static class FamilyInstanceReferenceTypeExtensions
    {
        public static bool IsModelLineInFamilyAndNotReferencePlane(this FamilyInstanceReferenceType referenceType)
        {
            // True only for WeakReference; every other value returns false.
            return referenceType == FamilyInstanceReferenceType.WeakReference;
        }

        //https://knowledge.autodesk.com/ru/support/revit-products/learn-explore/caas/CloudHelp/cloudhelp/ENU/Revit-FamilyCreation/files/GUID-16127F3F-E631-46BD-B48E-A97E7E9087CF-htm.html
        public static bool IsNamedReferencePlane(this FamilyInstanceReferenceType referenceType)
        {
            // Center cases are delegated to IsCenterReferencePlane, so every value accepted there
            // is also accepted here.
            return referenceType == FamilyInstanceReferenceType.Left ||
            referenceType == FamilyInstanceReferenceType.Right ||
            referenceType == FamilyInstanceReferenceType.Top ||
            referenceType == FamilyInstanceReferenceType.Bottom ||
            referenceType == FamilyInstanceReferenceType.Back ||
            referenceType == FamilyInstanceReferenceType.Front ||
            referenceType.IsCenterReferencePlane();
        }

        public static bool IsCenterReferencePlane(this FamilyInstanceReferenceType referenceType)
        {
            return referenceType == FamilyInstanceReferenceType.CenterElevation ||
                referenceType == FamilyInstanceReferenceType.CenterFrontBack ||
                referenceType == FamilyInstanceReferenceType.CenterLeftRight;
        }
    }
}
