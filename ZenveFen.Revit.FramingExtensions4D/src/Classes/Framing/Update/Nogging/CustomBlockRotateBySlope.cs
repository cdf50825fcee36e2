/*
 * Builds delegates that give the spacing from one join item to the next, using the item definition
 * and the symbol's B and H dimensions. Rotate90 decides which of B or H is the main dimension. The
 * two axis-based factories share an identical body. The third converts a single dimension from the
 * roof normal direction into the Z direction.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
	public static class CustomBlockRotateBySlope
	{
		/// <summary>
		/// Only xAxis and yAxis are captured, and the returned delegate is evaluated once per item.
		/// </summary>
		public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceByRoofNormalButElementsRotatedAsZ(XYZ xAxis, XYZ yAxis)
		{
			Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> calculateDistanceToNextItem = (itemInJoin, fs) =>
			{
				// When xAxis equals, in either direction, its normalized copy with Z set to 0, the
				// spacing is simply B or H, with no conversion.
				if (xAxis.GetXYZWithZ(0).Normalize().IsVectorsEqualAnySide(xAxis))
				{
					if (itemInJoin.JoinItemDefinition.Rotate90)
					{
						return fs.B;
					}

					return fs.H;

				}
				else
				{
					// Sloped case: take half of the main dimension, add half of the other
					// dimension converted from the flattened axis into xAxis, then double the sum.
					double distanceToNextItem = 0;
					if (itemInJoin.JoinItemDefinition.Rotate90)
					{
						distanceToNextItem = (fs.B / 2 + (fs.H / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2; // method works only if both Vectors are perpendicular to one another
					}
					else
					{

						distanceToNextItem = (fs.H / 2 + (fs.B / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2;
					}

					// The sum measured along Z is then converted into a distance along yAxis.
					return distanceToNextItem.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(XYZ.BasisZ, yAxis);
				}
			};
			return calculateDistanceToNextItem;
		}

		/// <summary>
		/// Gives the same result as YPlaceByRoofNormalButElementsRotatedAsZ for the same axes.
		/// </summary>
		public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceByZ(XYZ xAxis, XYZ yAxis)
		{
			Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> calculateDistanceToNextItem = (itemInJoin, fs) =>
			{
				if (xAxis.GetXYZWithZ(0).Normalize().IsVectorsEqualAnySide(xAxis))
				{
					if (itemInJoin.JoinItemDefinition.Rotate90)
					{
						return fs.B;
					}

					return fs.H;

				}
				else
				{
					double distanceToNextItem = 0;
					if (itemInJoin.JoinItemDefinition.Rotate90)
					{
						distanceToNextItem = (fs.B / 2 + (fs.H / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2; // method works only if both Vectors are perpendicular to one another
					}
					else
					{

						distanceToNextItem = (fs.H / 2 + (fs.B / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2;
					}

					return distanceToNextItem.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(XYZ.BasisZ, yAxis);
				}
			};
			return calculateDistanceToNextItem;
		}

		/// <summary>
		/// Only roofNormal is used. B (when Rotate90 is set) or otherwise H is converted from the
		/// roof normal direction into the vertical Z direction.
		/// </summary>
		public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceVerticallyAsRotatedByRoofNormal(XYZ roofNormal)
		{
			Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> calculateDistanceToNextItem = (itemInJoin, fs) =>
			{
				if (itemInJoin.JoinItemDefinition.Rotate90)
				{
					return fs.B.ConvertDistanceInSrcVectorToDistanceInDestVector(roofNormal, XYZ.BasisZ);
				}
				else
				{
					return fs.H.ConvertDistanceInSrcVectorToDistanceInDestVector(roofNormal, XYZ.BasisZ);

				}


			};
			return calculateDistanceToNextItem;
		}

		
	}

}
