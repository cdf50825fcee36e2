/*
 * Creates parts for every wall T-connected to a framed wall. It also holds the pairing of an
 * original curve with the bounding planes it intersects, which SplitChecker uses.
 */
using System.Collections.Generic;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class TConnectedWallsPartCreator
    {
        /// <summary>
        /// A null argument, a null frame host or a parent host that is not a Wall does nothing.
        /// Otherwise, parts are created for each wall returned as T-connected.
        /// </summary>
        public static void CreatePartsForTConnectedWallToThisWall(WallAndFrames wallAndFrames)
        {
            if (wallAndFrames?.FrameHost?.ParentHost is Wall wall)
            {
                var connectedWallsAndDividingParameter =
                    WallConnectionUtilities.GetTTypeConnectionsFromWall(wall.Document,
                        wallAndFrames.FrameHost.ParentHost as Wall, 0);

                foreach (WallAndInteger wallDividingParameter in connectedWallsAndDividingParameter)
                    PartUtilities.CreateParts(wallDividingParameter.Wall);
            }
        }
    }
    
    
    /// <summary>
    /// This pairs an original division curve with the bounding planes it crosses or equals, as
    /// built by SplitChecker.
    /// </summary>
    public class IntersectedBoundsWithCurve
    {
        public Curve OriginalCurve;
        public List<WorkshopDrawings.Model.TwoBoundingPlanes> IntersectedBounds;

        public IntersectedBoundsWithCurve(Curve originalCurve, List<WorkshopDrawings.Model.TwoBoundingPlanes> intersectedBounds)
        {
            OriginalCurve = originalCurve;
            IntersectedBounds = intersectedBounds;
        }
    }
}
