/*
 * Computes the canvas coordinates for previewing a plates-type custom framing join. SetPoints
 * fixes the canvas offsets, then calls SetWallPoints to lay out the wall lines according to the
 * identity's stud type. It then derives the text position and the side anchor points from the
 * canvas origin and the inherited _width. All state lives in base-class fields, so SetWallPoints
 * depends on _widthOffset and _heightOffset being assigned first.
 */
using System.Windows;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies;

public class PlatesCustomJoinPreviewData : CustomJoinPreviewData
{
    public PlatesCustomJoinPreviewData(CustomJoinTypeIdentity jointType) : base(jointType)
    {
    }

    protected override void SetPoints()
    {
        _joiningWallWidth = 0.0;
        _widthOffset = 700.0;
        _heightOffset = 25.00;

        CanvasTopLeft = new Point(_widthOffset, _heightOffset);
        CanvasTopLeft = new Point(_widthOffset + _joiningWallWidth, _heightOffset);

        // Must run after the offsets are set, because it reads them, and before TextPoint, which
        // reads the resulting wall points.
        SetWallPoints();

        TextPoint = new Point(HorizontalWallSide1Start.X + 20, HorizontalWallSide1Start.Y - 90); //left corner
        TextPoint = new Point(VerticalWallSide2End.X + 100, VerticalWallSide2End.Y - 100); //right corner

        // With a joining wall width of 0, CanvasTopLeft is (700, 25), so external side 1 starts
        // one _width to its left.
        _externalSide1TopLeft = new Point(CanvasTopLeft.X - _width, CanvasTopLeft.Y);
        _externalSide2TopLeft = new Point(CanvasTopLeft.X, CanvasTopLeft.Y);
        _internalSide1TopLeft = CanvasTopLeft;
        _internalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width, CanvasTopLeft.Y);
        _side1CenterTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
        _side2CenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width / 2, CanvasTopLeft.Y);

        _centerTopLeft = new Point(CanvasTopLeft.X - _width / 2,
            CanvasTopLeft.Y); //for corners the width of the joining member can be 0 so we have to give it a virtual wall width
    }

    protected override void SetWallPoints()
    {
        // Side 1 runs from x 0 to 700 for BottomPad, from -5000 to 700 for TopCover, and from 700
        // to 5000 for any other type.
        if (_identity.StudType == StudType.BottomPad)
        {
            HorizontalWallSide1Start = new Point(0, _heightOffset);
            HorizontalWallSide1End = new Point(_widthOffset, _heightOffset);
        }
        else if (_identity.StudType == StudType.TopCover)
        {
            HorizontalWallSide1End = new Point(_widthOffset, _heightOffset);
            HorizontalWallSide1Start = new Point(-5000,_heightOffset);
        }
        else
        {
            HorizontalWallSide1Start = new Point(_widthOffset, _heightOffset);
            HorizontalWallSide1End = new Point(5000, _heightOffset);
        }

        // Side 2 is side 1 shifted down by _wallWidth.
        HorizontalWallSide2Start = new Point(HorizontalWallSide1Start.X, HorizontalWallSide1Start.Y + _wallWidth);
        HorizontalWallSide2End = new Point(HorizontalWallSide1End.X, HorizontalWallSide1End.Y + _wallWidth);

        HorizontalWallSide2StartVirtual = HorizontalWallSide2Start;

        // Vertical side 2 is collapsed to the origin, leaving only vertical side 1 at x = 700,
        // spanning y from -1000 to 9000.
        VerticalWallSide2Start = new Point(0, 0);
        VerticalWallSide2End = new Point(0, 0);

        VerticalWallSide1Start = new Point(_widthOffset, -1000);
        VerticalWallSide1End = new Point(VerticalWallSide1Start.X, VerticalWallSide1Start.Y + 10000);
    }
}
