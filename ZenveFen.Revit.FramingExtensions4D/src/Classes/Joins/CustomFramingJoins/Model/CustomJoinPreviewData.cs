using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// The layout of a join's preview in canvas units: the framed wall drawn along X (side 1 at
    /// the top, side 2 a wall width lower), the joining wall across it at _widthOffset, and the top
    /// left corner where the members of each position start. The base lays out a wall end join
    /// (L, T, F); the preview of each other join kind sets its own points.
    /// </summary>
    public class CustomJoinPreviewData
    {
        protected readonly CustomJoinTypeIdentity _identity;

        /// <summary>Width of a member across the framed wall.</summary>
        protected double _width = 50;

        /// <summary>Thickness of the framed wall.</summary>
        protected double _wallWidth = 200;

        /// <summary>Thickness of the joining wall.</summary>
        protected double _joiningWallWidth = 200;

        /// <summary>Where the joining wall starts along X.</summary>
        protected double _widthOffset = 700;

        /// <summary>Where the framed wall's side 1 lies along Y (room for the caption above it).</summary>
        protected double _heightOffset = 300;

        protected Point _externalSide1TopLeft;
        protected Point _externalSide2TopLeft;
        protected Point _internalSide1TopLeft;
        protected Point _internalSide2TopLeft;
        protected Point _side1CenterTopLeft;
        protected Point _side2CenterTopLeft;
        protected Point _centerTopLeft;

        public CustomJoinPreviewData(CustomJoinTypeIdentity identity)
        {
            _identity = identity;
            SetPoints();
        }

        public Point CanvasTopLeft { get; protected set; }

        /// <summary>Where the caption of the join goes.</summary>
        public Point TextPoint { get; protected set; }

        public Point HorizontalWallSide1Start { get; protected set; }
        public Point HorizontalWallSide1End { get; protected set; }
        public Point HorizontalWallSide2Start { get; protected set; }
        public Point HorizontalWallSide2End { get; protected set; }

        /// <summary>Where side 2 of the framed wall seems to start when the joining wall hides its end.</summary>
        public Point HorizontalWallSide2StartVirtual { get; protected set; }

        public Point VerticalWallSide1Start { get; protected set; }
        public Point VerticalWallSide1End { get; protected set; }
        public Point VerticalWallSide2Start { get; protected set; }
        public Point VerticalWallSide2End { get; protected set; }

        /// <summary>The width of a member across the framed wall, in canvas units.</summary>
        public double MemberWidth => _width;

        /// <summary>The thickness of the framed wall, in canvas units.</summary>
        public double WallWidth => _wallWidth;

        /// <summary>
        /// The top left corner where the members of that position start: the outer and inner faces
        /// of the joining wall's two sides, their centres, and the joining wall's centre; the
        /// standard position (and any other) starts at the canvas corner.
        /// </summary>
        public Point GetTopLeft(JoinItemPossition position)
        {
            switch (position)
            {
                case JoinItemPossition.ExternalSide1:
                    return _externalSide1TopLeft;
                case JoinItemPossition.ExternalSide2:
                    return _externalSide2TopLeft;
                case JoinItemPossition.InternalSide1:
                    return _internalSide1TopLeft;
                case JoinItemPossition.InternalSide2:
                    return _internalSide2TopLeft;
                case JoinItemPossition.CenterSide1:
                    return _side1CenterTopLeft;
                case JoinItemPossition.CenterSide2:
                    return _side2CenterTopLeft;
                case JoinItemPossition.Center:
                    return _centerTopLeft;
                default:
                    return CanvasTopLeft;
            }
        }

        /// <summary>
        /// A wall end join: the members start at the joining wall's side 1; its side 2 lies a
        /// joining wall thickness farther along X.
        /// </summary>
        protected virtual void SetPoints()
        {
            CanvasTopLeft = new Point(_widthOffset, _heightOffset);

            SetWallPoints();
            TextPoint = new Point(HorizontalWallSide1Start.X + 20, HorizontalWallSide1Start.Y - 90);

            _externalSide1TopLeft = new Point(CanvasTopLeft.X - _width, CanvasTopLeft.Y);
            _externalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth, CanvasTopLeft.Y);
            _internalSide1TopLeft = CanvasTopLeft;
            _internalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width, CanvasTopLeft.Y);
            _side1CenterTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
            _side2CenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width / 2, CanvasTopLeft.Y);
            _centerTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth / 2 - _width / 2, CanvasTopLeft.Y);
        }

        /// <summary>
        /// The framed wall runs from the left edge to the joining wall's far side; the joining wall
        /// runs down across it from its top face.
        /// </summary>
        protected virtual void SetWallPoints()
        {
            HorizontalWallSide1Start = new Point(0, _heightOffset);
            HorizontalWallSide1End = new Point(_widthOffset + _joiningWallWidth, _heightOffset);
            HorizontalWallSide2Start = new Point(HorizontalWallSide1Start.X, HorizontalWallSide1Start.Y + _wallWidth);
            HorizontalWallSide2End = new Point(_widthOffset, HorizontalWallSide2Start.Y);
            HorizontalWallSide2StartVirtual = HorizontalWallSide2Start;

            VerticalWallSide1Start = new Point(_widthOffset, HorizontalWallSide2Start.Y);
            VerticalWallSide1End = new Point(_widthOffset, VerticalWallSide1Start.Y + 5000);
            VerticalWallSide2Start = new Point(_widthOffset + _joiningWallWidth, _heightOffset);
            VerticalWallSide2End = new Point(VerticalWallSide2Start.X, VerticalWallSide1End.Y);
        }
    }
}
