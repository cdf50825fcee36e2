/*
 * Holds one part's end points and the wall joins at its start and end, along with flags and widths
 * that later choose which sheathing settings apply to it. RecalculateJoinInfo checks the start
 * join and then the end join. For each, it projects the part's point onto a plane anchored at an
 * end of the joined wall's location curve. If that projection lies more than twice WidthOfWall
 * from the anchor, the join is rewritten as a T join. Flip swaps the start and end joins together
 * with the start and end points, so each join stays with its own point.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Utilities.GenericUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
   public class PartJoinInfo
   {
      /// <summary>
      /// Defaults to true, so a new instance resolves to first-layer layout, offset and mark
      /// settings in SheatingSettingsByJoin until a caller sets it to false.
      /// </summary>
      private bool isFirst = true;
      private WallJoinInfo endJoinInfo;
      private bool isOuter;
      private XYZ partEndPoint;
      private XYZ partStartPoint;
      private XYZ partTopStartPoint;
      private XYZ partTopEndPoint;
      private WallJoinInfo startJoinInfo;
      private double widthOfWall;

      public PartJoinInfo()
      {
      }

      public WallJoinInfo EndJoinInfo
      {
         get
         {
            return endJoinInfo;
         }
         set
         {
            endJoinInfo = value;
         }
      }
      public bool IsFirst
      {
         get
         {
            return isFirst;
         }
         set
         {
            isFirst = value;
         }
      }
      public bool IsOuter
      {
         get
         {
            return isOuter;
         }
         set
         {
            isOuter = value;
         }
      }

      public XYZ PartEndPoint
      {
         get
         {
            return partEndPoint;
         }
         set
         {
            partEndPoint = value;
         }
      }
      public XYZ PartStartPoint
      {
         get
         {
            return partStartPoint;
         }
         set
         {
            partStartPoint = value;
         }
      }
      public XYZ PartTopStartPoint
      {
         get
         {
            return partTopStartPoint;
         }
         set
         {
            partTopStartPoint = value;
         }
      }
      public XYZ PartTopEndPoint
      {
         get
         {
            return partTopEndPoint;
         }
         set
         {
            partTopEndPoint = value;
         }
      }

      public WallJoinInfo StartJoinInfo
      {
         get
         {
            return startJoinInfo;
         }
         set
         {
            startJoinInfo = value;
         }
      }
      public double WidthOfWall
      {
         get
         {
            return widthOfWall;
         }
         set
         {
            widthOfWall = value;
         }
      }
      public bool IsFromCoreLayer
      {
         get;
         set;
      }
      double widthOfLayer;
      public double WidthOfLayer
      {
         get
         {
            return widthOfLayer;
         }
         set
         {
            widthOfLayer = value;
         }
      }

      /// <summary>
      /// The start join is measured against PartStartPoint with isEnd false, and the end join
      /// against PartEndPoint with isEnd true. Each call may overwrite the join type of the
      /// WallJoinInfo it receives.
      /// </summary>
      internal void RecalculateJoinInfo()
      {
         RecalculateJoin(StartJoinInfo, PartStartPoint, false);
         RecalculateJoin(EndJoinInfo, PartEndPoint, true);
      }

      /// <summary>
      /// Does nothing when the join, the point or join._wall0 is null. Any exception is swallowed,
      /// which leaves the join's type as it was.
      /// </summary>
      private void RecalculateJoin(WallJoinInfo join, XYZ partEndPointInJoin, bool isEnd = false)
      {
         try
         {
            if (join != null && partEndPointInJoin != null && join._wall0 != null)
            {
               var locCurve = join._wall0.GetLocationCurveCurve();
               var wallDir = locCurve.GetVectorOfCurve();
               int startCoreLayer, endCoreLayer;
               CoreConnectionInfo.GetWallStartEndPoints(join._wall0, out startCoreLayer, out endCoreLayer);
               // The start side anchors on the curve end indexed by startCoreLayer. The end side
               // replaces that anchor with the end indexed by endCoreLayer, both values coming
               // from CoreConnectionInfo.GetWallStartEndPoints.
               var p = CurveUtils.GetEndPoint(locCurve, startCoreLayer);
               if (isEnd)
               {
                  p = CurveUtils.GetEndPoint(locCurve, endCoreLayer);
               }
               var plane = PlaneUtils.NewPlane(VectorUtils.GetWallNormal(join._wall0), p);
               var projection = ProjectionUtils.PointProjectionOnPlane(plane, partEndPointInJoin);
               var distance = p.GetDistance(projection, wallDir);
               // With WidthOfWall 0.5 the threshold is 1.0, so a distance of 1.2 turns the join
               // into a T join with a Join connection, while 0.8 leaves it unchanged. If
               // WidthOfWall is still 0, any positive distance triggers the change.
               if (distance > (WidthOfWall * 2))
               {
                  join._wall0JoinType = WallJoinType.T;
                  join._connectionType = WallConnectionType.Join;
               }
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Only the start/end joins and the bottom start/end points are swapped. PartTopStartPoint,
      /// PartTopEndPoint and the flags stay as they are, and an exception from the swap is
      /// swallowed.
      /// </summary>
      internal void Flip()
      {
         try
         {
            SwapUtills.Swap(ref startJoinInfo, ref endJoinInfo);
            SwapUtills.Swap(ref partStartPoint, ref partEndPoint);
         }
         catch
         {
         }
      }
   }
}
