/*
 * Computes horizontal split lines for a Revit part and turns such lines into stacked bands bounded
 * by two planes. GenereateHorizontalSplitLines starts a line at the part's extreme point maxPnt.
 * It then steps that line along the bottom-to-top frame vector by the sheet length until the stop
 * test against minPnt fails. GetBoundingPlanes slices the height into bands between consecutive
 * split lines, and GetAvailableDivisionProfiles lists division-profile family types.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.ElementUtils.GeometryUtils;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
	public static class PartSplitCalculationUtils
	{
		/// <summary>
		/// Any exception ends the work and returns the lines gathered so far; a zero sheet length
		/// suppresses the first, repeated and last lines.
		/// </summary>
		public static List<SplittingCurve> GenereateHorizontalSplitLines(Part part, TwoBoundingPlanes bp, FrameVectorBase frameVectors, SheetDimensions dimensions, bool addFirstSplitLine, bool addLastSplitLine, double divisionOffset, SmartWallsIntegration smartWallsIntegration, bool verticalSecondRowOverlap)
		{
			var resultList = new List<SplittingCurve>();

			try
			{
				var btt = frameVectors.BottomToTop;
				ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, btt, frameVectors.Normal, btt, out var maxPnt, out var minPnt);

				var curve = bp.GetLineBetweenBounds(maxPnt);
				var offsetPoint = maxPnt;
				if (addFirstSplitLine 
					&& !dimensions.Length.IsDoublesEqual(0))
				{
					resultList.Add(new SplittingCurve(curve, "HoriznotalSplit"));
				}

				// The same curve is added again with an empty name, so with addFirstSplitLine also
				// set the list holds two lines at maxPnt.
				if (verticalSecondRowOverlap)
				{
					// dodanie pierwszej podzielonej ściany w celu wyniesienia drugiego rzędu ponad kontur warstwy nośnej
					resultList.Add(new SplittingCurve(curve, string.Empty));
				}

				// Jeżeli istnieje integracja z pluginem SmartWalls i dodany jest dodatkowy parametr ściany
				if (smartWallsIntegration?.IsGenerateDivisionsByFramingPartDimensionsEnabled() == true)
				{
					if (!divisionOffset.IsDoublesEqual(0))
					{
						var offset = Transform.CreateTranslation(btt * divisionOffset);
						curve = (Line)curve.CreateTransformed(offset);
						var offsetRawPoint = offsetPoint + btt * divisionOffset;
						offsetPoint = offsetRawPoint;
						if (offsetRawPoint.GetDistanceWithSign(minPnt, btt) > 0)
						{
							resultList.Add(new SplittingCurve(curve, "HoriznotalSplit"));
						}
					}

					// Stepping is cumulative: with divisionOffset 0.5 and Length 4, lines sit at
					// maxPnt+0.5, +4.5, +8.5 along btt and so on. Stepping stops once the next
					// point's signed distance to minPnt along btt is no longer positive. The zero
					// check keeps the loop from spinning on a curve that never moves.
					while (!dimensions.Length.IsDoublesEqual(0))
					{
						var offset2 = Transform.CreateTranslation(btt * dimensions.Length);

						curve = (Line)curve.CreateTransformed(offset2);

						var offsetPoint2 = offsetPoint + btt * dimensions.Length;
						if (!(offsetPoint2.GetDistanceWithSign(minPnt, btt) > 0))
						{
							break;
						}

						resultList.Add(new SplittingCurve(curve, "HoriznotalSplit"));
						offsetPoint = offsetPoint2;
					}
				}

				if (addLastSplitLine && !dimensions.Length.IsDoublesEqual(0))
				{
					resultList.Add(new SplittingCurve(bp.GetLineBetweenBounds(minPnt), "HoriznotalSplit"));
				}
			}
			catch
			{ /*continue*/
			}

			return resultList;
		}


		/// <summary>
		/// Each split line contributes a plane through its start point, built with bottomToTop, so
		/// n lines give n+1 bands. With lines L0 and L1 the bands are bottom–L0, L0–L1 and L1–top,
		/// with indices 0, 1 and 2; with no lines, one band spans bottom to top. Bands follow list
		/// order, and only the outer bands carry the bottom/top flags.
		/// </summary>
		public static List<TwoBoundingPlanes> GetBoundingPlanes(XYZ bottomPoint, XYZ topPoint, XYZ bottomToTop, List<Curve> horizontalSplitLines)
		{
			var boundings = new List<TwoBoundingPlanes>();
			if (horizontalSplitLines.Count > 0)
			{
				boundings.Add(new TwoBoundingPlanes
				{
					Plane1 = PlaneUtils.NewPlane(bottomToTop, bottomPoint),
					Plane2 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines.First(), 0)),
					Plane1IsBottomOfOriginal = true,
					IndexOfThisElementInOriginal = 0,
				});
				for (int i = 1; i < horizontalSplitLines.Count; i++)
				{
					boundings.Add(new TwoBoundingPlanes
					{
						Plane1 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines[i - 1], 0)),
						Plane2 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines[i], 0)),
						IndexOfThisElementInOriginal = i,
					});
				}

				boundings.Add(new TwoBoundingPlanes
				{
					Plane1 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines.Last(), 0)),
					Plane2 = PlaneUtils.NewPlane(bottomToTop, topPoint),
					Plane2IsTopOfOriginal = true,
					IndexOfThisElementInOriginal = horizontalSplitLines.Count
				});
			}
			else
			{
				boundings.Add(new TwoBoundingPlanes
				{
					Plane1 = PlaneUtils.NewPlane(bottomToTop, bottomPoint),
					Plane2 = PlaneUtils.NewPlane(bottomToTop, topPoint),
					Plane1IsBottomOfOriginal = true,
					Plane2IsTopOfOriginal = true,
					IndexOfThisElementInOriginal = 0
				});
			}

			return boundings;
		}

		public static List<FamilySymbol> GetAvailableDivisionProfiles(Document doc)
		{
			try
			{
				// Any exception, including a returned element that is not a FamilySymbol failing
				// the cast, yields an empty list instead.
				return doc.GetElementTypesOfCategory(BuiltInCategory.OST_DivisionProfile).Cast<FamilySymbol>().ToList();
			}
			catch
			{

			}

			return new List<FamilySymbol>();
		}
	}
}
