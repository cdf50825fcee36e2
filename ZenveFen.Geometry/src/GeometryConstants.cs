namespace ZenveFen.Geometry
{
    public static class GeometryConstants
    {
        /// <summary>
        /// The end indices that Curve.GetEndPoint takes.
        /// </summary>
        public static class CurveStartEnd
        {
            public const int CurveStart = 0;
            public const int CurveEnd = 1;
        }
    }
}
