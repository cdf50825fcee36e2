namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How one kind of siding end is trimmed for CNC export: whether it is, the machine's control
    /// code and command, and the saw's tilt.
    /// </summary>
    public class SidingTrimmingConfigItem
    {
        public SidingTrimmingType TrimmingType { get; set; }

        public bool Perform { get; set; }

        public int ControlCode { get; set; }

        public TrimmingOperationType CommandCode { get; set; }

        public double TiltAngle { get; set; }

        /// <summary>The blocked area kept free around the cut; 0 makes none.</summary>
        public double BlockedAreaOffset { get; set; }

        /// <summary>XmlSerializer needs a parameterless constructor to load saved files.</summary>
        public SidingTrimmingConfigItem()
        {
        }

        public SidingTrimmingConfigItem(SidingTrimmingType trimmingType, bool perform, int controlCode, TrimmingOperationType commandCode, double tiltAngle)
        {
            TrimmingType = trimmingType;
            Perform = perform;
            ControlCode = controlCode;
            CommandCode = commandCode;
            TiltAngle = tiltAngle;
        }
    }
}
