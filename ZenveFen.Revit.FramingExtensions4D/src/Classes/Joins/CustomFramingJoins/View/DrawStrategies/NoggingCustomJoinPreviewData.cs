/*
 * Lays out the fixed geometry for the nogging join preview: a horizontal wall band 5000 units
 * long, one vertical line at X = 700, a label point, and the anchors for external, internal,
 * per-side-center and center placement. SetPoints fixes the offsets first and then calls
 * SetWallPoints, because the label point is read from the wall points that method sets.
 */
using System.Windows;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    public class NoggingCustomJoinPreviewData : CustomJoinPreviewData
    {
        public NoggingCustomJoinPreviewData(CustomJoinTypeIdentity jointType) : base(jointType)
        {
        }

        protected override void SetPoints()
        {

            // With the joining wall width at 0, the internal side 2 anchor works out to
            // CanvasTopLeft.X - _width, the same X as the external side 1 anchor. Both per-side
            // center anchors and the center anchor share X = 700 - _width / 2.
            _joiningWallWidth = 0;
            _widthOffset = 700;

            CanvasTopLeft = new Point(_widthOffset, _heightOffset);


            CanvasTopLeft = new Point(
                _widthOffset+ _joiningWallWidth,
                _heightOffset
            );

            SetWallPoints();
            TextPoint = new Point(HorizontalWallSide1Start.X + 20, HorizontalWallSide1Start.Y - 90);
            // VerticalWallSide2End is (0, 0) after SetWallPoints, so the label sits at (100,
            // -100).
            TextPoint = new Point(VerticalWallSide2End.X + 100, VerticalWallSide2End.Y - 100);


            _externalSide1TopLeft = new Point(CanvasTopLeft.X - _width, CanvasTopLeft.Y);
            _externalSide2TopLeft = new Point(CanvasTopLeft.X, CanvasTopLeft.Y);

            _internalSide1TopLeft = CanvasTopLeft;
            _internalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width, CanvasTopLeft.Y);

            _side1CenterTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
            _side2CenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width / 2, CanvasTopLeft.Y);

            _centerTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
        }

        /// <summary>
        /// The vertical wall is a single line at X = _widthOffset, running from Y -1000 to 9000,
        /// and its side 2 points are collapsed to the origin.
        /// </summary>
        protected override void SetWallPoints()
        {
            HorizontalWallSide1Start = new Point(0, _heightOffset);
            HorizontalWallSide1End = new Point(5000, _heightOffset);

            HorizontalWallSide2Start = new Point(HorizontalWallSide1Start.X, HorizontalWallSide1Start.Y + _wallWidth);
            HorizontalWallSide2End = new Point(HorizontalWallSide1End.X, HorizontalWallSide1End.Y + _wallWidth);

            HorizontalWallSide2StartVirtual = HorizontalWallSide2Start;


            VerticalWallSide2Start = new Point(0, 0);
            VerticalWallSide2End = new Point(0, 0);

            VerticalWallSide1Start = new Point(_widthOffset, -1000);
            VerticalWallSide1End = new Point(VerticalWallSide1Start.X, VerticalWallSide1Start.Y + 10000);
        }
    }
}
