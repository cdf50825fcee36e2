using ZenveFen.ElementExtentions.StorageClasses.CNC;

namespace ZenveFen.CuttingStock.BinPackingCuttingStock
{
    /// <summary>A length to cut: the member it is for, and its place in the member list.</summary>
    public class Item
    {
        public Item(int index, WallFrameElement cncElement, double length)
        {
            Index = index;
            CNCELEMENT = cncElement;
            Length = length;
        }

        public int Index { get; }

        public WallFrameElement CNCELEMENT { get; }

        public double Length { get; }
    }
}
