namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class TopBottomPlateOnFacePlaneRotationExtensions
    {
        /// <summary>Whether the top plates are turned to the host's face.</summary>
        public static bool AllowTopPlate(this TopBottomPlateOnFacePlaneRotation rotation)
        {
            return rotation == TopBottomPlateOnFacePlaneRotation.TopPlate || rotation == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate;
        }

        /// <summary>Whether the bottom plates are turned to the host's face.</summary>
        public static bool AllowBottomPlate(this TopBottomPlateOnFacePlaneRotation rotation)
        {
            return rotation == TopBottomPlateOnFacePlaneRotation.BottomPlate || rotation == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate;
        }
    }
}
