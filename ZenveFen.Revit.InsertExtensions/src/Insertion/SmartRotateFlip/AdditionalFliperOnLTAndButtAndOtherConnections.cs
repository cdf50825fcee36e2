using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Insertion.SmartRotateFlip
{
    /// <summary>
    /// Turns a placed detail towards the element it joins at an end (L-T, butt and the other end
    /// connections): a detail whose hand points away from that element is flipped by hand.
    /// </summary>
    public class AdditionalFliperOnLTAndButtAndOtherConnections
    {
        public void FlipRotateIfNeeded(SDRule rule, FamilyInstance instance, InsertInfo insertInfo, ElementHost host)
        {
            XYZ toConnected = insertInfo.Insertion?.HostConnectionEndData?.DirectionFromIntersectionToConnectedElement;
            if (toConnected == null || !instance.CanFlipHand)
            {
                return;
            }

            if (instance.HandOrientation.DotProduct(toConnected) < -1e-9)
            {
                instance.flipHand();
            }
        }
    }
}
