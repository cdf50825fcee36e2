/*
 * Builds one BTLx part record from a parsed beam and its cuts, placed within a parsed host frame
 * and layer. Provide unpacks the arguments, and CreateBeamPart fills in identifiers, module and
 * annotation marks, a placement transformation, sizes in millimeters and a list of processings.
 * The processings are added in a fixed order: cut operations computed by the shared
 * BtlxCutsManager, then label markings, then position markings, then, optionally, detail position
 * markings. The beam's Cuts list is regrouped, re-sorted and partly replaced in place, so the
 * caller's beam object is changed by the call. The host frame's FrameAnalyzerConfig decides the
 * marking names and whether longitudinal cuts are exported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using ZenveFen.Utilities.Comparers;
using ZenveFen.Revit.InsertExtensions.Common.EqualityComparers;
using Autodesk.Revit.DB;
using BTLxXml;
using PartType = BTLxXml.PartType;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// Holds no per-beam state, so one instance can be reused for every beam of an export that
    /// shares the same document and cuts manager.
    /// </summary>
    public class BeamAsPartProvider : IBeamAsPartProvider<PartType>
    {
        /// <summary>
        /// Supplies the project document used for every conversion from Revit internal units to
        /// millimeters.
        /// </summary>
        DocumentContainer _docH;
        /// <summary>
        /// Converts cuts into BTLx processings and produces label and position markings; all
        /// processing objects come from here.
        /// </summary>
        BtlxCutsManager _btlxCutsManager;
        public BeamAsPartProvider(DocumentContainer docH, BtlxCutsManager btlxCutsManager)
        {
            _docH = docH;
            _btlxCutsManager = btlxCutsManager;
        }

        public PartType Provide(BeamAsPartProviderArgs item)
        {
            return CreateBeamPart(item.Frame, item.Layer, item.Beam);
        }

        /// <summary>
        /// Builds the part step by step on a new PartType; the beam's Cuts property is reassigned
        /// and edited along the way.
        /// </summary>
        PartType CreateBeamPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeamWithCuts analyzedBeam)
        {
            try
            {
                PartType btlxElement = new PartType();
                btlxElement.ParsedBeam = analyzedBeam;
                btlxElement.CornerPoints = analyzedBeam.ParsedBeam.CornerPoints;

                // UID and ElementNumber come from the same part number or id, one as an integer
                // and one as text.
                btlxElement.UID = analyzedBeam.ParsedBeam.BeamCNCPartNumberOrIdInteger();
                btlxElement.ElementNumber = analyzedBeam.ParsedBeam.BeamCNCPartNumberOrId();

                try
                {
                    int num = 0;
                    // When the text is not a plain integer (for example "A-12"), ElementNumber
                    // falls back to the element id as text. An exception here is swallowed, and
                    // ElementNumber keeps the value set above.
                    if (!int.TryParse(btlxElement.ElementNumber, out num))
                    {
                        btlxElement.ElementNumber = analyzedBeam.ParsedBeam.E.Id.IntegerValue.ToString();
                    }
                }
                catch { }


                btlxElement.Layer = layer.LayerIndex;
                btlxElement.AssemblyNumber = "";
                btlxElement.Storey = "";
                btlxElement.Group = "";
                btlxElement.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.HostElement);

                btlxElement.ModuleNumber = "";

                // The module mark rule is picked by element category: plates or logs use plate
                // rules, studs that are not details use stud rules, and details use wooden detail
                // rules. Without a matching category or a configured rule, ModuleNumber stays
                // empty.
                if ((analyzedBeam.ParsedBeam?.E).IsPlateByContains() ||
                    (analyzedBeam.ParsedBeam?.E).IsLog())
                {
                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.ModuleMarkNamingRule != null)
                    {
                        btlxElement.ModuleNumber = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                    }
                }
                else
                {
                    if ((analyzedBeam.ParsedBeam?.E).IsStudByContainsOrEmptyUsage() && !(analyzedBeam.ParsedBeam?.E).IsDetail())
                    {
                        if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.ModuleMarkNamingRule != null)
                        {
                            btlxElement.ModuleNumber = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                        }
                    }
                    else if ((analyzedBeam.ParsedBeam?.E).IsDetail())
                    {
                        if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.WoodenDetailsMarkingRules?.ModuleMarkNamingRule != null)
                        {
                            btlxElement.ModuleNumber = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules.GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                        }
                    }
                }

                btlxElement.Package = "";
                btlxElement.Material = "";
                btlxElement.TimberGrade = "";
                btlxElement.QualityGrade = "";
                // Repeats the UID value as an unsigned number.
                btlxElement.SingleMemberNumber = (uint)analyzedBeam.ParsedBeam.BeamCNCPartNumberOrIdInteger();
                btlxElement.Designation = analyzedBeam.ParsedBeam.BeamCNCPartNameOrId();

                btlxElement.Transformations = new ComponentTypeTransformations();
                btlxElement.Transformations.Transformation = new List<ReferenceType>();
                btlxElement.Transformations.Transformation.Add(new ReferenceType());

                // A new uppercase GUID in braces is made on every call, so exporting the same beam
                // twice gives two different transformation GUIDs.
                btlxElement.Transformations.Transformation[0].GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";

                btlxElement.Transformations.Transformation[0].Position = new CoordinateSystemType();
                btlxElement.Transformations.Transformation[0].Position.ReferencePoint = new CoordinateType();
                // The reference point is the corner point BLPbyFrameBP, converted from internal
                // units to millimeters with rounding.
                btlxElement.Transformations.Transformation[0].Position.ReferencePoint.X = MyUnit.ConvertFromApiWithRounding(analyzedBeam.ParsedBeam.CornerPoints.BLPbyFrameBP.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                btlxElement.Transformations.Transformation[0].Position.ReferencePoint.Y = MyUnit.ConvertFromApiWithRounding(analyzedBeam.ParsedBeam.CornerPoints.BLPbyFrameBP.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                btlxElement.Transformations.Transformation[0].Position.ReferencePoint.Z = MyUnit.ConvertFromApiWithRounding(analyzedBeam.ParsedBeam.CornerPoints.BLPbyFrameBP.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);

                // The part's X and Y axes are the normals of the beam's right and top faces,
                // turned into the host's XYZ orientation and normalized.
                var eXvector = parsedHost.RotationToXYZTransform.OfVector(analyzedBeam.ParsedBeam.BP.Right.Normal).Normalize();
                var eYvector = parsedHost.RotationToXYZTransform.OfVector(analyzedBeam.ParsedBeam.BP.Top.Normal).Normalize();

                // For a host that is a View, the values above are overwritten: the reference point
                // becomes the origin and the axes become world X and Y.
                if (parsedHost.Frame.HostElement is View)
                {
                    btlxElement.Transformations.Transformation[0].Position.ReferencePoint.X = MyUnit.ConvertFromApiWithRounding(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    btlxElement.Transformations.Transformation[0].Position.ReferencePoint.Y = MyUnit.ConvertFromApiWithRounding(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    btlxElement.Transformations.Transformation[0].Position.ReferencePoint.Z = MyUnit.ConvertFromApiWithRounding(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    eXvector = XYZ.BasisX;
                    eYvector = XYZ.BasisY;
                }

                btlxElement.Transformations.Transformation[0].Position.XVector = new CoordinateType();
                btlxElement.Transformations.Transformation[0].Position.XVector.X = eXvector.X;
                btlxElement.Transformations.Transformation[0].Position.XVector.Y = eXvector.Y;
                btlxElement.Transformations.Transformation[0].Position.XVector.Z = eXvector.Z;

                btlxElement.Transformations.Transformation[0].Position.YVector = new CoordinateType();
                btlxElement.Transformations.Transformation[0].Position.YVector.X = eYvector.X;
                btlxElement.Transformations.Transformation[0].Position.YVector.Y = eYvector.Y;
                btlxElement.Transformations.Transformation[0].Position.YVector.Z = eYvector.Z;


                // Annotation follows plate/log rules first, then stud rules. There is no detail
                // branch here and no detail exclusion for studs, so a detail that passes the stud
                // check gets the stud annotation. In any other case Annotation is not assigned.
                if ((analyzedBeam.ParsedBeam?.E).IsPlateByContains() ||
                    (analyzedBeam.ParsedBeam?.E).IsLog())
                {
                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.AnnotationNamingRule != null)
                    {
                        btlxElement.Annotation = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateAnnotation(analyzedBeam.ParsedBeam?.E);
                    }
                }
                else if ((analyzedBeam.ParsedBeam?.E).IsStudByContainsOrEmptyUsage())
                {
                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.AnnotationNamingRule != null)
                    {
                        btlxElement.Annotation = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateAnnotation(analyzedBeam.ParsedBeam?.E);
                    }
                }

                // Sizes come from the solid-based length, width and height, each converted to
                // millimeters with rounding.
                btlxElement.Length = MyUnit.ConvertFromApiWithRounding(analyzedBeam.ParsedBeam.L_by_Solids, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                btlxElement.Width = MyUnit.ConvertFromApiWithRounding(analyzedBeam.ParsedBeam.W_by_Solids, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                btlxElement.Height = MyUnit.ConvertFromApiWithRounding(analyzedBeam.ParsedBeam.H_by_Solids, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);

                btlxElement.ProcessingQuality = BTLxXml.ProcessingQualityType.automatic;
                btlxElement.ProcessingQualitySpecified = true;

                btlxElement.Processings = new ComponentTypeProcessings();
                List<ProcessingBaseType> operationsList = new List<ProcessingBaseType>();

                // Along-side grouping runs only when at least one longitudinal cut exists, and it
                // runs before the sorting and seat-cut merging below.
                if(analyzedBeam.Cuts.Any(x=>x.Type == CutType.Longitudinal)) 
                    AlongSideCutParser.GroupAlongSideCuts(analyzedBeam);

                #region  Cuts
                if (!CollectionUtils.IsNullOrEmptyIList(analyzedBeam.Cuts))
                {
                    // Replaces Cuts with a new list sorted by distance from the start. The merged
                    // half-lap cuts added below go after it, at its end.
                    analyzedBeam.Cuts = analyzedBeam.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

                    // Only seat cuts with exactly one cut face can be merged, and merging is tried
                    // only when there are at least two of them.
                    var seatCuts = analyzedBeam.Cuts.FindAll(x => x.Type == CutType.SeatCut && x.CutData.CutFaces != null && x.CutData.CutFaces.Count == 1)?.Cast<SeatCut>()?.ToList();
                    if (seatCuts?.Count > 1)
                    {
                        // Seat cuts are grouped by centre distance from the start, with the
                        // doubles compared through DoubleEqualityComparer. A group is merged when
                        // it has at least two cuts and all of them match the first cut's length
                        // and have angle π/2, bevel 0 and rotation π/2. For example, two 120 long
                        // right-angle seat cuts centred at 500 become one BlockHouseHalfLapBTL.
                        foreach (var group in seatCuts.GroupBy(x => x.DistanceFromStartByCenter, new DoubleEqualityComparer()))
                        {
                            var len = group.ElementAt(0).CutLenght;
                            if (group.Count() > 1 && group.All(x => DoubleUtilities.IsDoublesEqual(len, x.CutLenght) && DoubleUtilities.IsDoublesEqual(Math.PI / 2, x.Angle) && DoubleUtilities.IsDoublesEqual(0, x.Bevel) && DoubleUtilities.IsDoublesEqual(Math.PI / 2, x.RotationAngle)))
                            {
                                BlockHouseHalfLapBTL blockHouseHalfLapBTLCut = new BlockHouseHalfLapBTL(group.ToList());
                                // The merged cuts are removed by GUID and one combined cut is
                                // appended in their place, so each of them is processed once, as
                                // part of the half lap.
                                analyzedBeam.Cuts.RemoveAll(x => blockHouseHalfLapBTLCut.ShapingLapCuts.Any(c=> c.GUID == x.GUID));
                                analyzedBeam.Cuts.Add(blockHouseHalfLapBTLCut);
                            }
                        }
                    }

                    // Each cut that passes the config filter is converted; a null result means no
                    // BTLx operation and is skipped. ProcessedCut keeps a link from the operation
                    // back to its source cut.
                    foreach (var cI in analyzedBeam.Cuts)
                    {
                        if (IsValidCutByConfig(cI, parsedHost.Frame.FrameAnalyzerConfig))
                        {
                            var operation = _btlxCutsManager.CalculateCut(analyzedBeam.ParsedBeam, cI);
                            if (operation != null)
                            {
                                operation.ProcessedCut = cI;
                                operationsList.Add(operation);
                            } 
                        }
                    }
                }
                #endregion  Cuts

                // Label markings go after all cut operations; null entries are dropped.
                var labelsList = _btlxCutsManager.CreateBeamLabelMarking(analyzedBeam.ParsedBeam, parsedHost);
                if(!CollectionUtils.IsNullOrEmptyIList(labelsList))            
                {
                    foreach (var item in labelsList)
                    {
                        if (item != null)
                        {
                            operationsList.Add(item);
                        } 
                    } 
                }

                #region  Marks
                // Position markings are sorted by the measure of their position lines. Each entry
                // adds its lines and then its mark, and a null part is skipped.
                var list = _btlxCutsManager.AddPositionMarkings(analyzedBeam, parsedHost);
                if (!CollectionUtils.IsNullOrEmptyIList(list))
                {
                    list = list.OrderBy(x => _btlxCutsManager.GetLenghtMeas(x.PositionLines))?.ToList();
                    list.ForEach(x =>
                    {
                        if (x.PositionLines != null)
                        {
                            operationsList.Add(x.PositionLines);
                        }
                        if (x.Mark != null)
                        {
                            operationsList.Add(x.Mark);
                        }
                    });
                }
                #endregion  Marks


                // A missing link in the config chain is treated as the setting being off.
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.WoodenDetailsMarkingRules?.CommonNamingRule?.PrintDetailPositionLines == true &&
                    !CollectionUtils.IsNullOrEmptyIList(analyzedBeam.HostedDetails))
                {
                    // Detail position markings are sorted and added the same way as the beam's own
                    // position markings, after them.
                    var detailList = _btlxCutsManager.AddDetailsPositionMarkings(analyzedBeam, parsedHost);
                    if (!CollectionUtils.IsNullOrEmptyIList(detailList))
                    {
                        detailList = detailList.OrderBy(x => _btlxCutsManager.GetLenghtMeas(x.PositionLines))?.ToList();
                        detailList.ForEach(x =>
                        {
                            if (x.PositionLines != null)
                            {
                                operationsList.Add(x.PositionLines);
                            }
                            if (x.Mark != null)
                            {
                                operationsList.Add(x.Mark);
                            }
                        });
                    } 
                }

                // The order of Items is the order built above: cuts, labels, position markings,
                // detail markings.
                btlxElement.Processings.Items = operationsList;

                return btlxElement;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so a failure in any step reaches the caller with its
                // original stack trace and no part is returned.
                throw;
            }
        }

        /// <summary>
        /// Rejects a cut only when it is longitudinal and ProcessLongitudinalCuts is off. If
        /// reading the config chain throws, for example on a null link, the exception is swallowed
        /// and the cut counts as valid.
        /// </summary>
        bool IsValidCutByConfig(ICut cI, ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                if (!frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ProcessLongitudinalCuts && cI.Type == CutType.Longitudinal)
                {
                    return false;
                }
            }
            catch { }
            return true;
        }
    }
}
