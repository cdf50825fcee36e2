/*
 * Collects the values to write onto an inserted girder, each as a ValueAndParamInfo that pairs a
 * name-based parameter lookup with the value to set. Provide calls one helper per value in a fixed
 * order: a sort mark taken from a side beam, two slope angles from the ridge boundary's end plane,
 * a start and an end slope from the first beam on each side, a depth, the girder's own cut volume
 * and cut length, and last the flange values of the first side beams. Each helper catches its own
 * exceptions and returns null, which Provide skips, so one failed value does not stop the others.
 */
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues.String;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using AutodeskUI = Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters
{
    public class ParametersWithValuesForInsertedGirderProvider : IValueProvider<GirderInsertionData, List<ValueAndParamInfo>>
    {
        /// <summary>
        /// Used only to build the common rafter filter in GetFMHostMemberSortMark; the static
        /// GetBeamSymbolD receives the container as an argument instead.
        /// </summary>
        DocumentContainer _docH;

        public ParametersWithValuesForInsertedGirderProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ValueAndParamInfo> Provide(GirderInsertionData insertionData)
        {
            List<ValueAndParamInfo> rezList = new List<ValueAndParamInfo>();

            try
            {
                // Null insertion data or a missing girder instance gives an empty list. An
                // exception thrown here rather than inside a helper, for example when SideBeams is
                // null, is caught below and ends the list at the entries already added.
                if (insertionData?.GirderInstance != null)
                {
                    ValueAndParamInfo p;
                    p = GetFMHostMemberSortMark(insertionData);
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    // Both slope parameters receive the same value, because GetSlopeAngle uses
                    // paramName only to choose the target parameter.
                    p = GetSlopeAngle(insertionData, "#Slope_Angle");
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    p = GetSlopeAngle(insertionData, "#Slope_T_Angle");
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    // Only the first beam of each side is used: the from side feeds the start
                    // angle and the to side the end angle.
                    p = GetSlopeAngleOnEnd(insertionData, "Slope_Angle_Start", insertionData.SideBeams.FromBeam.Beams.FirstOrDefault());
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    p = GetSlopeAngleOnEnd(insertionData, "Slope_Angle_End", insertionData.SideBeams.ToBeam.Beams.FirstOrDefault());
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    p = GetBeamSymbolD(_docH, insertionData);
                    if (p != null)
                    {
                        rezList.Add(p);
                    }


                    p = GetBeamVolume(insertionData);
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    p = GetBeamCutLength(insertionData);
                    if (p != null)
                    {
                        rezList.Add(p);
                    }

                    // Unlike the helper results, the two flange entries are not null-filtered;
                    // their values come from FramingBeamUtils.GetB on the first beam of the from
                    // side and the to side respectively.
                    ValueAndParamInfo pF = new ValueAndParamInfo()
                    {
                        P = new ParamInfo() { ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProvider(GLOBAL_PARAMETERS.START_FLANGE)) },
                        Value = FramingBeamUtils.GetB(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault()),
                    };

                    ValueAndParamInfo pE = new ValueAndParamInfo()
                    {
                        P = new ParamInfo() { ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProvider(GLOBAL_PARAMETERS.END_FLANGE)) },
                        Value = FramingBeamUtils.GetB(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault()),
                    };

                    // Both entries are added only after both were built, so an exception while
                    // building either leaves neither in the list.
                    rezList.Add(pF);
                    rezList.Add(pE);
                }

            }
            catch (Exception)  { }


            return rezList;
        }

        /// <summary>
        /// Reads the girder's own built-in cut length and pairs it with the parameter named Framing
        /// Member Cut Length; any exception gives null.
        /// </summary>
        private ValueAndParamInfo GetBeamCutLength(GirderInsertionData insertionData)
        {
            try
            {
                ParamInfo p = new ParamInfo()
                {
                    ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("Framing Member Cut Length"))
                };

                double h = insertionData.GirderInstance.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);


                return new ValueAndParamInfo() { P = p, Value = h };

            }
            catch (Exception)
            { }

            return null;
        }

        /// <summary>
        /// Same pattern as GetBeamCutLength, using the girder's built-in cut volume and the Framing
        /// Member Volume parameter.
        /// </summary>
        private ValueAndParamInfo GetBeamVolume(GirderInsertionData insertionData)
        {
            try
            {
                ParamInfo p = new ParamInfo()
                {
                    ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("Framing Member Volume"))
                };

                double h = insertionData.GirderInstance.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_VOLUME);


                return new ValueAndParamInfo() { P = p, Value = h };

            }
            catch (Exception)
            { }

            return null;
        }

        /// <summary>
        /// Looks for a nonzero depth through a fallback chain: the #d parameter of the first
        /// from-side beam, then of the first to-side beam, then GetH of whichever first side beam
        /// passes the common rafter filter (from side first), and finally the larger GetH of the
        /// two. For example, with #d zero on both beams, no common rafters and GetH values 0.5 and
        /// 0.7, the result is 0.7.
        /// </summary>
        public static ValueAndParamInfo GetBeamSymbolD(DocumentContainer docH, GirderInsertionData insertionData)
        {
            try
            {
                ParamInfo p = new ParamInfo()
                {
                    ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("#d", false))
                };

                double h = insertionData.SideBeams.FromBeam.Beams.FirstOrDefault().GetParameterValueAsDoubleNotNullable( "#d");


                // Zero is tested with IsDoublesEqual rather than ==, and a zero result moves on to
                // the next source in the chain.
                if (h.IsDoublesEqual(0d))
                {
                    h = insertionData.SideBeams.ToBeam.Beams.FirstOrDefault().GetParameterValueAsDoubleNotNullable("#d");
                }

                if (h.IsDoublesEqual(0))
                {
                    IFilter<Element> commonRafterFilter = GirderSideBeamsProvider.ConstructCommonRafterFilter(docH);
                    // A null filter skips both rafter checks and goes straight to the maximum
                    // below.
                    if (commonRafterFilter != null && commonRafterFilter.Belongs(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault()))
                    {
                        h = insertionData.SideBeams.FromBeam.Beams.FirstOrDefault().GetH();
                    }
                    // The to-side rafter is consulted only while the from side has left the value
                    // at zero.
                    if (h.IsDoublesEqual(0) && commonRafterFilter != null && commonRafterFilter.Belongs(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault()))
                    {
                        h = insertionData.SideBeams.ToBeam.Beams.FirstOrDefault().GetH();

                    }

                    if (h.IsDoublesEqual(0))
                    {
                        // Last resort, applied without any filter; if both GetH values are zero
                        // the result stays zero and is still returned.
                        h = new List<double>() { insertionData.SideBeams.FromBeam.Beams.FirstOrDefault().GetH(), insertionData.SideBeams.ToBeam.Beams.FirstOrDefault().GetH() }.Max();
                    }

                }



                return new ValueAndParamInfo() { P = p, Value = h };

            }
            catch (Exception)
            { }

            return null;
        }



        /// <summary>
        /// paramName only names the target parameter; the value is what GetAngleOnPlane gives for
        /// the ridge boundary's end plane normal against the datum frame's BottomToTop and
        /// LeftToRight vectors, so it does not depend on the side beams.
        /// </summary>
        public static ValueAndParamInfo GetSlopeAngle(GirderInsertionData insertionData, string paramName)
        {
            try
            {
                ParamInfo p = new ParamInfo()
                {
                    ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot(paramName, false))
                };

                double h = insertionData.RidgeBoundary.EndPlane.Normal.GetAngleOnPlane(insertionData.Datum.FV.BottomToTop, insertionData.Datum.FV.LeftToRight, false, false);


                return new ValueAndParamInfo() { P = p, Value = h };

            }
            catch (Exception)
            { }

            return null;
        }

        /// <summary>
        /// Takes the direction of the end beam's location curve, projects it onto the ridge
        /// boundary's bottom plane and measures its angle from the frame's LeftToRight vector about
        /// the Z axis.
        /// </summary>
        ValueAndParamInfo GetSlopeAngleOnEnd(GirderInsertionData insertionData, string paramName, Element endBeam)
        {
            try
            {
                ParamInfo p = new ParamInfo()
                {
                    ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot(paramName, false))
                };

                Curve c = endBeam.GetLocationCurveCurveAsCopy();
                XYZ v = c.GetVectorOfCurveByToPositiveDirection();
                XYZ vC = v.GetVectorOnPlane(insertionData.RidgeBoundary.BottomPlane);
                double h = insertionData.Datum.FV.LeftToRight.GetAngleOnPlane(vC, XYZ.BasisZ, false, false);
                // Angles at or above a right angle are folded, and the two steps reduce to h − π.
                // For example 2π/3 gives π/2 − 2π/3 = −π/6, then −(π/2 − π/6) = −π/3; exactly π/2
                // gives −π/2. Smaller angles are returned unchanged.
                if (h > Math.PI * 0.5 || h.IsDoublesEqual(Math.PI * 0.5))
                {
                    h = Math.PI * 0.5 - h;
                    h = -(Math.PI * 0.5 - Math.Abs(h));
                }

                return new ValueAndParamInfo() { P = p, Value = h };

            }
            catch (Exception)
            { }

            return null;
        }



        /// <summary>
        /// Searches the side beams for a non-blank FM HostMemberSortMark in a fixed order: a common
        /// rafter on the from side, a common rafter on the to side, then any from-side beam, then
        /// any to-side beam. The same parameter provider tests each candidate and reads the final
        /// value, which is returned as an object; no match returns null.
        /// </summary>
        private ValueAndParamInfo GetFMHostMemberSortMark(GirderInsertionData insertionData)
        {
            try
            {
                ParamInfo pI = new ParamInfo()
                {
                    ParameterProvider = new StringByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("FM HostMemberSortMark"))
                };


                IFilter<Element> commonRafterFilter = GirderSideBeamsProvider.ConstructCommonRafterFilter(_docH);
                Element rafter = insertionData.SideBeams.FromBeam.Beams.Find(x =>  commonRafterFilter.Belongs(x) && !string.IsNullOrWhiteSpace(pI.ParameterProvider.Provide(x)?.ToString()));
                if (rafter == null)
                {
                    rafter = insertionData.SideBeams.ToBeam.Beams.Find(x => commonRafterFilter.Belongs(x) && !string.IsNullOrWhiteSpace(pI.ParameterProvider.Provide(x)?.ToString()));
                }
                if (rafter == null)
                {
                    rafter = insertionData.SideBeams.FromBeam.Beams.Find(x => !string.IsNullOrWhiteSpace(pI.ParameterProvider.Provide(x)?.ToString()));
                    if (rafter == null)
                    {
                        rafter = insertionData.SideBeams.ToBeam.Beams.Find(x =>  !string.IsNullOrWhiteSpace(pI.ParameterProvider.Provide(x)?.ToString()));
                    }
                }


                if (rafter != null)
                {
                    // The provider is called again on the matched beam instead of reusing the
                    // value seen during the search.
                    object v = pI.ParameterProvider.Provide(rafter);
                    return new ValueAndParamInfo() { P = pI, Value = v };
                }


            }
            catch (Exception)
            { }

            return null;
        }

    }
}
