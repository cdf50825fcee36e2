/*
 * Works out the reference vectors used to orient a placed family: a fixed downward hand for
 * vertical MEP runs, and the face normal that a placement needs. The static class works from the
 * given facing and hand directly. The instance version first turns the facing about the hand axis,
 * by an angle it reads once from the family symbol in its constructor.
 */
using System;
using ZenveFen.ElementUtils;
using HangersManager = ZenveFen.Revit.Extentions.MEP.Common.HangersManager;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    using Autodesk.Revit.DB;

    public class FamilyPlacementDatumModel
    {
        public static XYZ GetVerticalMepHand()
        {
            return XYZ.BasisZ.Negate();
        }
        
        public static XYZ GetNeededFaceNormal(XYZ predefinedFacingOrientation, XYZ predefinedHandOrientation)
        {
            // The normal is −(facing × hand), normalized; for example, facing (0,1,0) and hand
            // (1,0,0) give (0,0,1).
            return predefinedFacingOrientation.CrossProduct(predefinedHandOrientation).Negate().Normalize();
        }
    }

    public class FamilyPlacementDatumModelInstance
    {
        /// <summary>
        /// Stays 0 unless the symbol has the ConnectionRotated parameter stored as a double of
        /// angle type.
        /// </summary>
        private readonly double _connectionRotatedAngle;
        public FamilyPlacementDatumModelInstance(FamilySymbol hangerFs)
        {
            _connectionRotatedAngle = 0;
            Parameter connectionRotatedAngleParameter = hangerFs.GetParameter(HangersManager.ConnectionRotated_ParameterName);
            if (connectionRotatedAngleParameter != null && connectionRotatedAngleParameter.StorageType == StorageType.Double && connectionRotatedAngleParameter.Definition.ParameterType == ParameterType.Angle)
            {
                _connectionRotatedAngle = connectionRotatedAngleParameter.AsDouble();
            }
        }

        public XYZ GetVerticalMepHand()
        {
            return XYZ.BasisZ.Negate();
        }
        
        public XYZ GetNeededFaceNormal(XYZ predefinedFacingOrientation, XYZ predefinedHandOrientation)
        {
            XYZ actualFacing = GetFamilyFacingOrientationFromStandartNorthPointingFacingOrientation(predefinedFacingOrientation, predefinedHandOrientation);
            return actualFacing.CrossProduct(predefinedHandOrientation).Negate().Normalize();
        }

        private XYZ GetFamilyFacingOrientationFromStandartNorthPointingFacingOrientation(XYZ predefinedFacingOrientation, XYZ predefinedHandOrientation)
        {
            XYZ rotationAxis = predefinedHandOrientation;
            // C# % keeps the sign of the dividend, so a stored angle of 0 gives −π/2. Rotating
            // facing (0,1,0) about hand (1,0,0) by −π/2 gives (0,0,−1), and GetNeededFaceNormal
            // then returns (0,1,0).
            double angle = (_connectionRotatedAngle - Math.PI / 2) % (2 * Math.PI);
            Transform transform = Transform.CreateRotation(rotationAxis, angle);
            return transform.OfVector(predefinedFacingOrientation);
        }

        
    }
}
