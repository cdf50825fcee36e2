namespace ZenveFen.CuttingStock.BinPackingCuttingStock
{
    /// <summary>A stock length that items are cut from.</summary>
    public class Stock
    {
        public Stock(double length)
        {
            Length = length;
        }

        public double Length { get; }
    }
}
