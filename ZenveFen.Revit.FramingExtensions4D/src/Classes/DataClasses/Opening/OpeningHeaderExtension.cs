/*
 * Measures the parts of an opening's frame: header and sill heights, the offsets where trimmers
 * stop under a header or above a sill, and picks the first or last beam of a header or sill. Each
 * dimension comes from a CustomJoinDimensionAnalyzer built from the part's custom connection, the
 * current layer width and the document. Values are measured along the frame vector's BottomToTop
 * direction for headers and along its negation for sills. Each value can be divided by the cosine
 * of the frame host slope through GetRecalculatedIfNeeded. Most methods swallow exceptions and
 * fall back to 0, null or the passed-in offset; the sill trimmer offset and the header
 * start-offset methods have no try block and let errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using ZenveFen.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening {
	public static class OpeningHeaderExtensions {
		/// <summary>
		/// Gets the most inner (last) header layer
		/// </summary>
		/// <param name="openingHeader"></param>
		/// <param name="doc"></param>
		/// <param name="acceptRotatedXBeams">If set, tries to get the beams that mention with <paramref name="FramingBeam.Tag"/> = "HeaderX...".
		/// Used 1.8</param>
		/// <returns></returns>
		public static FamilyInstance GetLastHeaderBeam(this OpeningHeader openingHeader, Document doc, bool acceptRotatedXBeams = true) {
			FamilyInstance lastBeam = null;
			try {
				if (doc != null && openingHeader != null) {
					if (!acceptRotatedXBeams) {
						// Last with a predicate throws when no beam matches. The catch then
						// returns null and skips the TopSegment fallback below.
						var allBeams = openingHeader.TopSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Last(x => !x.Tag.StartsWith("HeaderX"));//1.8
						if (allBeams != null) {
							// A beam may be split into several instances; the last of the beam and
							// its split parts is returned.
							lastBeam = allBeams.GetBeamAndSplittedBeams(doc, true).LastOrDefault();
							if (lastBeam != null) {
								return lastBeam;
							}
						}
					}
					if (openingHeader.TopSegment != null && openingHeader.TopSegment.ProfileCurve != null) {
						// This fallback also runs when rotated X beams are accepted, and then
						// takes the last beam of the whole top segment.
						lastBeam = openingHeader.TopSegment.GetAllBeams(doc).LastOrDefault();

					}

				}
			}
			catch {

			}
			return lastBeam;
		}
		/// <summary>
		/// Occured: there are at least one beam for header support
		/// Returns the most inner (first) header layer 
		/// </summary>
		/// <param name="openingHeader"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static FamilyInstance GetFirstHeaderBeam(this OpeningHeader openingHeader, Document doc) {
			FamilyInstance firstBeam = null;
			try {
				if (openingHeader != null) {
					if (doc != null) {
						if (openingHeader.TopSegment != null && openingHeader.TopSegment.ProfileCurve != null) {
							// Mirrors GetLastHeaderBeam's fallback but takes the first beam, and
							// has no tag filtering.
							firstBeam = openingHeader.TopSegment.GetAllBeams(doc).FirstOrDefault();
						}
					}
				}
			}
			catch {

			}
			return firstBeam;
		}
		/// <summary>
		/// Gets the bottom offset of the last header element (depending on the <paramref name="recalculateIfNotRotateBySlope"/>)
		/// </summary>
		/// <param name="openingHeader"></param>
		/// <param name="topOffset"></param>
		/// <param name="lastHeaderElementSideWidth"></param>
		/// <returns></returns>
		public static double GetBottomOffsetForTopTrimmer(this SharedSegmentAndHeader openingHeader, double topOffset, out double lastHeaderElementSideWidth) {
			int flangeElementIndex;
			// This short overload forces recalculateIfNotRotateBySlope to true, so both the
			// pass-through and the side width come back divided by cos(slope).
			return GetBottomOffsetForTopTrimmer(openingHeader
				, topOffset, out lastHeaderElementSideWidth, out flangeElementIndex, true);
		}
		public static double GetBottomOffsetForTopTrimmer(this SharedSegmentAndHeader openingHeader, double topOffset, out double lastHeaderElementSideWidth, out int flangeElementIndex) {
			return GetBottomOffsetForTopTrimmer(openingHeader
				, topOffset, out lastHeaderElementSideWidth, out flangeElementIndex, true);
		}
		public static double GetBottomOffsetForTopTrimmer(this SharedSegmentAndHeader openingHeader
			, double topOffset, out double lastHeaderElementSideWidth
			, out int flangeElementIndex, bool recalculateIfNotRotateBySlope = false, bool offsetInSlopeFlangeInStandart = false) {
			// Without a custom header, or after an exception, the result is just topOffset, and it
			// is 0 for a null header. Only a custom header adds the analyzer's pass-through.
			double offset = 0;
			flangeElementIndex = -1;
			lastHeaderElementSideWidth = 0;
			try {
				if (openingHeader != null) {
					offset += topOffset;
					//1.6.5.1
					if (openingHeader.IsCustom()) {
						var analyzer = new CustomJoinDimensionAnalyzer(openingHeader.HeaderSettings.CustomConnection, openingHeader.CurrentLayerWidth, openingHeader.Doc);
						// 1.6.9
						double passThrough = analyzer.GetPassThroughFromJoinEnd(openingHeader.Fv.BottomToTop, openingHeader.Fv.Normal, out lastHeaderElementSideWidth, out flangeElementIndex);
						passThrough = GetRecalculatedIfNeeded(openingHeader.Header, passThrough, recalculateIfNotRotateBySlope);
						lastHeaderElementSideWidth = GetRecalculatedIfNeeded(openingHeader.Header, lastHeaderElementSideWidth, recalculateIfNotRotateBySlope);
						// Example: a pass-through of 0.4 and a topOffset of 0.1 return 0.5, after
						// the pass-through has been divided by cos(slope) when recalculation is
						// on.
						return passThrough + topOffset;
					}
				}
			}
			catch {

			}
			return offset;
		}

		//1.6
		public static double GetTopOffsetForTrimerWithoutOpeningOffset(SharedSegmentAndHeader openingHeader
			, double offset, out double flange, out int stoppingIndex) {
			stoppingIndex = -1;
			flange = 0;
			if (openingHeader.IsCustom()) {
				double flangeOfElementThatStopsPassThrough;
				var analyzer = new CustomJoinDimensionAnalyzer(openingHeader.HeaderSettings.CustomConnection, openingHeader.CurrentLayerWidth, openingHeader.Doc);
				//1.6
				double passThrough = analyzer.GetPassThroughFromJoinStart(openingHeader.Fv.BottomToTop, openingHeader.Fv.Normal, out flangeOfElementThatStopsPassThrough, out stoppingIndex);
				// The pass-through is added to the caller's offset; a header that is not custom
				// returns the offset unchanged, with flange 0 and stoppingIndex -1.
				offset += passThrough;
				flange = flangeOfElementThatStopsPassThrough;
				return offset;
			}
			else {
				return offset;
			}
		}
		/// <summary>
		/// Gets the construction height of the opening header
		/// </summary>
		/// <param name="openingHeader"></param>
		/// <param name="recalculateIfNotRotateBySlope"></param>
		/// <returns></returns>
		public static double GetHeaderHeight(this SharedSegmentAndHeader openingHeader, bool recalculateIfNotRotateBySlope = false) {
			double constructionHeight = 0;
			try {
				if (openingHeader != null) {
					// Headers that are not custom, and null headers, report a height of 0.
					if (openingHeader.IsCustom()) {
						return openingHeader.GetCustomHeaderHeight(openingHeader.Doc, openingHeader.Fv, recalculateIfNotRotateBySlope);
					}
				}
			}
			catch {

			}
			return constructionHeight;
		}
		//1.6
		private static double GetCustomHeaderHeight(this SharedSegmentAndHeader openingHeader, Document doc, FrameVectorBase fv, bool recalculateIfNotRotateBySlope = false) {
			double constructionHeight = 0;
			try {
				var topToBottom = fv.BottomToTop;
				// The box is aligned to the frame's normal, bottom-to-top and left-to-right axes
				// and grows to enclose every header beam, including split parts.
				var orientedBox = new OrientedBoundingBoxFromElements(fv.Normal, topToBottom, fv.LeftToRight);
				orientedBox.Add(openingHeader.Header.GetAllBeams(doc, true), false);
				try {
					// When the header is a single segment, its own direction replaces the frame's
					// vertical for the measurement; if that lookup throws, BottomToTop stays in
					// use.
					topToBottom = openingHeader.Header.GetVectorOfSingleHeaderSegment(fv.Normal);
				}
				catch {
				}
				// The height is the extent of the beams' box along the chosen direction, not a sum
				// of beam sizes.
				double distance = orientedBox.GetDistanceInVector(topToBottom);
				//1.7.5
				distance = GetRecalculatedIfNeeded(openingHeader.Header, distance, recalculateIfNotRotateBySlope);
				return distance;
			}
			catch {

			}
			return 0;
		}
		/// <summary>
		/// Gets the height of the top header support with a radius correction (if <paramref name="recalculateIfNotRotateBySlope"/> is true)
		/// </summary>
		/// <param name="openingHeader"></param>
		/// <param name="headerSymbols"></param>
		/// <param name="headerType"></param>
		/// <param name="recalculateIfNotRotateBySlope"></param>
		/// <returns></returns>
		public static double GetTopSupportHeaderHeight(this SharedSegmentAndHeaderSimple openingHeader, LayeredSymbols headerSymbols
			, OpeningHeaderType headerType, bool recalculateIfNotRotateBySlope = false) {
			double constructionHeight = 0;
			try {
				if (openingHeader != null) {
					// Unlike GetHeaderHeight, there is no IsCustom check: the analyzer always runs
					// on the part's custom connection.
					var analyzer = new CustomJoinDimensionAnalyzer(openingHeader.HeaderSettings.CustomConnection, openingHeader.CurrentLayerWidth, openingHeader.Doc);
					// The final true argument is what this call passes, where the sill height
					// passes false.
					constructionHeight = analyzer.GetCustomDimension(openingHeader.Fv.BottomToTop, openingHeader.Fv.Normal, true);
					//1.7.5
					constructionHeight = GetRecalculatedIfNeeded(openingHeader.Header, constructionHeight, recalculateIfNotRotateBySlope);
				}
			}
			catch { }
			return constructionHeight;
		}
		//1.6
		/// <summary>
		/// Returns the committed dimension or divides dimension by cos(slope) 
		/// if the <paramref name="recalculateIfNotRotateBySlope"/> is true
		/// </summary>
		/// <param name="openingHeader"></param>
		/// <param name="dimension"></param>
		/// <param name="recalculateIfNotRotateBySlope"></param>
		/// <returns></returns>
		public static double GetRecalculatedIfNeeded(this OpeningHeader openingHeader, double dimension, bool recalculateIfNotRotateBySlope) {
			if (recalculateIfNotRotateBySlope) {
				// Example: if SafeCos returns 0.8 for the host slope, a dimension of 0.4 becomes
				// 0.5. With the flag false the dimension is returned unchanged.
				return dimension / DoubleUtilities.SafeCos(openingHeader.FrameHostSlope);
			}
			else {
				return dimension;
			}
		}
	}

	/// <summary>
	/// Contains case-dependent checking operations
	/// </summary>
	public static class OpeningSillExtensions {
		private static double GetCustomSillHeight(this SharedSegmentAndSill openingSill, Document doc, FrameVectorBase fv, bool recalculateIfNotRotateBySlope = false) {
			double constructionHeight = 0;
			try {
				// The sill uses the same analyzer as the header but calls GetCustomDimension with
				// false.
				var analyzer = new CustomJoinDimensionAnalyzer(openingSill.SillSettings.CustomConnection, openingSill.CurrentLayerWidth, openingSill.Doc);
				var dim = analyzer.GetCustomDimension(openingSill.Fv.BottomToTop, openingSill.Fv.Normal, false);
				return GetRecalculatedIfNeeded(openingSill.Sill, dim, recalculateIfNotRotateBySlope);
			}
			catch { }
			return 0;
		}
		/// <summary>
		/// There is no IsCustom check here: any sill that is not null goes through the
		/// custom-connection analyzer, and 0 comes back on null or on error.
		/// </summary>
		public static double GetSillHeight(this SharedSegmentAndSill openingSill, bool recalculateIfNotRotateBySlope = false) {
			double constructionHeight = 0;
			try {
				if (openingSill != null) {
					return openingSill.GetCustomSillHeight(openingSill.Doc, openingSill.Fv, recalculateIfNotRotateBySlope);
				}
			}
			catch { }
			return constructionHeight;
		}
		//1.6
		/// <summary>
		/// Returns the committed dimension or divides dimension by cos(slope) 
		/// if the <paramref name="recalculateIfNotRotateBySlope"/> is true
		/// </summary>
		/// <param name="openingSill"></param>
		/// <param name="dimension"></param>
		/// <param name="recalculateIfNotRotateBySlope"></param>
		/// <returns></returns>
		public static double GetRecalculatedIfNeeded(this OpeningSill openingSill, double dimension, bool recalculateIfNotRotateBySlope) {
			if (recalculateIfNotRotateBySlope) {
				// Same correction as the header version, using the sill's own FrameHostSlope.
				return dimension / DoubleUtilities.SafeCos(openingSill.FrameHostSlope);
			}
			else {
				return dimension;
			}
		}
		//1.6
		public static double GetTopOffsetForBottomTrimmer(this SharedSegmentAndSill openingSill, double bottomOffset, out double lastSillElementSideWidth) {
			int flangeElementIndex;
			// Like the header overloads, both short forms force the slope correction on.
			return GetTopOffsetForBottomTrimmer(openingSill, bottomOffset
				, out lastSillElementSideWidth, out flangeElementIndex, true);
		}
		public static double GetTopOffsetForBottomTrimmer(this SharedSegmentAndSill openingSill, double bottomOffset, out double lastSillElementSideWidth, out int flangeElementIndex) {
			return GetTopOffsetForBottomTrimmer(openingSill, bottomOffset
				, out lastSillElementSideWidth, out flangeElementIndex, true);
		}
		public static double GetTopOffsetForBottomTrimmer(this SharedSegmentAndSill openingSill
			, double bottomOffset, out double lastSillElementSideWidth, out int stoppingIndex
			, bool recalculateIfNotRotateBySlope = false, bool offsetInSlopeFlangeInStandart = false) {
			lastSillElementSideWidth = 0;
			stoppingIndex = -1;
			// There is no try block and no IsCustom check. A null sill returns 0, not
			// bottomOffset.
			if (openingSill != null) {
				var analyzer = new CustomJoinDimensionAnalyzer(openingSill.SillSettings.CustomConnection, openingSill.CurrentLayerWidth, openingSill.Doc);
				// The direction is negated because the sill's pass-through is measured downward
				// from the join end, the mirror of the header case.
				double passThrough = analyzer.GetPassThroughFromJoinEnd(openingSill.Fv.BottomToTop.Negate(), openingSill.Fv.Normal, out lastSillElementSideWidth, out stoppingIndex);
				passThrough = GetRecalculatedIfNeeded(openingSill.Sill, passThrough, recalculateIfNotRotateBySlope);
				lastSillElementSideWidth = GetRecalculatedIfNeeded(openingSill.Sill, lastSillElementSideWidth, recalculateIfNotRotateBySlope);
				return passThrough + bottomOffset;
			}
			return 0;
		}
		//1.6
		public static double GetBottomOffsetForTrimmerWithoutOpeningOffset(this SharedSegmentAndSill openingSill
			, double offset, out double flangeOfElementThatStopsPassThrough, out int stoppingIndex) {
			flangeOfElementThatStopsPassThrough = 0;
			stoppingIndex = -1;
			try {
				if (openingSill.IsCustom()) {
					var analyzer = new CustomJoinDimensionAnalyzer(openingSill.SillSettings.CustomConnection, openingSill.CurrentLayerWidth, openingSill.Doc);
					
					//1.6
					double passThrough = analyzer.GetPassThroughFromJoinStart(openingSill.Fv.BottomToTop.Negate(), openingSill.Fv.Normal, out flangeOfElementThatStopsPassThrough, out stoppingIndex);
					offset += passThrough;
					return offset;
				}
				else {
					return offset;
				}
			}
			catch { }
			return offset;
		}
		public static bool HasSillBeams(this OpeningSill openingSill, Document doc) {
			return openingSill != null && openingSill.GetSillBeams(doc).Any();
		}
		/// <summary>
		/// Gets the sill header beams
		/// </summary>
		/// <param name="openingSill"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static List<FamilyInstance> GetSillBeams(this OpeningSill openingSill, Document doc) {
			try {
				if (openingSill != null) {
					// The true argument is the same one GetCustomHeaderHeight passes when it
					// collects every header beam, split parts included.
					return openingSill.GetAllBeams(doc, true);
				}
			}
			catch { }
			return new List<FamilyInstance>();
		}
		/// <summary>
		/// Gets the last sill layer
		/// </summary>
		/// <param name="openingSill"></param>
		/// <param name="doc"></param>
		/// <param name="acceptRotatedXBeams">If set, tries to get the beams that mention with <paramref name="FramingBeam.Tag"/> = "SillX...".
		/// Used 1.8</param>
		/// <returns></returns>
		public static FamilyInstance GetMostBottomSillBeam(this OpeningSill openingSill, Document doc, bool acceptRotatedXBeams = true) {
			FamilyInstance firstBeam = null;
			try {
				if (doc != null) {
					if (!acceptRotatedXBeams) {
						var allBeams = openingSill.BottomSegment.ProfileCurve.FramingBeamsMngr.FramingBeams
							.Last(x => x.Tag != "SillX1");//1.8
						if (allBeams != null) {
							firstBeam = allBeams.GetBeamAndSplittedBeams(doc, true).LastOrDefault();
							if (firstBeam != null) {
								return firstBeam;
							}
						}
					}
					// The fallback returns the last sill beam. An empty list or a null sill
					// (through GetSillBeams) gives null.
					var beams = openingSill.GetSillBeams(doc);
					if (beams.Any()) {
						firstBeam = beams.LastOrDefault();
					}
				}
			}
			catch { }
			return firstBeam;
		}
		/// <summary>
		/// Gets the first sill layer
		/// </summary>
		/// <param name="openingSill"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static FamilyInstance GetMostTopSillBeam(this OpeningSill openingSill, Document doc) {
			try {
				if (openingSill != null) {
					// Takes the first beam of the sill's bottom segment, the counterpart of
					// GetMostBottomSillBeam taking the last.
					return openingSill.BottomSegment.GetAllBeams(doc).FirstOrDefault();
				}
			}
			catch { }
			return null;
		}
	}
}
