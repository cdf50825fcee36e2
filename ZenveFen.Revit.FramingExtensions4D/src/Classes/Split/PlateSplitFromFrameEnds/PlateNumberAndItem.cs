namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>An item (the beams of a plate row, say) with the number of the plate it belongs to.</summary>
    public class PlateNumberAndItem<T>
    {
        public PlateNumberAndItem(int plateNumber, T item)
        {
            PlateNumber = plateNumber;
            Item = item;
        }

        public int PlateNumber { get; set; }

        public T Item { get; set; }
    }
}
