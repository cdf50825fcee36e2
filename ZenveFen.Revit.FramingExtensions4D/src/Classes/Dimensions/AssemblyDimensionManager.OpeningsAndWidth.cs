/*
 * Builds Revit dimensions for wall framing in a section view. It finds the extreme top and bottom
 * beams across several frames, draws one vertical chain through each opening's sill and header, a
 * horizontal chain across the studs between the wall's end beams, and an overall width dimension
 * with extra references for lengthened top and bottom beams. Beams are chosen by ordering them
 * with a direction comparer and taking the first one. Each dimension line is offset by a distance
 * and side read from the frame dimension config. Most methods swallow exceptions, so a failing
 * step produces a missing dimension or null outputs instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Common.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Frame;

using DimensionType = Autodesk.Revit.DB.DimensionType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
	public partial class AssemblyDimensionManager
	{
		/// <summary>
		/// Collects, for each frame, the top-profile beam with the biggest Z along BottomToTop and
		/// its point. It orders them with a comparer built on the negated BottomToTop vector, the
		/// mirror of GetBottomBeam, and returns the first. Both outputs stay null if no frame
		/// yields a beam or anything throws.
		/// </summary>
		private static void GetTopBeam(Document doc, List<TotalFrame> totalWallFrames, FrameVectors fv, out FamilyInstance frameTopBeam, out XYZ mostTopPoint)
		{
			// The outs are assigned before the try, so a caller still gets nulls when the catch
			// swallows an error.
			frameTopBeam = null;
			mostTopPoint = null;

			try
			{
				var fc = new Geometry.Comparers.FIByDirectionComparer(fv.BottomToTop.Negate());
				List<Tuple<FamilyInstance, XYZ>> lstNotNullTopBeams = new List<Tuple<FamilyInstance, XYZ>>();
				foreach(var totalFrame in totalWallFrames)
				{
					XYZ topBiggestZPoint;
					FamilyInstance topBiggestZBeam = totalFrame.GetTopProfileMostBiggestZBeam(doc,out topBiggestZPoint,fv.BottomToTop);
					if (topBiggestZBeam!=null)
					{
						lstNotNullTopBeams.Add(new Tuple<FamilyInstance,XYZ>(topBiggestZBeam,topBiggestZPoint));
					}
				}

				// FirstOrDefault returns null on an empty list, which leaves both outputs null.
				Tuple<FamilyInstance, XYZ> retVal = lstNotNullTopBeams.OrderBy(x => x.Item1, fc).FirstOrDefault();

				if (retVal!= null)
				{
					frameTopBeam = retVal.Item1;
					mostTopPoint = retVal.Item2;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same as GetTopBeam, but it uses each frame's lowest bottom-profile beam and orders with
		/// the comparer along BottomToTop itself.
		/// </summary>
		private static void GetBottomBeam(Document doc, List<TotalFrame> totalWallFrames, FrameVectors fv, out FamilyInstance frameBottomBeam, out XYZ mostBottomPoint)
		{
			frameBottomBeam = null;
			mostBottomPoint = null;

			try
			{
				var fc = new Geometry.Comparers.FIByDirectionComparer(fv.BottomToTop);
				List<Tuple<FamilyInstance, XYZ>> lstNotNullBottomBeams = new List<Tuple<FamilyInstance, XYZ>>();
				foreach (var totalFrame in totalWallFrames)
				{
					XYZ bottomLowestPoint;
					FamilyInstance bottomLowestZBeam = totalFrame.GetBottomProfileMostLowestZBeam(doc, out bottomLowestPoint,fv.BottomToTop);
					if (bottomLowestZBeam != null)
					{
						lstNotNullBottomBeams.Add(new Tuple<FamilyInstance, XYZ>(bottomLowestZBeam, bottomLowestPoint));
					}
				}

				Tuple<FamilyInstance, XYZ> retVal = lstNotNullBottomBeams.OrderBy(x => x.Item1, fc).FirstOrDefault();

				if (retVal != null)
				{
					frameBottomBeam = retVal.Item1;
					mostBottomPoint = retVal.Item2;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates one vertical dimension for every single opening of every frame. The chain runs
		/// from the bottom beam nearest the opening, through the sill and header references, to the
		/// last header corner beam. It returns only the dimensions Revit actually created, and
		/// returns what it has so far if something throws.
		/// </summary>
		private List<Dimension> CretateDimensionsBottomTopOpenings(Document doc, List<TotalFrame> totalWallFrames, ViewSection view, FrameDimensionConfig dimConfig, List<FamilyInstance> bottomBeams)
		{
			List<Dimension> retValDims = new List<Dimension>();

			try
			{
				foreach (var totalFrame in totalWallFrames)
				{
					if (totalFrame.HasFrameOpenings())
					{
						foreach ( FrameOpening opening in totalFrame.FrameOpenings)
						{
							foreach (var frameOpening in opening.GetSingleFrameOpenings(false))
							{
								if (frameOpening != null)
								{
									XYZ openingLocationPoint = frameOpening.OpeningInfo.LocationPoint.GetXYZ();
									// The bottom beam used is the one closest to a point 500 units
									// below the opening location, measured against the host's
									// bottom-to-top direction.
									ReferenceArray raBottomBeam = GetBottomBeamReferences(view, FrameHostBottomToTopDirection, GetTopBottomBeamClosestToPoint(bottomBeams, openingLocationPoint + FrameHostBottomToTopDirection.Negate() * 500));

									OpeningSill sill = frameOpening.OpeningSill;
									OpeningHeader header = frameOpening.OpeningHeader;
									// In a joined opening the sill and header are shared, so the
									// ones that belong to this opening are looked up by its UID.
									if (opening.IsJoinedOpening())
									{
										string currUID = frameOpening.OpeningInfo.OpeningUID;
										sill = opening.JoinedOpening.GetSillByOpening(currUID).Sill;
										header = opening.JoinedOpening.GetHeaderByOpening(currUID).Header;
									}

									// Null beams are removed. With both present, index 0 is the
									// sill beam and index 1 the header beam. With only one
									// present, it becomes fiBeamSill whichever part it came from,
									// and fiBeamHeader stays null.
									List<FamilyInstance> lstBeams = new List<FamilyInstance>();
									lstBeams.Add(sill.GetMostTopSillBeam(doc));
									lstBeams.Add(header.GetFirstHeaderBeam(doc));
									lstBeams.RemoveAll(x => x == null);

									if (lstBeams != null && lstBeams.Count > 0)
									{
										FamilyInstance fiBeamHeader = null;
										if (lstBeams.Count > 1)
										{
											fiBeamHeader = lstBeams[1];
										}

										// haveCenter records whether header references were found.
										// It decides how the last header corner beam is referenced
										// below.
										bool haveCenter = true;
										ReferenceArray raSill = null;
										FamilyInstance fiBeamSill = lstBeams[0];
										if (fiBeamHeader != null)
										{
											raSill = GetBottomBeamReferences(view, FrameHostBottomToTopDirection.Negate(), fiBeamSill);
											// The header's references are appended after the
											// sill's. An empty result clears haveCenter but keeps
											// the sill references.
											ReferenceArray raSillC = GetTopBottomReferences(doc, null, fiBeamHeader, FrameHostBottomToTopDirection.Negate());
											if (!raSillC.IsEmpty)
											{
												foreach (Reference raC in raSillC)
												{
													raSill.Append(raC);
												}
											}
											else
											{
												haveCenter = false;
											}
										}
										else
										{
											// In this branch fiBeamHeader is null, so only the
											// single remaining beam supplies references.
											raSill = GetTopBottomReferences(doc, fiBeamHeader, fiBeamSill, FrameHostBottomToTopDirection.Negate());
											haveCenter = false;
										}

										if (raSill != null && raSill.Size > 0)
										{
											foreach (Reference reference in raSill)
											{
												raBottomBeam.Append(reference);
											}
										}

										// The corner beam's references are added only when exactly
										// one comes back, so each beam adds at most one point to
										// the chain.
										FamilyInstance fiBeamHeaderLastCorner = header.GetLastHeaderBeam(doc, true);

										if (fiBeamHeaderLastCorner != null)
										{
											ReferenceArray raLast = null;
											if (haveCenter)
											{
												raLast = GetBottomBeamReferences(view, FrameHostBottomToTopDirection.Negate(), fiBeamHeaderLastCorner);
											}
											else
											{
												raLast = GetTopBottomReferences(doc, null, fiBeamHeaderLastCorner, FrameHostBottomToTopDirection.Negate());
											}
											if (raLast != null && raLast.Size == 1)
											{
												foreach (Reference reference in raLast)
												{
													raBottomBeam.Append(reference);
												}
											}
										}


										// Revit needs at least two references to build a
										// dimension.
										if (raBottomBeam.Size >= 2)
										{
											// This first line, offset INTERSECTION_OFFSET above
											// the opening, is used to measure the frame distance.
											// It is kept unless the config places the dimension
											// Left or Right.
											Line lDimLine = LineUtils.NewLineUnbound(openingLocationPoint + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, FrameHostBottomToTopDirection);

											FrameDimensionConfigItem dimConfigItem = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
											DimensionType dimTypeLoc = null;
											// If GetDimensionType throws, dimTypeLoc stays null
											// and the dimension is created with Revit's default
											// type on the unmoved line.
											try
											{
												dimTypeLoc = dimConfigItem.GetDimensionType(doc);
												double DISTxLoc = dimConfigItem.GetDimensionDistanceFromFrame(doc, dimTypeLoc, view, lDimLine, raBottomBeam);
												switch (dimConfigItem.PositionType)
												{
													case FrameDimensionPositionType.Left:
														// Left and Right move the line DISTxLoc units along
														// the view's right direction, or against it, from
														// the opening point.
														lDimLine = LineUtils.NewLineUnbound(openingLocationPoint + view.RightDirection.Negate() * DISTxLoc, FrameHostBottomToTopDirection);
														break;
													case FrameDimensionPositionType.Right:
														lDimLine = LineUtils.NewLineUnbound(openingLocationPoint + view.RightDirection * DISTxLoc, FrameHostBottomToTopDirection);
														break;
												}
											}
											catch
											{
											}
											if (dimTypeLoc != null)
											{
												Dimension dim = doc.Create.NewDimension(view, lDimLine, raBottomBeam, dimTypeLoc);
												if (dim != null)
												{

													retValDims.Add(dim);

												}
											}
											else
											{
												Dimension dim = doc.Create.NewDimension(view, lDimLine, raBottomBeam);
												if (dim != null)
												{

													retValDims.Add(dim);

												}
											}
										}
									}
								}
							}
						}

					}
				}
			}
			catch
			{
			}
			return retValDims;
		}

		/// <summary>
		/// Builds a horizontal chain starting with the references of the two wall end beams. Each
		/// other beam in allBeams adds its reference when exactly one comes back. If there are no
		/// end beams, the Id comparison throws and null is returned.
		/// </summary>
		private Dimension CreateDimensionsAllStartDirection(StudsDimensioningType studDimensionMode,Document doc, List<TotalFrame> totalWallFrames, FramingHost frameHost, ViewSection view, XYZ direction, List<FamilyInstance> allBeams, FrameDimensionConfig dimConfig
		, XYZ topBiggestZPoint, XYZ bottomLowestPoint, FrameDimensionType frameDimensionType)
		{
			Dimension retVal = null;

			try
			{
				// The stud references are measured along a direction derived from the given
				// direction and the dimensioning mode, while the chain line itself runs along
				// direction.
				XYZ measureDirection = StudsDimensioningTypeUtils.GetMeasurementDirectionFromLeftDirection(direction,studDimensionMode) ;

				FamilyInstance fiStartBeam;
				FamilyInstance fiEndBeam;
				GetWallEndBeams(doc, totalWallFrames, frameHost.Fv, out fiStartBeam, out fiEndBeam);

				XYZ startPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(fiStartBeam), 0);
				
				// Reference line through the start beam's location start point, lifted by
				// INTERSECTION_OFFSET, passed to each stud lookup.
				Curve line = LineUtils.NewLineUnbound(startPoint + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, direction);

				ReferenceArray ra = GetWallEndsReferences(doc, fiStartBeam, fiEndBeam, direction);

				if (allBeams != null)
				{
					foreach (var beam in allBeams)
					{
						if (beam != null && beam.Id != fiStartBeam.Id && beam.Id != fiEndBeam.Id)
						{
							ReferenceArray raStuds = GetWallEndsReferences(studDimensionMode, doc, beam, measureDirection, line, view, true);

							if (raStuds != null && raStuds.Size == 1)
							{
								foreach (Reference r in raStuds)
								{
									ra.Append(r);
								}
							}
						}
					}
				}

				// The dimension is created only when the chain holds more than two references.
				if (ra.Size > 2)
				{
					XYZ dirDim = GetHorizontalDimensionDirection(view);
					// Placeholder line one unit below the start point, used to compute DISTx. It
					// stays in place for position types other than Top and Bottom.
					Line lDim = LineUtils.NewLineUnbound(startPoint + FrameHostBottomToTopDirection.Negate() * 1, dirDim);

					FrameDimensionConfigItem dimConfigItem = dimConfig.GetDimensionParameters(frameDimensionType);
					DimensionType dimType = null;
					try
					{
						dimType = dimConfigItem.GetDimensionType(doc);
						double DISTx = dimConfigItem.GetDimensionDistanceFromFrame(doc, dimType, view, lDim, ra);

						switch (dimConfigItem.PositionType)
						{
							// For Bottom, the line sits DISTx below the lowest point, or below the
							// start point when none was given. For example, DISTx 2 places it 2
							// units under that point.
							case FrameDimensionPositionType.Bottom:
								if (bottomLowestPoint == null)
								{
									bottomLowestPoint = startPoint;
								}
								lDim = LineUtils.NewLineUnbound(bottomLowestPoint + FrameHostBottomToTopDirection.Negate() * DISTx, dirDim);
								break;
							case FrameDimensionPositionType.Top:
								if (topBiggestZPoint == null)
								{
									// Without a top point, the end point of the start beam's
									// location curve is used instead.
									topBiggestZPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(fiStartBeam), 1);
								}
								lDim = LineUtils.NewLineUnbound(topBiggestZPoint + FrameHostBottomToTopDirection * DISTx, dirDim);
								break;
						}
					}
					catch
					{
					}

					if (dimType == null)
					{
						retVal = doc.Create.NewDimension(view, lDim, ra);
					}
					else
					{
						retVal = doc.Create.NewDimension(view, lDim, ra, dimType);
					}
				}
			}
			catch
			{
			}
			return retVal;
		}


		/// <summary>
		/// Appends the reference of the beam's first center line along direction. Returns true only
		/// when such a reference existed and was added.
		/// </summary>
		private static bool GetCenterReference(XYZ direction, FamilyInstance frameStartBeam, ReferenceArray ra)
		{
			LineAndTransform topCenter = LineAndTransform.GetCenterLine(frameStartBeam, direction).FirstOrDefault();
			if (topCenter != null && topCenter.L.Reference != null)
			{
				ra.Append(topCenter.L.Reference);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The start beam is the first of all left-segment beams ordered by the comparer along
		/// LeftToRight. The end beam is the first of the right-segment beams ordered the opposite
		/// way. Each is null when no beams are found. There is no try here, so errors reach the
		/// caller's catch.
		/// </summary>
		private static void GetWallEndBeams(Document doc, List<TotalFrame> totalWallFrames, FrameVectors fv, out FamilyInstance frameStartBeam, out FamilyInstance frameEndBeam)
		{
			var endLeftSegment = from frame in totalWallFrames
								 select frame.SideSegments.Find(x => x.Side == FrameSide.Left);
			
			var endRigthSegment = from frame in totalWallFrames
								 select frame.SideSegments.Find(x => x.Side == FrameSide.Right);

			var fLeft = new Geometry.Comparers.FIByDirectionComparer(fv.LeftToRight);
			var fRight = new Geometry.Comparers.FIByDirectionComparer(fv.LeftToRight.Negate());
			frameStartBeam = endLeftSegment.SelectMany(x => x.GetAllBeams(doc))
							  .OrderBy(x => x, fLeft)
							  .FirstOrDefault();
			frameEndBeam = endRigthSegment.SelectMany(x => x.GetAllBeams(doc))
							.OrderBy(x => x, fRight)
							.FirstOrDefault();
		}

		/// <summary>
		/// Builds the overall width dimension. It takes the end references of beam1 and beam2, plus
		/// the extra references of lengthened extreme beams, using the Horizontal config item. It
		/// returns null if beam1, beam2 or the view is null, or if anything throws.
		/// </summary>
		public Dimension CretateSimpleDimensionsWidth(Document doc, FamilyInstance beam1, FamilyInstance beam2, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig
		, XYZ topBiggestZPoint, XYZ bottomLowestZPoint,
		FamilyInstance bottomLowestZBeam, FamilyInstance topBiggestZBeam)
		{
			Dimension retVal = null;

			try
			{
				if (beam1 != null && beam2 != null && view != null)
				{
					ReferenceArray ra = GetWallEndsReferences(doc, beam1, beam2, vector);

					GetLenghtenedReferences(doc, vector, bottomLowestZBeam, topBiggestZBeam, ra);

					FrameDimensionConfigItem dimConfigItem = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);
					DimensionType dtSimple = null;
					// A failed type lookup leaves dtSimple null, and the dimension then uses
					// Revit's default type.
					try
					{
						dtSimple = dimConfigItem.GetDimensionType(doc);
					}
					catch
					{
					}

					Line line = GetDimensionLineForTotalWidth(doc, beam1, beam2, view, topBiggestZPoint, bottomLowestZPoint, dimConfigItem, dtSimple, ra);

					if (dtSimple == null)
					{
						retVal = doc.Create.NewDimension(view, line, ra);
					}
					else
					{

						retVal = doc.Create.NewDimension(view, line, ra, dtSimple);
					}
				}
			}
			catch
			{
			}
			return retVal;
		}

		/// <summary>
		/// Places the width line DISTx above the top point, or DISTx below the bottom point for
		/// Bottom. Missing points fall back to the start of beam1's curve and the end of beam2's
		/// curve. DISTx is always measured against a line through the top point. With DISTx 1.5 and
		/// Bottom, the line passes 1.5 units under the bottom point.
		/// </summary>
		private Line GetDimensionLineForTotalWidth(Document doc, FamilyInstance beam1, FamilyInstance beam2, ViewSection view, XYZ topBiggestZPoint, XYZ bottomLowestZPoint, FrameDimensionConfigItem config, DimensionType dtSimple, ReferenceArray ra)
		{
			if (bottomLowestZPoint == null)
			{
				bottomLowestZPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0);
			}
			if (topBiggestZPoint == null)
			{
				topBiggestZPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam2), 1);
			}

			XYZ dirDim = GetHorizontalDimensionDirection(view);
			Line l = LineUtils.NewLineUnbound(topBiggestZPoint, dirDim);

			double DISTx = config.GetDimensionDistanceFromFrame(doc, dtSimple, view, l, ra);
			XYZ diStance = FrameHostBottomToTopDirection * DISTx;
			l = LineUtils.NewLineUnbound(topBiggestZPoint + diStance, dirDim);

			switch (config.PositionType)
			{
				case FrameDimensionPositionType.Top:
					l = LineUtils.NewLineUnbound(topBiggestZPoint + diStance, dirDim);
					break;
				case FrameDimensionPositionType.Bottom:
					l = LineUtils.NewLineUnbound(bottomLowestZPoint + diStance.Negate(), dirDim);
					break;
			}

			return l;
		}

		/// <summary>
		/// For each of the top and then the bottom beam, IsLengthlened returns a mode. Mode 0 adds
		/// end references along vector, mode 1 along its negation, and mode 10 adds both. Any other
		/// mode adds nothing. An exception stops further appends but keeps those already in ra.
		/// </summary>
		private void GetLenghtenedReferences(Document doc, XYZ vector, FamilyInstance bottomLowestZBeam, FamilyInstance topBiggestZBeam, ReferenceArray ra)
		{
			try
			{
				int tmMode = 0;

				bool topShortend = IsLengthlened(topBiggestZBeam, out tmMode);

				if (topShortend)
				{
					ReferenceArray raDim = null;
					if (tmMode == 0)
					{
						raDim = GetBeamEndsReferences(doc, topBiggestZBeam, vector);
					}
					else if (tmMode == 1)
					{
						raDim = GetBeamEndsReferences(doc, topBiggestZBeam, vector.Negate());
					}
					else if (tmMode == 10)
					{
						raDim = GetBeamEndsReferences(doc, topBiggestZBeam, vector);

						ReferenceArray raDim10 = GetBeamEndsReferences(doc, topBiggestZBeam, vector.Negate());
						// In mode 10, the negated-direction references are merged only when the
						// first lookup returned an array. Otherwise neither set is added.
						if (raDim10 != null && raDim != null)
						{
							foreach (Reference r in raDim10)
							{
								raDim.Append(r);
							}
						}
					}
					if (raDim != null)
					{
						foreach (Reference r in raDim)
						{
							ra.Append(r);
						}
					}
				}

				// tmMode is reused, and this call overwrites the mode from the top beam.
				bool bottomShortend = IsLengthlened(bottomLowestZBeam, out tmMode);

				if (bottomShortend)
				{
					ReferenceArray raDim = null;
					if (tmMode == 0)
					{
						raDim = GetBeamEndsReferences(doc, bottomLowestZBeam, vector);
					}
					else if (tmMode == 1)
					{
						raDim = GetBeamEndsReferences(doc, bottomLowestZBeam, vector.Negate());
					}
					else if (tmMode == 10)
					{
						raDim = GetBeamEndsReferences(doc, bottomLowestZBeam, vector);

						ReferenceArray raDim10 = GetBeamEndsReferences(doc, bottomLowestZBeam, vector.Negate());
						if (raDim10 != null && raDim != null)
						{
							foreach (Reference r in raDim10)
							{
								raDim.Append(r);
							}
						}
					}
					if (raDim != null)
					{
						foreach (Reference r in raDim)
						{
							ra.Append(r);
						}
					}
				}
			}
			catch
			{ }

		}

	}
}
