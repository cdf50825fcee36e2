/*
 * Vetoes placing a detail on a host side for three pairs of double left/right location and
 * connection direction, comparing the candidate side with the side where the connected element was
 * found. Whether validation applies is fixed at construction; for any other rule every side is
 * allowed. The optional face normal is only stored and handed back.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using _Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using _ConnectionDirection = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Validators
{
	public class ConnectedElementToSideInsertFaceValidator : IPlaceOnHostSideValidator
	{
	    private readonly XYZ _connectedElementFoundOnHostSide;
		/// <summary>
		/// Stays false unless the constructor matches one of the three pairs.
		/// </summary>
		private bool _applyValidation;
		private XYZ _closestElementFaceNormal;

		public ConnectedElementToSideInsertFaceValidator(XYZ connectedElementFoundOnHostSide, SDRule rule, XYZ closestElementFaceNormal = null)
		{
		    _closestElementFaceNormal = closestElementFaceNormal;

		    // The enabled pairs are DoubleLeftRightFull with DoubleLButtLeftRightFull,
		    // DoubleLeftRight with DLt_Straight_LeftRight, and DoubleLeftRightPoint with
		    // DoubleLButtLeftRightPoint.
		    if (rule.XAxis.Location.IsDoubleSidedLocation() && 
		        ((rule.XAxis.Location == _Location.DoubleLeftRightFull && rule.ConnTypeSettings.ConnectionDirection == _ConnectionDirection.DoubleLButtLeftRightFull) ||
		        (rule.XAxis.Location == _Location.DoubleLeftRight && rule.ConnTypeSettings.ConnectionDirection == _ConnectionDirection.DLt_Straight_LeftRight) ||
		        (rule.XAxis.Location == _Location.DoubleLeftRightPoint && rule.ConnTypeSettings.ConnectionDirection == _ConnectionDirection.DoubleLButtLeftRightPoint)))
		    {
		        _applyValidation = true;
		    }

		    _connectedElementFoundOnHostSide = connectedElementFoundOnHostSide;
		}

		public bool IsAllowedToPlaceOnHostSide(XYZ hostSide)
		{
		    if (_applyValidation)
		    {
		        // A side is rejected only when the looser any-side comparison matches and the
		        // exact one does not; an exact match, or a side failing both tests, is allowed.
		        if (VectorUtils.IsVectorsEqualAnySide(hostSide, _connectedElementFoundOnHostSide) &&
                    !VectorUtils.IsVectorsEqual(hostSide, _connectedElementFoundOnHostSide))
		        {
		            return false;
		        }
		    }

		    return true;
		}

        public XYZ GetConnectedElementFoundOnHostSide()
        {
            return _connectedElementFoundOnHostSide;
        }

        public XYZ GetVectorToConnectedElement()
        {
            return _closestElementFaceNormal;
        }
    }
}
