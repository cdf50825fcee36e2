namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How the details of a rule are spread along the line they are placed on: one (Simple), a
    /// fixed number, a fixed spacing, a maximal distance between them, or spacings relative to the
    /// length; the lower-case members are the names of the older configurations.
    /// </summary>
    public enum LayoutRule
    {
        Simple,
        FixedNumber,
        FixedSpacing,
        FixedMaxDistance,
        RelativeToLength,
        FixedNumberAndRelativeToLength,
        OptimalSpacing,
        MinimalSpacing,
        fixednumber,
        fixedmaxdistance,
        fixednumberAndfixeddistance
    }
}
