using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CuttingStock.BinPackingCuttingStock
{
    /// <summary>One stock length with the items cut from it.</summary>
    public class Bin
    {
        public Bin(Stock stock)
        {
            Stock = stock;
        }

        public Stock Stock { get; }

        public List<Item> ItemsAssigned { get; set; } = new List<Item>();

        /// <summary>What is left of the stock length after its items.</summary>
        public double Reject => Stock.Length - ItemsAssigned.Sum(x => x.Length);
    }
}
