/*
 * Bit flags for side positions, where FrontBack is Front | Back (8 + 16) and LeftRight is Left |
 * Right (32 + 64).
 */
using System;
using Autodesk.Revit.DB;

namespace ZenveFen.WorkshopDrawings.TextNote
{

     [Flags]
    public enum PositionType
    {
        INVALID = 0,

        // SIDE
        Top                =  2,
        Bottom             =  4,
        Front              =  8,
        Back               = 16,
        FrontBack          = 24,
        Left               = 32,
        Right              = 64,
        LeftRight          = 96,
        MiddleHorizontal   = 128,
        MiddleVertical     = 256,
        LeftEnd            = 512,
        RightEnd           = 1024,
    }
}
