namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How details are laid out along the line or face they are placed on.
    /// </summary>
    public enum LayoutDirection
    {
        Default,
        Start,
        End,
        StartEnd,
        Center,
        Middle,
        Forward,
        Backward,
        ByGravityPoint,
        Gravity,
        ConnectionCenter,
        ConnectedEnd,
        ConnectionEnds,
        ArrayFaceCenter,
        ArrayLineCenter,
        InDistinationSegment,
        outDesctinationSegment,
        InAndOutDestinationSegment
    }
}
