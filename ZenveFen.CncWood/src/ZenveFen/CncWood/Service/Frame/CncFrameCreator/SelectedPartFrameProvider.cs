/*
 * Builds one CNC frame per selected part, with the part's host element as the frame host and the
 * part as the only layer part. After a frame is created, the first layer's PI plane is set through
 * the centre of the part face found along the reversed frame normal. Its PE plane goes through the
 * centre of the face found along the normal. Null frames are skipped.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public class SelectedPartFrameProvider : ICncFrameStructureFactory<Element>
    {
        public List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<Element> parts)
        {
            List<CncFrame> cncFrames = new List<CncFrame>();
            foreach (var element in parts)
            {
                
                var part = element as Part;
                var hostElement = PartUtilities.GetPartsHost(part);

                var cncFrame = CncFrame.CreateCncFrameStructure(docH, hostElement, new List<Element>(), new List<Part>() {part});
                if (cncFrame != null)
                {
                    // PI uses the negated normal and PE the normal itself, so each plane faces
                    // away from the part on its own side.
                    var backFace = PartUtilities.GetPartFrontFace(cncFrame.FrameVectors.Normal.Negate(), part);//BackFace                   
                    cncFrame.Layers[0].PI = PlaneUtils.NewPlane(cncFrame.FrameVectors.Normal.Negate(), FaceUtils.GetFaceCenter(backFace, null));
                    var frontFace = PartUtilities.GetPartFrontFace(cncFrame.FrameVectors.Normal, part);//FrontFace                   
                    cncFrame.Layers[0].PE = PlaneUtils.NewPlane(cncFrame.FrameVectors.Normal, FaceUtils.GetFaceCenter(frontFace, null));
                    cncFrames.Add(cncFrame);
                }
            }

            return cncFrames;
        }
    }
}
