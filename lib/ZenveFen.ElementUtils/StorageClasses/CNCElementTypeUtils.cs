namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// The kinds of CNC members: a plate or stud as marked, or as worked out from the frame.
    /// </summary>
    public static class CNCElementTypeUtils
    {
        public static bool IsPlate(CNCElementType memberType)
        {
            return memberType == CNCElementType.Plate || memberType == CNCElementType.CalculatedPlate;
        }

        public static bool IsStud(CNCElementType memberType)
        {
            return memberType == CNCElementType.Stud || memberType == CNCElementType.CalculatedStud;
        }
    }
}
