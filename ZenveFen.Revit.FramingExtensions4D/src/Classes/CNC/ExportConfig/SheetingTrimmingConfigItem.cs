namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How one kind of sheathing edge is trimmed for CNC export: whether it is, the machine's
    /// control code and command, the saw's tilt, the blocked area kept free around the cut for
    /// each of the first three sheathing layers, and whether the cut goes through the layers
    /// together.
    /// </summary>
    public class SheetingTrimmingConfigItem
    {
        public SheetingTrimmingType TrimmingType { get; set; }

        public bool Perform { get; set; }

        public int ControlCode { get; set; }

        public TrimmingOperationType CommandCode { get; set; }

        public double TiltAngle { get; set; }

        public bool CombineTrimmingBetweenLayers { get; set; }

        public double FirstLayerBlockedAreaOffset { get; set; }

        public double SecondLayerBlockedAreaOffset { get; set; }

        public double ThirdLayerBlockedAreaOffset { get; set; }

        /// <summary>XmlSerializer needs a parameterless constructor to load saved files.</summary>
        public SheetingTrimmingConfigItem()
        {
        }

        public SheetingTrimmingConfigItem(SheetingTrimmingType trimmingType, bool perform, int controlCode, TrimmingOperationType commandCode, double tiltAngle)
        {
            TrimmingType = trimmingType;
            Perform = perform;
            ControlCode = controlCode;
            CommandCode = commandCode;
            TiltAngle = tiltAngle;
        }

        /// <summary>The blocked-area offset of sheathing layer 1, 2 or 3; 0 for any other layer.</summary>
        public double GetBlockedAreaOffset(int layerNumber)
        {
            switch (layerNumber)
            {
                case 1: return FirstLayerBlockedAreaOffset;
                case 2: return SecondLayerBlockedAreaOffset;
                case 3: return ThirdLayerBlockedAreaOffset;
                default: return 0;
            }
        }

        /// <summary>True when the other item cuts the same way: same use, codes and tilt.</summary>
        public bool AreConfigItemEqual(SheetingTrimmingConfigItem other)
        {
            return other != null
                && Perform == other.Perform
                && ControlCode == other.ControlCode
                && CommandCode == other.CommandCode
                && System.Math.Abs(TiltAngle - other.TiltAngle) < 1e-9;
        }
    }
}
