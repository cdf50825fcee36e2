/*
 * Treats an MEP curve or other element as a host, with near-vertical runs handled as a special
 * case throughout. Orientations derive from the location line. That line is read from the location
 * curve and turned to a positive direction, or taken from the stored length curve when there is no
 * location curve. Vertical runs get a fixed facing of BasisX, a downward reference direction, and
 * both the lower and right planes. Horizontal runs get a facing perpendicular to the run in plan,
 * and side reference directions that can follow a connected element found on the host side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using ZenveFen.Revit.InsertExtensions.Insertion.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class MepHost : ElementHost
    {
        FabricationPart x;
        public override XYZ FacingToLeft => - fp;
        public MepHost(Element mepCurve) : base(mepCurve, false, false) { }

        public MepHost(MEPCurve mepCurve) : base(mepCurve, false, false) { }

        public override XYZ GetFacingOrientation()
        {
            XYZ lcVec = GetLocationLineDirection();
            if (IsVerticalMep(lcVec))
            {
                return XYZ.BasisX;
            }

            // For a horizontal run along X, (1,0,0) × BasisZ gives (0,−1,0).
            return lcVec.CrossProduct(XYZ.BasisZ).Normalize();
        }

        private static bool IsVerticalMep(XYZ lcVec)
        {
            // A run counts as vertical when it matches BasisZ within 0.0001, or within a looser
            // 0.001 when the global tool type reports IsMepHanges.
            return lcVec.IsVectorsEqualAnySideByPointCompare(XYZ.BasisZ, 0.0001) ||
                    (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() && lcVec.IsVectorsEqualAnySideByPointCompare(XYZ.BasisZ, 0.001));
        }

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }

        public override Line GetLocationLine()
        {
            
            if (_element.Location is LocationCurve)
            {
                return Geometry.LocationUtils.GetLocationCurveLine(_element).MakeLineToPositiveDirection();
                
            }

            return _lengthCurve;

        }

        protected override XYZ GetReferenceDirection(
            XYZ faceSearchingDirection, 
            Line lengthCurve, 
            Line heightCurve,
            Location location,
            ZenveFen.Revit.InsertExtensions.Intersections.Validators.IPlaceOnHostSideValidator placeOnHostSideValidator, 
            bool topByProject)
        {
            // Vertical runs skip the base logic and return −Z.
            if (IsVertical())
            {
                return FamilyPlacementDatumModel.GetVerticalMepHand();
            }

            XYZ dir = base.GetReferenceDirection(
                faceSearchingDirection,
                lengthCurve, 
                heightCurve, 
                location,
                placeOnHostSideValidator, 
                topByProject);

            if (location == Location.Left || 
                location == Location.Right || 
                location == Location.LeftRightStretch)
            {
                // Side locations flip the base direction; all other locations return it unchanged.
                dir = -dir;
                if (placeOnHostSideValidator != null)
                {
                    XYZ connectedElementDirectionByHostSide = placeOnHostSideValidator.GetConnectedElementFoundOnHostSide();
                    if (connectedElementDirectionByHostSide != null)
                    {
                        // The connected element's direction crossed with the search direction
                        // gives a candidate. If dir is parallel to it either way, the candidate is
                        // returned, so its sign wins over the flipped one.
                        XYZ connectedElementlineToHostDirection = connectedElementDirectionByHostSide
                            .CrossProduct(faceSearchingDirection).Normalize();
                        if (dir.IsVectorsEqualAnySide(connectedElementlineToHostDirection))
                        {
                            return connectedElementlineToHostDirection;
                        }
                    }
                    
                }
            }

            return dir;
        }


        public override List<Plane> GetElementPlane(ConnectionDirection connectionDirection)
        {
            XYZ center = Center;

            // Vertical runs ignore the requested direction and return the LOWER and RIGHT planes
            // together.
            if (IsVerticalMep(GetLocationLineDirection()))
            {
                List<Plane> result = GetElementPlane(ConnectionDirection.LOWER, center);
                result.AddRange(GetElementPlane(ConnectionDirection.RIGHT, center));
                return result;
            }

            return GetElementPlane(connectionDirection, center);
        }

        public bool IsVertical()
        {

            var locCurveDir = GetLocationLineDirection();

            return IsVerticalMep(locCurveDir);

        }

        public XYZ CalculateDirectionToConnectedElement(Element connectedElement, Face anyFaceOfConnectedElement, Transform linkedFileTransform)
        {
            // Builds a horizontal plane through the line's start point. It projects that point
            // onto each edge of the connected face (moved by the link transform) and then onto the
            // plane, and returns the in-plane vector toward the closest result.
            XYZ testP = GetLocationLine().GetEndPoint(0);
            Plane testPlane = Plane.CreateByNormalAndOrigin(FamilyPlacementDatumModel.GetVerticalMepHand(), testP);
            XYZ nearestCorner = anyFaceOfConnectedElement
                .GetFaceEdges()
                .Select(edge => ProjectionUtils.PointProjectionOnPlane(
                    testPlane,
                    ProjectionUtils.GetPointProjected(edge.CreateTransformed(linkedFileTransform), testP)))
                .OrderBy(projected => projected.DistanceTo(testP)).FirstOrDefault();
            return VectorUtils.GetVectorOnPlane(testP, nearestCorner, testPlane);
        }
    }
}
