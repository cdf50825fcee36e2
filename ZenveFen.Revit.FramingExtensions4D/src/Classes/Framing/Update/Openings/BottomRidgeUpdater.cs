/*
 * Sets up bottom-side opening handling by taking the given opening boxes and adding ridge boxes,
 * so base-class processing sees both sets.
 */
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public class BottomRidgeUpdater : RidgeUpdaterBase<BottomProfileNode>
    {
        public BottomRidgeUpdater(WallFramingManager wallFramingMngr, List<OrientedXYZBox> openingBoxes)
            : base(wallFramingMngr, openingBoxes)
        {
            // Ridge boxes are built from the frame's top profile nodes, oriented by the wall's
            // start-to-end direction and the FrameHost.Fv normal.
            var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(FrameHost.Document, Frame.TopProfileNodes,
                Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), FrameHost.Fv.Normal, FrameHost);
            OpeningBoxes.AddRange(ridgeBoxes);
        }
    }
}
