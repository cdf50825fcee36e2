/*
 * Builds the BTLx composite-element record for a whole parsed frame host, alongside the per-layer
 * records built by CompositionLayerProvider. Provide takes the identifiers from the host element's
 * id and the sizes from the host's bounding length, height and thickness in millimetres. It adds a
 * single transformation anchored at the origin, with axis vectors from the host's rotated side
 * normals. The annotation is chosen by DefineElementDesignation from the element's Revit type. A
 * null host or any exception gives null.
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
    public class FrameComopositionProvider : IFrameCompositionProvider
    {
        DocumentContainer _docH;
        FrameAnalyzerConfiguration _frameAnalyzerConfig;

        public FrameComopositionProvider(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;

        }




        #region IValueProvider
        /// <summary>
        /// Callers get either a complete record or null, since a null host skips all filling and
        /// any exception thrown while filling resets the result.
        /// </summary>
        public CompositeElementType Provide(IParsedHost parsedHost)
        {
            CompositeElementType result = null;
            try
            {
                if (parsedHost != null)
                {
                    result = new CompositeElementType();

                    result.ParsedHost = parsedHost;
                    result.UID = parsedHost.Frame.HostElement.Id.IntegerValue;
                    result.ElementNumber =  parsedHost.Frame.HostElement.Id.IntegerValue.ToString();
                    // Layer is fixed at 0 here, whereas the layer records carry the parsed layer's
                    // index.
                    result.Layer = 0;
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
                    // The annotation is the type-based text, while Designation above is the same
                    // fixed text the layer records use.
                    result.Annotation = DefineElementDesignation( parsedHost.Frame.HostElement); 

                    result.Length = MyUnit.ConvertFromApiWithRounding(parsedHost.BoundingL,
                       DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Width = MyUnit.ConvertFromApiWithRounding(parsedHost.BoundingH,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    // Height is the host's bounding thickness; the layer records use each layer's
                    // own width instead.
                    result.Height = MyUnit.ConvertFromApiWithRounding(parsedHost.BoundingThickness,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);




                    // Every element record gets reference side 1 with Align set to no; the layer
                    // records set no reference side at all.
                    result.ReferenceSide = new ComponentTypeReferenceSide();
                    result.ReferenceSide.Side = 1;
                    result.ReferenceSide.Align = BooleanType.no;

                    result.Transformations = new ComponentTypeTransformations();
                    result.Transformations.Transformation = new List<ReferenceType>(1);
                    result.Transformations.Transformation.Add(new ReferenceType());
                    result.Transformations.Transformation[0].GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                    result.Transformations.Transformation[0].Position = new CoordinateSystemType();
                    result.Transformations.Transformation[0].Position.ReferencePoint = new CoordinateType();
                    // The element's reference point is always the origin; only the layer and part
                    // records carry located points.
                    result.Transformations.Transformation[0].Position.ReferencePoint.X = MyUnit.ConvertFromApiWithRounding(0,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Transformations.Transformation[0].Position.ReferencePoint.Y = MyUnit.ConvertFromApiWithRounding(0,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                    result.Transformations.Transformation[0].Position.ReferencePoint.Z = MyUnit.ConvertFromApiWithRounding(0,
                     DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);

                    // The host's right and back normals are rotated by its rotation transform and
                    // normalised; when the host is a View they are replaced by world X and Y.
                    XYZ xVector_RTF = parsedHost.RotationToXYZTransform.OfVector(parsedHost.BP.Right.Normal).Normalize();
                    XYZ yVector_RTF = parsedHost.RotationToXYZTransform.OfVector(parsedHost.BP.Back.Normal).Normalize();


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
                result = null;

            }
            return result;
        }
        #endregion



        #region Implementation
        /// <summary>
        /// Maps the element's Revit type to an annotation text: Floor and Ceiling both give
        /// "Ceiling", RoofBase gives "Roof" and Truss gives "Truss". Everything else falls back to
        /// the wall text, which is "Interior wall" only for a Wall whose type function is Interior.
        /// For example, an interior Wall yields "Interior wall", while a retaining Wall or an
        /// element of any other type yields "Exterior wall".
        /// </summary>
        internal static string DefineElementDesignation(Element frameHost )
        {
            string defaultWall = "Exterior wall";
            if (frameHost is Wall && (frameHost as Wall).WallType.Function == WallFunction.Interior)
            {
                defaultWall = "Interior wall";
            }

            if (frameHost is Floor) return "Ceiling";
            if (frameHost is Ceiling) return "Ceiling";
            if (frameHost is RoofBase) return "Roof";
            if (frameHost is Autodesk.Revit.DB.Structure.Truss) return "Truss";
            
            return defaultWall;
        }
        #endregion


    }
}
