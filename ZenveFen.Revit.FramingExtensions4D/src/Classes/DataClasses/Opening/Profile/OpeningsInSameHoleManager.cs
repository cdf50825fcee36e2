/*
 * Groups frame openings whose OpeningInfo refers to the same profile hole, using
 * ProfileCurveModelEqualityComparer, and tests whether their side edges overlap along the frame's
 * left-to-right direction. Overlapping groups can be removed from the opening list with their
 * holes recorded, so GetProfilesClearedOfOpeningIntances can later return the matching door or
 * simple loops as outlines. Other methods null out shared profiles or filter a list of infos.
 * Several methods swallow exceptions and return a default or stop partway.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Profile
{
    public class OpeningsInSameHoleManager
    {
        /// <summary>
        /// Set by every constructor; the FrameDatumPlane constructors store the plane here too.
        /// </summary>
        private readonly FrameVectorBase _fv;
        private readonly List<FrameOpening> _frameOpenings;

        /// <summary>
        /// Only the FrameDatumPlane constructors set this, and MoveOnFramePlane depends on it.
        /// </summary>
        private readonly FrameDatumPlane _framePlane;
        /// <summary>
        /// Only this constructor supplies the opening list that
        /// CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected edits in place.
        /// </summary>
        public OpeningsInSameHoleManager(List<FrameOpening> frameOpenings, FrameDatumPlane framePlane) : this(framePlane)
        {
            _frameOpenings = frameOpenings;
        }

        /// <summary>
        /// Filled by CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected.
        /// GetProfilesClearedOfOpeningIntances returns nothing until that has run.
        /// </summary>
        private readonly List<ProfileCurveModel> _holesWithClearedOutOpeningInstances=new List<ProfileCurveModel>();

        public OpeningsInSameHoleManager(FrameDatumPlane framePlane)
        {
            _framePlane = framePlane;
            _fv = framePlane;
        }

        public OpeningsInSameHoleManager(FrameVectorBase fv)
        {
            _fv = fv;
        }
        

        /// <summary>
        /// Mutates the list passed to the constructor. For each hole holding more than one opening
        /// with overlapping side edges, it records the hole's profile and removes every opening
        /// whose OpeningInfo belongs to that group. An exception stops the loop silently and keeps
        /// removals already made.
        /// </summary>
        public void CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected()
        {
            try
            {
                
                var profileHolesOfOpnenings = _frameOpenings
                    .Where(x=>x?.OpeningInfo?.ProfileOfOpening!=null)
                    .Select(x => x.OpeningInfo)
                    .GroupBy(x => x.ProfileOfOpening,new ProfileCurveModelEqualityComparer()).ToList();

                foreach (var profileHole in profileHolesOfOpnenings)
                {
                    if (profileHole.Count() > 1)
                    {
                        var hasVerticalOrMixedJoins = HasVerticalOrMixedJoins(profileHole);
                        if (hasVerticalOrMixedJoins)
                        {
                            _holesWithClearedOutOpeningInstances.Add(profileHole.First().ProfileOfOpening);
                            foreach (var frameOpeningInfo in profileHole)
                            {
                                // Removal compares OpeningInfo by reference, so only the exact
                                // grouped instances are removed.
                                _frameOpenings.RemoveAll(frameOpening=>frameOpening.OpeningInfo == frameOpeningInfo);
                            }
                            
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// For each opening, builds a pair of planes through the midpoints of its left and right
        /// lines, with normals along LeftToRight facing each other. Returns true if any two pairs
        /// intersect or are equal. Openings missing either line are left out of the test.
        /// </summary>
        private bool HasVerticalOrMixedJoins(IGrouping<ProfileCurveModel, FrameOpeningInfo> openingsInSameHole)
        {
            List<TwoBoundingPlanes> twoBoundingPlanes = new List<TwoBoundingPlanes>();
            foreach (var openingInfo in openingsInSameHole)
            {
                var leftLine = openingInfo.GetLeftLineFromWitdthHeight(_fv);
                var rightLine = openingInfo.GetRightLineFromWidthHeight(_fv);

                if (leftLine != null && rightLine != null)
                {
                    TwoBoundingPlanes tP = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(_fv.LeftToRight,
                        CurveUtils.GetMiddlePointOfCurve(leftLine)), Plane.CreateByNormalAndOrigin(
                        _fv.LeftToRight.Negate(),
                        CurveUtils.GetMiddlePointOfCurve(rightLine)));
                    
                    twoBoundingPlanes.Add(tP);
                    
                }
            }

            var hasVertical = false;


            for (int i = 0; i < twoBoundingPlanes.Count - 1; i++)
            {
                for (int j = i + 1; j < twoBoundingPlanes.Count; j++)
                {
                    if (twoBoundingPlanes[i].IsBoundsIntersectingOrEqual(twoBoundingPlanes[j]))
                    {
                        hasVertical = true;
                        // The break leaves only the inner loop; the outer loop continues with
                        // hasVertical already true.
                        break;
                    }
                }
            }

            // Reversing the list and repeating the scan tests each pair again with its operands
            // swapped.
            twoBoundingPlanes.Reverse();

            for (int i = 0; i < twoBoundingPlanes.Count - 1; i++)
            {
                for (int j = i + 1; j < twoBoundingPlanes.Count; j++)
                {
                    if (twoBoundingPlanes[i].IsBoundsIntersectingOrEqual(twoBoundingPlanes[j]))
                    {
                        hasVertical = true;
                        break;
                    }
                }
            }


            return hasVertical;
        }


        /// <summary>
        /// Unlike the check above, this sets ProfileOfOpening to null on every opening whose hole
        /// is shared with another, whatever its joins, and leaves the list itself unchanged.
        /// </summary>
        public void NulifyOpeningProfilesWhenTheyShareSameHole(List<FrameOpening> frameOpenings)
        {
            try
            {
                

                var profileHolesOfOpnenings = frameOpenings
                    .Where(x=>x?.OpeningInfo?.ProfileOfOpening!=null).GroupBy(x => x.OpeningInfo.ProfileOfOpening,new ProfileCurveModelEqualityComparer()).ToList();

                foreach (var profileHole in profileHolesOfOpnenings)
                {
                    if (profileHole.Count() > 1)
                    {
                        profileHole.ForEachExt(x=>x.OpeningInfo.ProfileOfOpening=null);

                    }
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// A lazy iterator, so nothing runs until the result is enumerated. It takes closed loops
        /// tagged DoorLoop or SimpleClosedLoop, projects each onto the frame plane, and yields an
        /// outline with its profile and UID data set for each loop that matches a recorded hole's
        /// curves.
        /// </summary>
        public IEnumerable<ExtendedOutline> GetProfilesClearedOfOpeningIntances(Analysis.Profile.FaceClosedLoopsAnalyzer openingProfileAnalyzer,HostObjectProfileInLayer frameProfileInLayer, TotalFrame frame)
        {
            if (_holesWithClearedOutOpeningInstances.Any())
            {
                List<Tuple<SimpleProfileModel, AcPolygon>> allDoorLoops = openingProfileAnalyzer.ClosedLoopsOfFace.FindAll(x => x.Item1.Tag == "DoorLoop" || x.Item1.Tag=="SimpleClosedLoop");

                foreach (var doorLoop in allDoorLoops)
                {
                    if (_holesWithClearedOutOpeningInstances.Any(x=> AreCurvesEqual(x.AllCurves, MoveOnFramePlane( doorLoop.Item1.Profile))))
                    {
                        ExtendedOutline eo = doorLoop.Item1.Profile.GetOutlineho();

                        eo.Profile = doorLoop.Item1;

                        SideCutOutOpeningManager.SetDataForOpeningUidGenerationFromEdgeReferences(eo ,doorLoop.Item1.Profile, frameProfileInLayer, frame);

                        yield return eo;
                    }
                }
            }
        }

        /// <summary>
        /// Projects each curve onto the frame plane so analyzer loops are compared in that plane.
        /// </summary>
        List<Curve> MoveOnFramePlane(List<Curve> profile)
        {
            return profile.Select(x => _framePlane.PushCurveOnPlane(x, false)).ToList();
        }

        /// <summary>
        /// Returns true when both lists have the same count and each curve of the first matches
        /// some curve of the second in either direction. A null list or any other exception yields
        /// false.
        /// </summary>
        public bool AreCurvesEqual(List<Curve> collectionOne, List<Curve> collectionTwo)
        {
            try
            {
                if (collectionOne.Count == collectionTwo.Count)
                {
                    return collectionOne.All(cOne=>cOne.IsCurvesEqualAnyDirection(collectionTwo));
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Non-mutating counterpart of the check. It returns single-opening holes, then shared
        /// holes without overlapping edges, then every info with no profile, dropping only shared
        /// holes with overlaps. On any exception the input list is returned unchanged.
        /// </summary>
        public List<FrameOpeningInfo> FilterOutOpeningsInSameHoleAndWithVerticalJoins(List<FrameOpeningInfo> openingInfos)
        {
            try
            {
                var newOpeningCollection = new List<FrameOpeningInfo>();
                

                var profileHolesOfOpnenings = openingInfos
                    .Where(x=>x?.ProfileOfOpening!=null)
                    .GroupBy(x => x.ProfileOfOpening,new ProfileCurveModelEqualityComparer()).ToList();

                foreach (var profileHole in profileHolesOfOpnenings)
                {
                    if (profileHole.Count() > 1)
                    {
                        var hasVerticalOrMixedJoins = HasVerticalOrMixedJoins(profileHole);
                        if (!hasVerticalOrMixedJoins)
                        {
                            newOpeningCollection.AddRange(profileHole);
                        }
                    }
                    else
                    {
                        newOpeningCollection.AddRange(profileHole);
                    }
                }

                // These are appended last, so infos without a profile follow the grouped ones
                // whatever their input order.
                newOpeningCollection.AddRange(openingInfos.Where(x => x.ProfileOfOpening == null));

                return newOpeningCollection;
            }
            catch
            {
            }

            return openingInfos;
        }
    }
}
