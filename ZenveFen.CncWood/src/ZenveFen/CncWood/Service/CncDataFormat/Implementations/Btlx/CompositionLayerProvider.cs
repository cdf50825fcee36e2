/*
 * Builds the BTLx composite-layer record for one layer of a parsed frame host. The host's bounding
 * planes are intersected with the layer's exterior plane to get corner points. The first of those
 * points is passed to a BTLx point provider, which gives the layer's reference point. In the
 * record's bounding planes, the layer's own plane pair replaces the host's. Sizes and the
 * reference point go through millimetre conversion, the axis vectors come from the host's rotated
 * side normals, and any exception makes the result null. CompositionLayerProviderArgs carries the
 * host and the layer into Provide.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using BTLxXml;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;

using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.CncUtils;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.UnitUtilities;
using Plane = Autodesk.Revit.DB.Plane;
using Line = Autodesk.Revit.DB.Line;



using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class CompositionLayerProvider: ICompositionLayerProvider
    {
        DocumentContainer _docH;
        FrameAnalyzerConfiguration _frameAnalyzerConfig;
        IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;

        /// <summary>
        /// Builds its own BTLx point provider from the same document container, so callers supply
        /// only the document and the configuration.
        /// </summary>
        public CompositionLayerProvider(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;

            _pointByFrameBoundigPlanesProvider = new PointByFrameBoundigPlanesProviderBTLx(docH);
        }



        #region IValueProvider
        /// <summary>
        /// Returns null when no corner points are found or when any later step throws. Fewer than
        /// four corner points also give null, because indexing them throws and the exception is
        /// caught. Otherwise the record is fully filled. Only the first entry of the layer's Layers
        /// list is read.
        /// </summary>
        public CompositeLayerType Provide(CompositionLayerProviderArgs item)
        {
            CompositeLayerType result = null;
            try
            {

                var parsedLayer = item.ParsedLayer;
                var parsedHost = item.Frame;

                List<XYZ> cornerPoints = parsedHost.BP.GetCornerPointsOfPlanesIntersectingPlane(parsedLayer.Layers[0].PE);
                if (!ZenveFen.Utilities.CollectionUtils.IsNullOrEmptyIList(cornerPoints))
                {
                    // Only the bottom-right corner is passed on: the provider locates it against
                    // the host's bounding planes to give the record's reference point.
                    XYZ brp = cornerPoints[0];
                    XYZ tlp = cornerPoints[1];
                    XYZ blp = cornerPoints[2];
                    XYZ trp = cornerPoints[3];

                    XYZ CenterOfPlane = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(parsedHost, parsedHost.BP, brp));


                    result = new CompositeLayerType();
                    Plane pi = parsedLayer.Layers[0].PI;
                    Plane pe = parsedLayer.Layers[0].PE;
                    // When both layer planes have the same normal, the interior plane is rebuilt
                    // through its own origin with the normal reversed, so the two planes face away
                    // from each other. For example, normals (0,0,1) and (0,0,1) become PE (0,0,1)
                    // and PI (0,0,-1).
                    if ( pi.Normal.AreEqual(pe.Normal) ) pi = PlaneUtils.NewPlane(pi.Normal.Negate(),  pi.Origin);
                    // Left, right, top and bottom come from the host; only the two
                    // thickness-direction planes are replaced by the layer's exterior and interior
                    // planes.
                    result.BP = new BoundingPlanes( parsedHost.BP.Left, parsedHost.BP.Right, parsedHost.BP.Top, parsedHost.BP.Bottom, pe, pi);
                    result.ParsedHost = parsedHost;
                    result.UID = parsedHost.Frame.HostElement.Id.IntegerValue;
                    result.ElementNumber = parsedHost.Frame.HostElement.Id.IntegerValue.ToString();
                    result.Layer = parsedLayer.LayerIndex;
                    result.AssemblyNumber = "";
                    result.Storey = "";
                    result.Group = "";
                    result.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.HostElement);
                    result.ModuleNumber = "";
                    result.Package = "";
                    result.Material = "";
                    result.TimberGrade = "";
                    result.QualityGrade = "";
                    result.SingleMemberNumber = (uint)parsedHost.Frame.HostElement.Id.IntegerValue;
                    result.Designation = "Editing Plane";
                    // Joins the layer's string form and its index with one space, e.g. index 2
                    // gives that text followed by " 2".
                    result.Annotation = parsedLayer.Layers[0].ToString()  + " " + parsedLayer.LayerIndex.ToString();  

                    result.Length = MyUnit.ConvertFromApiWithRounding(parsedHost.BoundingL,
                       DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Width = MyUnit.ConvertFromApiWithRounding(parsedHost.BoundingH,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    // Height is the compound-structure layer width rather than the host thickness,
                    // so each layer record is as thick as its own layer while its length and width
                    // stay those of the whole host.
                    double layWidth = parsedLayer.Layers[0].CompoundLayerStructureInfo.Layer.Width;
                    
                    
                    result.Height = MyUnit.ConvertFromApiWithRounding(layWidth,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);



                    result.Transformations = new ComponentTypeTransformations();
                    result.Transformations.Transformation = new List<ReferenceType>(1);
                    result.Transformations.Transformation.Add(new ReferenceType());
                    // Each call makes a fresh GUID, uppercased and wrapped in braces, so two calls
                    // for the same layer give different transformation ids.
                    result.Transformations.Transformation[0].GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                    result.Transformations.Transformation[0].Position = new CoordinateSystemType();
                    result.Transformations.Transformation[0].Position.ReferencePoint = new CoordinateType();
                    result.Transformations.Transformation[0].Position.ReferencePoint.X = MyUnit.ConvertFromApiWithRounding(CenterOfPlane.X,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Transformations.Transformation[0].Position.ReferencePoint.Y = MyUnit.ConvertFromApiWithRounding(CenterOfPlane.Y,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Transformations.Transformation[0].Position.ReferencePoint.Z = MyUnit.ConvertFromApiWithRounding(CenterOfPlane.Z,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);

                    // The host's right and back plane normals are mapped by its rotation transform
                    // and normalised to give the X and Y axis vectors; these are directions, so
                    // they are written without unit conversion.
                    XYZ xVector_RTF = parsedHost.RotationToXYZTransform.OfVector(parsedHost.BP.Right.Normal).Normalize();
                    XYZ yVector_RTF = parsedHost.RotationToXYZTransform.OfVector(parsedHost.BP.Back.Normal).Normalize();


                    // A host that is a Revit View takes the world X and Y axes instead of its
                    // rotated normals.
                    if (parsedHost.Frame.HostElement is View)
                    {
                         xVector_RTF = XYZ.BasisX;
                         yVector_RTF = XYZ.BasisY;
                    }


                    result.Transformations.Transformation[0].Position.XVector = new CoordinateType();
                    result.Transformations.Transformation[0].Position.XVector.X = xVector_RTF.X;
                    result.Transformations.Transformation[0].Position.XVector.Y = xVector_RTF.Y;
                    result.Transformations.Transformation[0].Position.XVector.Z = xVector_RTF.Z;
                    result.Transformations.Transformation[0].Position.YVector = new CoordinateType();
                    result.Transformations.Transformation[0].Position.YVector.X = yVector_RTF.X;
                    result.Transformations.Transformation[0].Position.YVector.Y = yVector_RTF.Y;
                    result.Transformations.Transformation[0].Position.YVector.Z = yVector_RTF.Z;

                }



            }
            catch (Exception exc)
            {
                // A null argument, an empty Layers list or a failing conversion all end here,
                // yielding null instead of a partial record.
                result = null;
            }
            return result;
        }
        #endregion


    }

    /// <summary>
    /// Read-only pair of the parsed host and the parsed layer passed to Provide; the constructor
    /// takes the host first.
    /// </summary>
    public class CompositionLayerProviderArgs
    {
        public IParsedLayer ParsedLayer { get; private set; }
        public IParsedHost Frame { get; private set; }

        public CompositionLayerProviderArgs(IParsedHost frame, IParsedLayer parsedLayer)
        {
            Frame = frame;
            ParsedLayer = parsedLayer;
        }
    }
}
