/*
 * Builds at most one nailing-line cut on the outer face of a pad that the layer marks as a top or
 * bottom pad. Calculate picks the face direction from the frame's bottom-to-top vector and finds
 * the pad's bounding plane with that normal. It projects the pad's center line onto that plane,
 * orients the line left to right, then shifts and trims it by the pad nailing settings. Those
 * settings are read once in the constructor and shared by every call. Any exception is swallowed
 * and yields an empty list, because the cut is added only as the last step.
 */
using System.Collections.Generic;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.ExtensionMethods;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer.CutParsers
{
    public class PadsNailingCutParser
    {
        private FrameAnalyzerConfiguration _frameAnalyzerConfiguration;
        private PadsNailingConfiguration _padsNailingConfig;

        public PadsNailingCutParser(FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            _frameAnalyzerConfiguration = frameAnalyzerConfiguration;

            // The null-conditional chain leaves _padsNailingConfig null when any configuration
            // level is missing; Calculate then returns an empty list once it reaches the offset
            // step, since the exception is caught there.
            _padsNailingConfig = _frameAnalyzerConfiguration?.AdvancedConfig?.MainFrameConfig?.PadsNailingSettings;
        }

        /// <summary>
        /// Returns an empty list for members that are neither top nor bottom pads, or when no
        /// matching face plane or projected curve is found; otherwise it returns a single
        /// NailingLineCut.
        /// </summary>
        public List<ICut> Calculate(IParsedBeamWithCuts pad, List<IParsedBeamWithCuts> parsedMembers,
            IParsedHost parsedFrame, FrameLayerM layer)
        {
            var cuts = new List<ICut>();
            try
            {
                var doc = pad.ParsedBeam.Doc;

                // Stays null for any member that is not a pad, which skips all the work below.
                XYZ padSideNrm = null;
                if (layer.MemberIsTopPad(pad.ParsedBeam.E))
                {
                    padSideNrm = parsedFrame.FrameVectors.BottomToTop;
                }
                else if (layer.MemberIsBottomPad(pad.ParsedBeam.E))
                {
                    padSideNrm = parsedFrame.FrameVectors.BottomToTop.Negate();
                }

                if (padSideNrm != null)
                {
                    ZenveFen.GeometryAnalyzer.Enums.CutPosition cutPosition = ZenveFen.GeometryAnalyzer.Enums.CutPosition.None;
                    // FindPlaneByNormal reports the face position through the ref argument; a
                    // plane that comes back with position None is rejected below.
                    var cutPlane = pad.ParsedBeam.BP.FindPlaneByNormal(padSideNrm, ref cutPosition);
                    if (cutPlane != null && cutPosition != ZenveFen.GeometryAnalyzer.Enums.CutPosition.None)
                    {
                        Curve nailingCurv = ProjectionUtils.CurveProjectionOnPlane(pad.ParsedBeam.BP.CenterL, cutPlane);

                        if (nailingCurv != null)
                        {
                            // Orienting along LeftToRight fixes which end counts as start, so
                            // StartOffset and EndOffset always refer to the same sides of the
                            // frame.
                            nailingCurv = nailingCurv.MakeCurveGoDirection(parsedFrame.FrameVectors.LeftToRight);
                            if (nailingCurv != null)
                            {
                                // The shift along BottomToTop is skipped when SideOffset equals
                                // zero within DoubleUtilities tolerance.
                                if (!DoubleUtilities.IsDoublesEqual(_padsNailingConfig.SideOffset, 0d))
                                {
                                    nailingCurv = nailingCurv.CreateOffset(_padsNailingConfig.SideOffset,
                                        parsedFrame.FrameVectors.BottomToTop);
                                }

                                // The offsets are passed negated, so positive settings shorten the
                                // line at each end; for example, a line of length 2000 with
                                // offsets 50 and 100 becomes 1850 long.
                                nailingCurv = nailingCurv.LenthenCurve(-_padsNailingConfig.StartOffset,
                                    -_padsNailingConfig.EndOffset);

                                var cutNailingLine = new NailingLineCut();
                                cutNailingLine.Position = cutPosition;
                                cutNailingLine.CutPositionPlane = cutPlane;
                                cutNailingLine.NailingCurve = nailingCurv;
                                // Start and end are read from the final curve, after all offsets,
                                // so they match NailingCurve.
                                cutNailingLine.StartP = nailingCurv.EndPoint(0);
                                cutNailingLine.EndP = nailingCurv.EndPoint(1);

                                cuts.Add(cutNailingLine);
                            }
                        }
                    }
                }
            }
            catch {}

            return cuts;
        }
    }
}
