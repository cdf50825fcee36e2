/*
 * Bundles a Revit Part with its front face, an outer profile model built from a profile curve
 * model, and a model for each inner loop found on that face. The constructor builds the outer
 * model tagged as side edges and then the inner loops, both from the same frame vectors.
 * AnalyseWith compares only the outer models of two parts, while GetOutterAndInnerModels returns
 * the outer model first and then the inner ones.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartAnalysisInfo
    {
        public Part Part { get; set; }
        public PartProfileModel ProfileModel { get; set; }
        public PlanarFace PartFrontFace { get; set; }

        private List<PartProfileModel> _innerLoops = new List<PartProfileModel>();
        public List<PartProfileModel> InnerLoops
        {
            get
            {
                return _innerLoops;
            }
            set
            {
                _innerLoops = value;
            }
        }

        public Plane GetFacePlane()
        {
            // Throws if PartFrontFace is null; the plane passes through the face origin with the
            // face normal.
            return PlaneUtils.NewPlane(PartFrontFace.FaceNormal, PartFrontFace.Origin);
        }

        public PartAnalysisInfo(Part part, Geometry.DataClasses.ProfileCurveModel partProfile, PlanarFace partFrontFace, FrameVectors fv, bool isCounterClockwise)
        {
            Part = part;
            ProfileModel = new PartProfileModel(partProfile, PartEdgePosition.SideEdge, fv, isCounterClockwise);
            PartFrontFace = partFrontFace;

            AddInnerLoops(partFrontFace, fv);
        }        

        private void AddInnerLoops(PlanarFace partFrontFace, FrameVectors fv)
        {
            // One failing loop ends the whole foreach, and models already added stay in
            // InnerLoops.
            try
            {
                var innerLoops = GeometryAnalyzer.Analyzers.BaseProfileManager
                                                .CalculateInnerLoopsFromFace(partFrontFace);
                foreach (var il in innerLoops)
                {
                    bool isCw = false;
                    try
                    {
                        isCw = CurveLoop.Create(il).IsCounterclockwise(fv.Normal);
                    }
                    catch { }
                    // The flag passed to the model as its counter-clockwise argument is the
                    // negation of the loop's winding about fv.Normal, and if building the
                    // CurveLoop throws it ends up true.
                    isCw = !isCw;


                    var innerLoopProfile = GeometryAnalyzer.Analyzers.BaseProfileManager
                                                            .GetProfileCurveModel(il.ConvertToArray(), fv.LeftToRight, fv.BottomToTop);
                    var innerModel = new PartProfileModel(innerLoopProfile, PartEdgePosition.InnerLoopEdge, fv, isCw);
                    // PartSideInfo leaves each edge's EdgePositionByProfile unset, so the
                    // inner-loop tag is copied onto every edge here.
                    innerModel.GetAllEdges()
                        .ForEach(ie => ie.EdgePositionByProfile = PartEdgePosition.InnerLoopEdge);
                    InnerLoops.Add(innerModel);
                }
            }
            catch { }

        }
        public void AnalyseWith(PartAnalysisInfo other)
        {
            try
            {
                this.ProfileModel.AnalyseWith(other.ProfileModel);
            }
            catch { }
        }

        public List<PartProfileModel> GetOutterAndInnerModels()
        {           
            var res = new List<PartProfileModel>();

            if(ProfileModel!=null)
                res.Add(ProfileModel);

            if (InnerLoops != null)
                res.AddRange(InnerLoops);
                
            return res;
        }
    }
}
