namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The bearing kinds of a frame host under the names the older settings code uses.
    /// </summary>
    public static class WallBearingType
    {
        public const BearingType IsBearing = BearingType.Bearing;

        public const BearingType IsNonBearing = BearingType.NonBearing;
    }
}
