using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the preview of a wall end join (L, T, F) on the canvas: the two walls, the setup's
    /// name, and each member of the setup where its position puts it. The previews of the other
    /// join kinds derive from it with their own layout and members.
    /// </summary>
    public class CustomJoinWallEndJoins
    {
        protected readonly Canvas _canvas;

        public CustomJoinWallEndJoins(Canvas canvas)
        {
            _canvas = canvas;
        }

        protected virtual CustomJoinPreviewData GetPreviewData(CustomJoinTypeIdentity identity)
        {
            return new CustomJoinPreviewData(identity);
        }

        protected virtual List<BeamItemOnGrid> GetBeams(CustomJoinVm join)
        {
            return new BeamsGenerator().Generate(join.Items);
        }

        /// <summary>
        /// Clears the canvas and draws the join anew; nothing is drawn for no setup.
        /// </summary>
        public void CustomJoinChanged(CustomJoinVm join, CustomJoinTypeIdentity identity)
        {
            _canvas.Children.Clear();
            if (join?.Items == null)
            {
                return;
            }

            var data = GetPreviewData(identity);
            DrawWalls(data);

            var caption = new TextBlock { Text = join.ConfigurationName ?? "", FontSize = 60 };
            Canvas.SetLeft(caption, data.TextPoint.X);
            Canvas.SetTop(caption, data.TextPoint.Y);
            _canvas.Children.Add(caption);

            var drawInfo = new CustomJoinDrawInfo();
            foreach (var group in GetBeams(join).GroupBy(x => x.GroupUid))
            {
                var members = group.ToList();
                var first = members[0];
                members.ForEach(x => x.GroupAlignType = first.AllignType);
                DrawGroup(members, data, drawInfo);
            }
        }

        /// <summary>
        /// Lays the group's members side by side from its position's corner (after the earlier
        /// group at that position when it attaches to it): the outer side's to the right, the
        /// others to the left, the first one a spacing away.
        /// </summary>
        private void DrawGroup(List<BeamItemOnGrid> members, CustomJoinPreviewData data, CustomJoinDrawInfo drawInfo)
        {
            var first = members[0];
            bool toRight = JoinItemPositionUtils.BeamDrawDirectionIsToRight(first.Position);
            double groupWidth = members.Sum(x => x.Rotate90 ? x.Height : x.Width) + first.Spacing;
            var start = drawInfo.GetLast(first, data.GetTopLeft(first.Position), groupWidth);

            double x = toRight ? start.X + first.Spacing : start.X + data.MemberWidth - first.Spacing;
            double left = double.MaxValue;
            double right = double.MinValue;
            foreach (var member in members)
            {
                double width = member.Rotate90 ? member.Height : member.Width;
                double depth = member.Rotate90 ? member.Width : member.Height;
                double memberLeft = toRight ? x : x - width;
                double top = GetTop(member, start.Y, depth, data.WallWidth);
                DrawMember(member, memberLeft, top, width, depth);
                left = System.Math.Min(left, memberLeft);
                right = System.Math.Max(right, memberLeft + width);
                x = toRight ? x + width : x - width;
            }

            drawInfo.OnGroupDrawEnd(new Point(left, start.Y), new Point(right, start.Y), first);
        }

        /// <summary>
        /// A member laid flat sits at the wall's side 1, side 2 or middle as its rotated position
        /// says; an upright one fills the wall from side 1.
        /// </summary>
        private static double GetTop(BeamItemOnGrid member, double side1, double depth, double wallWidth)
        {
            if (!member.Rotate90)
            {
                return side1;
            }

            switch (member.RotatedPosition)
            {
                case JoinItemRotatedPositionType.Internal:
                case JoinItemRotatedPositionType.InternalOutside:
                case JoinItemRotatedPositionType.CenterInternal:
                    return side1 + wallWidth - depth;
                case JoinItemRotatedPositionType.Center:
                    return side1 + (wallWidth - depth) / 2;
                default:
                    return side1;
            }
        }

        private void DrawMember(BeamItemOnGrid member, double left, double top, double width, double depth)
        {
            UIElement shape;
            if (member.Round != null)
            {
                shape = member.Round;
            }
            else
            {
                var polygon = member.Poly ?? new Polygon { Stroke = Brushes.Black, Fill = Brushes.LightGray };
                polygon.Points = new PointCollection { new Point(0, 0), new Point(width, 0), new Point(width, depth), new Point(0, depth) };
                shape = polygon;
            }

            Canvas.SetLeft(shape, left);
            Canvas.SetTop(shape, top);
            _canvas.Children.Add(shape);
        }

        private void DrawWalls(CustomJoinPreviewData data)
        {
            DrawWallLine(data.HorizontalWallSide1Start, data.HorizontalWallSide1End);
            DrawWallLine(data.HorizontalWallSide2StartVirtual, data.HorizontalWallSide2End);
            DrawWallLine(data.VerticalWallSide1Start, data.VerticalWallSide1End);
            DrawWallLine(data.VerticalWallSide2Start, data.VerticalWallSide2End);
        }

        private void DrawWallLine(Point start, Point end)
        {
            if (start == end)
            {
                return;
            }

            _canvas.Children.Add(new Line
            {
                X1 = start.X,
                Y1 = start.Y,
                X2 = end.X,
                Y2 = end.Y,
                Stroke = Brushes.DimGray,
                StrokeThickness = 4
            });
        }
    }
}
