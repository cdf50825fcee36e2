/*
 * Declares the kinds of frame end as an enum; each member's number follows its place in the list,
 * so _CustomJoin is 0 and the default.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum FrameEndType
    {
        _CustomJoin,
        _0Y0X,
        _1Y1XA,
        _1Y1XAMetal,
        _2Y1XA,
        _1Y1YB1Y0X,
        _1YSTB1YE0X,
        _2YSDD0XSpecial,
        _2YSDDD0XSpecial,
        _2YSD0XSpecial,
        _3YSDD0X,
        _4YSDD0X,
        _0Y0X0Z,
        _1Y0X,
        _1Y0XMetal
    }
}
