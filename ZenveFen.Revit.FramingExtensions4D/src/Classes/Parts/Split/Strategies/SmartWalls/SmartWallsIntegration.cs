/*
 * Produces splitting curves from split settings. It gets an element description and split points
 * from the split-extension providers, then projects the points onto a plane through the given
 * origin, normal to the part's frame. Each point becomes either a line between two bounding planes
 * or a translated copy of a template line. Exceptions raised while generating curves are logged,
 * and the caller gets the curves built up to that point.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.SplitExtentions;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.UI;
using ZenveFen.SplitExtentions.Models;
using ZenveFen.Utilities.ErrorLogUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls
{
    public class SmartWallsIntegration
    {
        private readonly Document _doc;
        private Plane _frontPlane;

        public SplitSettings Settings { get; }

        public SmartWallsIntegration(SplitSettings settings, Document doc, Part part = null, XYZ partOrigin = null)
        {
            Settings = settings;
            _doc = doc;
        }

        /// <summary>
        /// Delegates directly to the bounded-plane overload; the priority mode plays no part here.
        /// </summary>
        public List<SplittingCurve> SplitBySmartWallsSettingsByPriorityMode(Part part, XYZ partOrigin, TwoBoundingPlanes bp)
        {
            return SplitBySmartWallsSettings(part, partOrigin, bp);
        }

        /// <summary>
        /// FillPlanes runs outside the try, so a failure while building the front plane reaches the
        /// caller instead of being logged.
        /// </summary>
        public List<SplittingCurve> SplitBySmartWallsSettings(Part part, XYZ partOrigin, TwoBoundingPlanes bp)
        {
            FillPlanes(part, partOrigin);
            var ret = new List<SplittingCurve>();
            try
            {
                if (IsSplitSettingsEnabled())
                {
                    var pointsToSplit = GetSplitPoints(part, out var elInfo);


                    foreach (var splitPoint in pointsToSplit)
                    {
                        // Points for which the bounds yield no line are dropped, so the result can
                        // hold fewer curves than there are split points.
                        var line = bp.GetLineBetweenBounds(splitPoint);
                        if (line != null)
                        {
                            ret.Add(new SplittingCurve(line));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
            }
            return ret;
        }

        /// <summary>
        /// The template curve's start point is treated as position zero. Each split point's signed
        /// distance from it along the element's profile direction sets how far a copy of the
        /// template is translated.
        /// </summary>
        public List<SplittingCurve> SplitBySmartWallsSettings(Part part, XYZ partOrigin, Curve splitLineOnPartStartAsZero)
        {
            var ret = new List<SplittingCurve>();
            try
            {
                FillPlanes(part, partOrigin);
                if (IsSplitSettingsEnabled())
                {
                    var zeroPoint = splitLineOnPartStartAsZero.GetEndPoint(0);
                    var pointsToSplit = GetSplitPoints(part, out var elInfo);
                    var direction = elInfo.ProfileCurveDirection;

                    foreach (var splitPoint in pointsToSplit)
                    {
                        // Example: with the split point 2 units ahead of the start point along the
                        // direction, the copy is moved by 2 times the direction. A point behind it
                        // gives a negative distance and a move the opposite way.
                        var distance = PointUtils.GetDistanceInVerctorWithSign(zeroPoint, splitPoint, direction);
                        var line = splitLineOnPartStartAsZero.CreateTransformed(Transform.CreateTranslation(direction*distance));
                        ret.Add(new SplittingCurve(line));
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorLogger.LogError(ex);
            }

            return ret;
        }

        /// <summary>
        /// Points come from DivideProvider using the selected spacing option, then are projected
        /// onto the front plane. FillPlanes must run first, otherwise no projection is applied.
        /// </summary>
        private List<XYZ> GetSplitPoints(Part part, out ElementInfo elementInfo)
        {
            elementInfo =
                new ElementSplitPointsProvider(_doc)
                    .GetElementInfo(part, Settings);

            var ret = new DivideProvider(new UIDocument(_doc))
                .GetSplitPoints(elementInfo, new UIDocument(_doc), Settings.SplitSpacingTypeOption.Value,
                    null, Settings);
            return ret.Select(PushSplitPointOnPartFrontPlane).ToList();
        }

        /// <summary>
        /// Rebuilt on every generation call, so the projection always uses the current part's
        /// normal and origin.
        /// </summary>
        private void FillPlanes(Part part, XYZ origin)
        {
            var fv = FrameVectorBase.Get(part);
            _frontPlane = Plane.CreateByNormalAndOrigin(fv.Normal, origin);
        }

        private XYZ PushSplitPointOnPartFrontPlane(XYZ point)
        {
            var ret = point;
            if (_frontPlane != null)
            {
                ret = ProjectionUtils.PointProjectionOnPlane(_frontPlane, point);
            }

            return ret;
        }

        /// <summary>
        /// Both the split tab flag and a non-null spacing option value are required; null Settings
        /// gives false.
        /// </summary>
        private bool IsSplitSettingsEnabled()
        {
            return (Settings?.IsSplitTabEnabled ?? false) && (Settings?.SplitSpacingTypeOption.Value != null);
        }

        /// <summary>
        /// The inverse of the split tab flag, so null Settings or a disabled tab gives true.
        /// </summary>
        public bool IsGenerateDivisionsByFramingPartDimensionsEnabled()
        {
            var ret = Settings?.IsSplitTabEnabled ?? false;
            return !ret;
        }
        public bool IsGenerateDivisionsBySplitParameterByPriorityEnabled()
        {
            return true;
        }
    }
}
