/*
 * Holds one framing member's data for CNC output: its type, geometry-parser results, bounding
 * planes, owning layer, markings and three dimensions. ParentHost is derived from ParentLayer, and
 * SwapDimmensionsIfNeeded compares the member's parsed beam against the host frame's bounding
 * planes to reorder Length, Width and Height. That method dereferences MemberGeometryParser,
 * ParentHost and its FramedHost, so all must be set before it is called or a
 * NullReferenceException follows.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class MemberM
    {
        /// <summary>
        /// MemberType picks the branch in SwapDimmensionsIfNeeded; a type outside the stud, nailer
        /// and siding kinds listed there leaves the dimensions unchanged.
        /// </summary>
        public ComponentType MemberType;
        public string Name { get; set; }
        public DocumentContainer DocHolder { get; set; }
        public bool Excluded { get; set; }
        public IParsedBeamWithCuts MemberGeometryParser { get; set; }
        public IParsedLayer ParserLayer { get; set; }
        public IParsedSheat ParsedSheat { get; set; }
        public Element PartE { get; set; }
        public BoundingPlanes BP { get; set; }
        public LayerM ParentLayer { get; set; }

        /// <summary>
        /// Read through ParentLayer on each access rather than stored, so it returns null whenever
        /// no layer is assigned.
        /// </summary>
        public LayeredHostM ParentHost
        {
            get
            {
                if (ParentLayer != null)
                {
                    return ParentLayer.ParentHost;
                }

                return null;
            }
        }
        public BoundaryPointsByFrame CornerPoints { get; set; }

        public List<PositionMarking> StudMarkings { get; set; }
        public int MaterialIndex { get; set; }
        private double lx;
        public double Length
        {
            get { return lx; }
            set { lx = value; }
        }
        private double by;
        public double Width {
            get { return by; }
            set { by = value; }
        }
        private double hz;
        public double Height {
            get { return hz; }
            set { hz = value; }
        }

        /// <summary>
        /// Studs swap Height and Width when the beam's back face is parallel to the host's back
        /// face; with syncMember they also swap Length and Width when the location line runs along
        /// the host's top or bottom normal. Nailers and sidings only do the Length and Width swap,
        /// and syncMember has no effect for them. For a stud with L=10, W=2, H=4 meeting both
        /// tests, the first swap gives H=2, W=4 and the second gives L=4, W=10.
        /// </summary>
        internal void SwapDimmensionsIfNeeded(bool syncMember=false)
        {
            if (MemberType == ComponentType.BottomStud|| MemberType == ComponentType.TopStud|| MemberType == ComponentType.HorizontalStud|| MemberType == ComponentType.VerticalStud)
            {
                // Testing against both the normal and its negation treats a back face pointing
                // either way as parallel.
                if (MemberGeometryParser.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(ParentHost.FramedHost.BP.Back.Normal) ||
                    MemberGeometryParser.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(ParentHost.FramedHost.BP.Back.Normal.Negate())
                    )
                {
                    //Make the B dimension to be the horizontal dimension if needed
                    var newW = this.Height;
                    Height = this.Width;
                    Width = newW;
                }
                // Runs after the Height and Width swap, so Width here may already hold the former
                // Height.
                if(syncMember && ( MemberGeometryParser.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Top.Normal) ||
                   MemberGeometryParser.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Bottom.Normal)))
                {
                    //Make the L dimension to be the vertical dimension if needed
                    var newL = this.Length;
                    Length = this.Width;
                    Width = newL;
                }
                // Return keeps a stud from falling into the nailer or siding checks.
                return;
            }
            else if(MemberType == ComponentType.VerticalNailer||MemberType == ComponentType.HorizontalNailer)
            {
                if (MemberGeometryParser.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Top.Normal) ||
                    MemberGeometryParser.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Bottom.Normal))
                {
                    //Make the L dimension to be the vertical dimension if needed
                    var newL = this.Length;
                    Length = this.Width;
                    Width = newL;
                }
                return;
            }
            else if(MemberType == ComponentType.VerticalSiding ||MemberType == ComponentType.HorizontalSiding)
            {
                if (MemberGeometryParser.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Top.Normal) ||
                    MemberGeometryParser.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Bottom.Normal))
                {
                    //Make the L dimension to be the vertical dimension if needed
                    var newL = this.Length;
                    Length = this.Width;
                    Width = newL;
                }
            }

        }

    }
}
