/*
 * Builds the BTLx reference that places a part inside its composite layer. Provide takes the GUID
 * and the axis vectors from the part's first transformation. It locates the part's bottom-left
 * corner against the layer record's bounding planes through an injected point provider, converts
 * that point to millimetres and returns it as a one-item list. The layer record must already carry
 * bounding planes, and the part must have a filled first transformation, because both are read
 * here.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using BTLxXml;
using PartType = BTLxXml.PartType;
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
    /// <summary>
    /// Argument bundle for Provide. The host, the parsed layer and the layer's composite record are
    /// fixed at construction, while Part has a public setter and can be replaced afterwards.
    /// </summary>
    public class PartAsLayerReferenceProviderArgs
    {
        public IParsedHost Frame { get; private set; }
        public IParsedLayer ParsedLayer { get; private set; }
        public CompositeLayerType CompositionLayer { get; private set; }
        public PartType Part { get; set; }

        public PartAsLayerReferenceProviderArgs(IParsedHost frame, IParsedLayer parsedLayer, CompositeLayerType compositionLayer, PartType part )
        {
            Frame = frame;
            ParsedLayer = parsedLayer;
            CompositionLayer = compositionLayer;
            Part = part;
        }
    }


    public class PartAsLayerReferenceProvider: IPartAsLayerReferenceProvider
    {
        DocumentContainer _docH;
        IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;


        /// <summary>
        /// Unlike CompositionLayerProvider, this class receives its point provider from the caller,
        /// so the corner is located by whatever implementation is passed in.
        /// </summary>
        public PartAsLayerReferenceProvider(DocumentContainer docH, IPointByFrameBoundigPlanesProvider pointByFrameBoundigPlanesProvider)
        {
            _docH = docH;
            _pointByFrameBoundigPlanesProvider = pointByFrameBoundigPlanesProvider;
        }

        #region IValueProvider
        /// <summary>
        /// Returns the part's single reference. A failure (corner points of another type, a
        /// missing transformation, a failing point lookup) is passed on, so the part is not left
        /// without its layer reference.
        /// </summary>
        public List<ReferenceType> Provide(PartAsLayerReferenceProviderArgs item)
        {
            // When Provide returns normally, this list holds exactly one reference.
            List<ReferenceType> references = new List<ReferenceType>();
            try
            {

                IParsedHost parsedHost = item.Frame;
                IParsedLayer parsedLayer = item.ParsedLayer;
                CompositeLayerType compositionLayer = item.CompositionLayer;
                PartType part = item.Part;

                ReferenceType refer = new ReferenceType();
                // The reference reuses the part's own transformation GUID, tying it back to that
                // transformation; a part with no first transformation throws here.
                refer.GUID = part.Transformations.Transformation[0].GUID;
                refer.Position = new CoordinateSystemType();
                refer.Position.ReferencePoint = new CoordinateType();

                
                // The part's corner points must be a BoundaryPoints instance; any other type makes
                // the cast throw. The bottom-left point is then located against the layer's planes.
                XYZ cp =  _pointByFrameBoundigPlanesProvider.Provide( 
                                new PointByFrameBoundigPlanesProviderArgs( parsedHost, compositionLayer.BP, ((BoundaryPoints)part.CornerPoints).BLP));
                
                // The located point, computed against the layer's bounding planes rather than the
                // host's, goes through millimetre conversion one axis at a time.
                refer.Position.ReferencePoint.X = MyUnit.ConvertFromApiWithRounding(cp.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                refer.Position.ReferencePoint.Y = MyUnit.ConvertFromApiWithRounding(cp.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                refer.Position.ReferencePoint.Z = MyUnit.ConvertFromApiWithRounding(cp.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument);
                // Axis vectors are taken from the part's transformation as they are, so the
                // reference keeps the part's orientation and only its anchor point differs.
                refer.Position.XVector = part.Transformations.Transformation[0].Position.XVector;
                refer.Position.YVector = part.Transformations.Transformation[0].Position.YVector;

                references.Add(refer);



            }
            catch (Exception exc)
            {
                throw;
            }
            return references;
        }
        #endregion


    }
}
