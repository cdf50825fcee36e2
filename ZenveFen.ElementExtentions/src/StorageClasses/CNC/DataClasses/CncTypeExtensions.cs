namespace ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>
    /// The machine families that the exporters treat alike.
    /// </summary>
    public static class CncTypeExtensions
    {
        /// <summary>The Howick roll formers.</summary>
        public static bool IsHowick(this CncType cncType)
        {
            return cncType == CncType.Howick || cncType == CncType.HowickV2;
        }

        /// <summary>
        /// The Howick machines that take members rather than logs; none of the Howick types is a
        /// log machine.
        /// </summary>
        public static bool IsHowickNoLog(this CncType cncType)
        {
            return cncType.IsHowick();
        }

        /// <summary>The Royal AMS XL206.</summary>
        public static bool IsAMS_XL206(this CncType cncType)
        {
            return cncType == CncType.AMS_XL206;
        }
    }
}
