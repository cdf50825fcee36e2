/*
 * Builds a single CNC frame from a list of selected beams and gives it direction vectors.
 * SelectedBeamsFrameProvider uses the first beam as the frame's host, passes all the beams as
 * members with no parts, and then asks the injected vectors provider for FrameVectors. The frame
 * is returned only when both the frame and its vectors are non-null. One vector provider derives
 * the vectors from the bounding planes of the parsed host element, and the other returns fixed
 * global axes.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public class SelectedBeamsFrameProvider : ICncFrameStructureFactory<Element>
    {
        private IValueProvider<CncFrame, FrameVectors> _frameVectorsProvider;
        public SelectedBeamsFrameProvider(IValueProvider<CncFrame, FrameVectors> frameVectorsProvider)
        {
            _frameVectorsProvider = frameVectorsProvider;
        }
        public List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<Element> beams)
        {
            List<CncFrame> cncFrames = new List<CncFrame>();
            
            // The list must be non-empty, because beams[0] becomes the host; every beam, including
            // the first, is also passed as a member.
            var cncFrame = CncFrame.CreateCncFrameStructure(docH, beams[0], beams.ToList(), new List<Part>());
            if (cncFrame != null)
            {
                var vectors = _frameVectorsProvider.Provide(cncFrame);
                // Null vectors discard the frame, so the caller receives an empty list.
                if (vectors != null)
                {
                    cncFrame.FrameVectors = vectors;    
                    cncFrames.Add(cncFrame);
                }
                
            }
            return cncFrames;
        }
    }

    public class FrameVectorsProviderForSelectedBeam : IValueProvider<CncFrame, FrameVectors>
    {
        public FrameVectors Provide(CncFrame item)
        {            
            
            var parser = new BeamParserOnlyBoundigPlanesProvider().Construct(null);
            // The host element is parsed with the identity transform; a null result returns null,
            // which makes SelectedBeamsFrameProvider drop the frame.
            var beamParsedResult = parser.Parse(item.HostElement, Transform.Identity);
            
            if (beamParsedResult != null)
            {
                
                // The normals of the back, right and top bounding planes are passed to
                // FrameVectorBase.Create in that order.
                return new FrameVectors(GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(beamParsedResult.BP.Back.Normal, beamParsedResult.BP.Right.Normal, beamParsedResult.BP.Top.Normal));
            }
            return null;
        }
    }

    public class FrameVectorsProviderForSelectedBeamByXYZBase : IValueProvider<CncFrame, FrameVectors>
    {
        /// <summary>
        /// Ignores the frame and returns global axes: Y as bottom-to-top, X as left-to-right and Z
        /// as the normal, so the result never depends on the beam's orientation.
        /// </summary>
        public FrameVectors Provide(CncFrame item)
        {
            FrameVectors fv = new FrameVectors();
            fv.BottomToTop = XYZ.BasisY;
            fv.LeftToRight = XYZ.BasisX;
            fv.Normal = XYZ.BasisZ;           
            return fv;
        }
    }
}
