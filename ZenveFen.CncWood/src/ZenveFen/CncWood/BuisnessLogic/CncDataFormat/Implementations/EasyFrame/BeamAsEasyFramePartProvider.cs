/*
 * Turns one analysed Revit beam into an EasyFrame part record for CNC export, or into null when
 * the beam cannot be exported. Provide is the entry point: it classifies the element, builds the
 * part's front-view and top-view outlines, and fills the rest only when both outlines have points.
 * The two outline helpers take the same beam end points and measure them against faces of the
 * host's bounding shape, converting each distance to decimal inches. Every length conversion reads
 * the current project document from the container passed to the constructor.
 */
using ZenveFen.CncUtils;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data.Common;
using ZenveFen.Common.ValueProviders.Interfaces;


namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    using EasyFrame = EasyFrameEzf.EasyFrameEzf;

    /// <summary>
    /// Pairs a finished EasyFrame part with the arguments it was built from, so later export steps
    /// can still reach the frame, layer and beam behind the part.
    /// </summary>
    public class EasyFramePartWrapper
    {
        public EasyFrame.Part P { get; private set; }
        public BeamAsPartProviderArgs PartParsingArgs { get; private set; }

        public EasyFramePartWrapper(EasyFrame.Part part, BeamAsPartProviderArgs partParsingArgs)
        {
            P = part;
            PartParsingArgs = partParsingArgs;
        }
    }




    public class BeamAsEasyFramePartProvider : IBeamAsPartProvider<EasyFramePartWrapper>
    {
        /// <summary>
        /// Holds the document container whose current project document is passed to every unit
        /// conversion.
        /// </summary>
        private DocumentContainer _docH;

        public BeamAsEasyFramePartProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns null in three cases: the element's CNC type is None, either outline comes back
        /// empty, or any step throws. Exceptions are written to Trace rather than passed to the
        /// caller, so a single bad beam does not stop the export of the others.
        /// </summary>
        public EasyFramePartWrapper Provide(BeamAsPartProviderArgs item)
        {
            try
            {
                IParsedHost parsedHost = item.Frame;
                IParsedLayer layer = item.Layer;
                IParsedBeamWithCuts analyzedBeam = item.Beam;
                CNCElementType cncElementType = HelperUtils.DefineCncElementType(analyzedBeam.ParsedBeam.E);
                if (cncElementType != CNCElementType.None)
                {
                    Element beam = analyzedBeam.ParsedBeam.E;
                    var frameConfig = parsedHost.Frame.FrameAnalyzerConfig;
                    // The marking rule chosen for this element type supplies the material, type
                    // name, type id name and mark written onto the part.
                    CNCMarkingRule markingRule = frameConfig.MarkingConfig.GetMarkingConfigForElementType(cncElementType);

                    EasyFrame.Part part = new EasyFrame.Part();

                    part.ElevationPoints = CalculateFrontViewPointsForPart(parsedHost, layer, analyzedBeam);
                    part.PlanviewPoints = CalculateTopViewPointsForPart(parsedHost, layer, analyzedBeam);
                    // Both outlines must have points, because a part without either plot cannot be
                    // drawn; otherwise the method skips the remaining fields and returns null.
                    if (!CollectionUtils.IsNullOrEmptyIList(part.ElevationPoints) && !CollectionUtils.IsNullOrEmptyIList(part.PlanviewPoints))
                    {
                        part.PartUniqueId = beam.UniqueId.ToLower();
                        part.Material = markingRule.GenerateMaterialName(beam);
                        // Spaces are removed from the type name, and a null name stays null
                        // because of the null-conditional call.
                        part.PartTypeName = markingRule.GenerateMemberTypeName(beam)?.Replace(" ", "");
                        part.FamilyTypeId = DefineFamilyTypeId(markingRule.GenerateMemberTypeIdName(beam));
                        part.PartId = markingRule.GenerateMarkName(beam);
                        // The part is flagged for cutting unless the export config asks for
                        // marking only.
                        part.CutMe = !(frameConfig.ExportConfig.FrameElementsConfig.OnlyMarking);
                        part.BundleLayer = 0;
                        part.SpecialInstructions = null;
                        part.SubAssemblyName = null;
                        part.SubAssemblyInnerWidth = 0;
                        part.SubAssemblyStartX = 0;
                        part.SubAssemblyEndX = 0;
                        part.SheathingOffsetLeft = 0;
                        part.SheathingOffsetRight = 0;

                        // Thickness comes from the beam's B dimension and Width from its D
                        // dimension, each rounded into decimal inches.
                        part.Thickness = MyUnit.ConvertFromApiWithRoundingSpecified(BeamUtils.GetB(beam), DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                        part.Width = MyUnit.ConvertFromApiWithRoundingSpecified(BeamUtils.GetBeamD(beam), DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);

                        part.BuildingComponentDepth = ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "#d");
                        part.BuildingComponentDepth = MyUnit.ConvertFromApiWithRoundingSpecified(part.BuildingComponentDepth, DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                        // Component height is read from "#d_true" first; when no such parameter is
                        // found on the instance or type, "d_true" is tried instead.
                        Parameter p = null;
                        var comptHeight = ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(
                            beam, "#d_true", ref p);
                        if (p is null)
                        {
                            p = null;
                            comptHeight = ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(
                            beam, "d_true", ref p);
                        }
                        // If neither parameter exists, ComponentHeight is left at its default
                        // rather than set to a converted zero.
                        if (p != null)
                        {
                            part.ComponentHeight = MyUnit.ConvertFromApiWithRoundingSpecified(comptHeight,
                            DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                        }

                        // Length is taken from the solids-based length of the parsed beam, not
                        // from a parameter.
                        part.ComponentLength = MyUnit.ConvertFromApiWithRoundingSpecified(analyzedBeam.ParsedBeam.L_by_Solids, DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);

                        return new EasyFramePartWrapper(part, item);
                    }
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.TraceError("EasyFrame part was not created: " + ex); }
            return null;
        }

        /// <summary>
        /// Builds the top-view outline as four points, each picked from the beam's end points by a
        /// pair of host face normals. The order is Right with Front, Right with Back, Left with
        /// Back, then Left with Front, so consecutive points run around the rectangle. If there are
        /// no end points, the list stays empty.
        /// </summary>
        private List<EasyFrame.PlotPoint> CalculateTopViewPointsForPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeamWithCuts analyzedBeam)
        {
            List<EasyFrame.PlotPoint> result = new List<EasyFrame.PlotPoint>();
            var endPoints = analyzedBeam.ParsedBeam.BP.EndPoints();
            if (!CollectionUtils.IsNullOrEmptyIList(endPoints))
            {
                // Variable names here do not match the normals passed; the order of the
                // pointsSorted list is what decides the outline sequence.
                XYZ topRightBackPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Right.Normal, parsedHost.BP.Front.Normal);
                var topLeftBackPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Left.Normal, parsedHost.BP.Front.Normal);
                var topRightFrontlPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Right.Normal, parsedHost.BP.Back.Normal);
                var topLeftFrontPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Left.Normal, parsedHost.BP.Back.Normal);
                List<XYZ> pointsSorted = new List<XYZ>();
                pointsSorted.Add(topRightBackPoint);
                pointsSorted.Add(topRightFrontlPoint);
                pointsSorted.Add(topLeftFrontPoint);
                pointsSorted.Add(topLeftBackPoint);
                foreach (var item in pointsSorted)
                {
                    EasyFrame.PlotPoint newPoint = new EasyFrame.PlotPoint();
                    // X is the distance from the host's Left face, and Y is the distance from its
                    // Front face. The Y call passes sign arguments opposite to those of the X
                    // call.
                    newPoint.X = item.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                    newPoint.X = MyUnit.ConvertFromApiWithRoundingSpecified(newPoint.X, DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    newPoint.Y = item.DistanceTo(parsedHost.BP.Front, true, -1, 1);
                    newPoint.Y = MyUnit.ConvertFromApiWithRoundingSpecified(newPoint.Y, DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Add(newPoint);
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the front-view outline the same way, but pairs the Right or Left normal with the
        /// Top or Bottom normal. The order is Right with Top, Right with Bottom, Left with Bottom,
        /// then Left with Top.
        /// </summary>
        private List<EasyFrame.PlotPoint> CalculateFrontViewPointsForPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeamWithCuts analyzedBeam)
        {
            List<EasyFrame.PlotPoint> result = new List<EasyFrame.PlotPoint>();
            var endPoints = analyzedBeam.ParsedBeam.BP.EndPoints();
            if (!CollectionUtils.IsNullOrEmptyIList(endPoints))
            {
                XYZ rightTopPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Right.Normal, parsedHost.BP.Top.Normal);
                var leftTopPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Left.Normal, parsedHost.BP.Top.Normal);
                var rightBottomPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Right.Normal, parsedHost.BP.Bottom.Normal);
                var leftBottomPoint = PointUtils.FindPoint(endPoints, parsedHost.BP.Left.Normal, parsedHost.BP.Bottom.Normal);
                List<XYZ> pointsSorted = new List<XYZ>();
                pointsSorted.Add(rightTopPoint);
                pointsSorted.Add(rightBottomPoint);
                pointsSorted.Add(leftBottomPoint);
                pointsSorted.Add(leftTopPoint);
                foreach (var item in pointsSorted)
                {
                    EasyFrame.PlotPoint newPoint = new EasyFrame.PlotPoint();
                    newPoint.X = item.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                    newPoint.X = MyUnit.ConvertFromApiWithRoundingSpecified(newPoint.X, DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    // Front-view Y is measured from the host's Bottom face with the same sign
                    // arguments as X, unlike the top view's Y.
                    newPoint.Y = item.DistanceTo(parsedHost.BP.Bottom, true, 1, -1);
                    newPoint.Y = MyUnit.ConvertFromApiWithRoundingSpecified(newPoint.Y, DisplayUnitType.DUT_DECIMAL_INCHES, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Add(newPoint);
                }
            }
            return result;
        }

        /// <summary>
        /// Normalises the name by trimming it, removing spaces and hyphens, and lowercasing it; for
        /// example, "Very Top-Plate" becomes "verytopplate". Every branch of the switch falls
        /// through to the final return, so the result is 0 for any name. A null name throws inside
        /// the try, and that exception is swallowed, so the result is still 0.
        /// </summary>
        private int DefineFamilyTypeId(string memeberTypeName)
        {
            try
            {
                string temp = memeberTypeName.Trim().Replace(" ", "").Replace("-", "").ToLower();
                switch (temp)
                {
                    case "header":
                        break;
                    case "stud":
                        break;
                    case "flatstud":
                        break;
                    case "windowsill":
                        break;
                    case "headercripple":
                        break;
                    case "sillcripple":
                        break;
                    case "bottomplate":
                        break;
                    case "topplate":
                        break;
                    case "verytopplate":
                        break;
                    case "subassembly":
                        break;
                    case "sheet":
                        break;
                    case "panel":
                        break;
                    case "clt":
                        break;
                    case "criticalstud":
                        break;
                    case "kingstud":
                        break;
                    case "roughopening":
                        break;
                    case "trimmer":
                        break;
                    case "nog":
                        break;
                    case "attachedwall":
                        break;
                    case "junction":
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { }
            return 0;
        }
    }
}
