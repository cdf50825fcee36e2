/*
 * Recomputes a wall's opening profile with its base and top moved by configured offsets, then
 * carries the shifted bottom and top edges back onto the original profile. The entry method asks
 * GetOffsetProfile for a second profile, built by temporarily changing the wall's offset
 * parameters inside a rolled-back subtransaction and calling the supplied profile builder. Both
 * profiles are split into bottom and top curve groups, and the offset groups are translated along
 * the host's BottomToTop axis and substituted into the original before it is rebuilt. Any failure
 * returns the input profile unchanged.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Geometry;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public class ApplyOffsetToProfileToGetDifferentOpenings
    {
        /// <summary>
        /// Builds the profile from the document's current state; it is invoked only while the
        /// wall's offsets are temporarily changed.
        /// </summary>
        private Func<CurveArray> _getProfileWithOpenings;
        private OffsetInfo _offsetInfo;

        public ApplyOffsetToProfileToGetDifferentOpenings(Func<CurveArray> profileWithOpenings, OffsetInfo offsetInfo)
        {
            _offsetInfo = offsetInfo;
            _getProfileWithOpenings = profileWithOpenings;
        }

        public CurveArray CalculateOffsetedReintroduceCurvesToUnoffset(CurveArray profileWithOpenings, Classes.Framing.FramingServices.FramingHost host)
        {
            try
            {
                // A null OffsetInfo or a false flag skips all work and returns the input profile
                // as is.
                if (_offsetInfo?.RecalculateOpeningProfileAfterOffset ?? false)
                {
                    var tuple = GetOffsetProfile(host);
                    if (tuple != null)
                    {
                        var profileWitoutOpenings = ProfileCurveModelAnalyzer.GetProfileCurveModel(tuple, null, host.Fv.LeftToRight, host.Fv.BottomToTop, true);
                        var profileData = ProfileCurveModelAnalyzer.GetProfileCurveModel(profileWithOpenings, null, host.Fv.LeftToRight, host.Fv.BottomToTop, true);

                        try
                        {

                            // FirstOrDefault yields null on an empty curve list, so the resulting
                            // exception is caught here and the original bottom curves stay in
                            // place; the top edge below is handled independently, so one side can
                            // succeed while the other fails.
                            var distanceBottom = PointUtils.GetDistanceWithSign(profileWitoutOpenings.BottomCurves.FirstOrDefault().GetEndPoint(0), profileData.BottomCurves.FirstOrDefault().GetEndPoint(0), host.Fv.BottomToTop);
                            var translation = Transform.CreateTranslation(host.Fv.BottomToTop * distanceBottom);
                            List<Curve> curves = profileWitoutOpenings.BottomCurves.Select(x => x.CreateTransformed(translation)).ToList();
                            profileData.BottomCurves = curves;

                        }
                        catch
                        {
                            //ignored
                        }

                        try
                        {
                            var distanceTop = PointUtils.GetDistanceWithSign(profileWitoutOpenings.TopCurves.FirstOrDefault().GetEndPoint(0), profileData.TopCurves.FirstOrDefault().GetEndPoint(0), host.Fv.BottomToTop);
                            Transform translationTop = Transform.CreateTranslation(host.Fv.BottomToTop * distanceTop);
                            List<Curve> Topcurves = profileWitoutOpenings.TopCurves.Select(x => x.CreateTransformed(translationTop)).ToList();
                            profileData.TopCurves = Topcurves;

                        }
                        catch
                        {
                            //ignored
                        }

                        return profileData.ToCurveArray();
                    }
                }

            }
            catch
            {
                //ignored
                return profileWithOpenings;
            }

            return profileWithOpenings;


        }

        private CurveArray GetOffsetProfile(FramingHost host)
        {
            try
            {
                if (host.DirectFrameHost is Wall)
                {
                    var bottomOffsetOrg = host.DirectFrameHost.GetParameterValueAsDoubleNotNullable(BuiltInParameter.WALL_BASE_OFFSET);
                    var topOffsetOrg = host.DirectFrameHost.GetParameterValueAsDoubleNotNullable(BuiltInParameter.WALL_TOP_OFFSET);
                    

                    var subTranssaction = SubTransactionUtilities.Start(host.Document);
                    try
                    {
                        if (subTranssaction != null)
                        {
                            host.DirectFrameHost.SetParameterValue(BuiltInParameter.WALL_BASE_OFFSET, bottomOffsetOrg + _offsetInfo.BottomOffset);
                            // The top offset is negated while the base offset is added as given:
                            // an original top offset of 0.5 with TopOffset 0.2 becomes 0.3.
                            host.DirectFrameHost.SetParameterValue(BuiltInParameter.WALL_TOP_OFFSET, topOffsetOrg + _offsetInfo.TopOffset*-1);

                            DocumentRefreshUtils.RegenerateDocument(host.Document);
                            // The profile is built and returned before the finally block rolls the
                            // subtransaction back, so the curves reflect the offset wall even
                            // though the parameter changes are then discarded.
                            return _getProfileWithOpenings();
                        }

                    }
                    catch
                    {
                        //ignored
                    }
                    finally
                    {
                        SubTransactionUtilities.RollBack(subTranssaction);
                        
                    }
                }
            }
            catch
            {
                //ignored
            }
            // Non-wall hosts, a missing subtransaction or any failure all end here with null,
            // which makes the caller keep the original profile.
            return null;

        }
    }
}
