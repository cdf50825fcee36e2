using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZenveFen.CuttingStock.BinPackingCuttingStock
{
    /// <summary>
    /// Packs item lengths into stock lengths, first fit decreasing: the longest item first, each
    /// into the first bin that still holds it, else into a new bin of the shortest stock that holds
    /// it. The lengths come with their saw cuts already added.
    /// </summary>
    public class CuttingStockSolver
    {
        private readonly List<Stock> _stocks;
        private readonly List<Item> _items;
        private readonly bool _keepItemsOrder;

        /// <param name="itemsLength">The items' total length.</param>
        /// <param name="keepItemsOrder">Pack the items in the order given rather than longest first.</param>
        public CuttingStockSolver(List<Stock> stocks, List<Item> items, double itemsLength, bool keepItemsOrder)
        {
            _stocks = stocks;
            _items = items;
            ItemsLength = itemsLength;
            _keepItemsOrder = keepItemsOrder;
        }

        public double ItemsLength { get; }

        public double SawBladeThickness { get; set; }

        /// <summary>
        /// The bins by the stock length they are cut from; null when an item is longer than every
        /// stock length.
        /// </summary>
        public Dictionary<string, List<Bin>> Solve()
        {
            var bins = new List<Bin>();
            var items = _keepItemsOrder ? _items : _items.OrderByDescending(x => x.Length).ToList();
            foreach (var item in items)
            {
                var bin = bins.FirstOrDefault(x => x.Reject >= item.Length);
                if (bin == null)
                {
                    var stock = _stocks.Where(x => x.Length >= item.Length).OrderBy(x => x.Length).FirstOrDefault();
                    if (stock == null)
                    {
                        return null;
                    }
                    bin = new Bin(stock);
                    bins.Add(bin);
                }
                bin.ItemsAssigned.Add(item);
            }
            return bins.GroupBy(x => x.Stock.Length.ToString(CultureInfo.InvariantCulture)).ToDictionary(x => x.Key, x => x.ToList());
        }

        /// <summary>The bins of a solution, stock length by stock length, each in the order it was filled.</summary>
        public List<Bin> GetBinByPriority(Dictionary<string, List<Bin>> solution)
        {
            return solution.SelectMany(x => x.Value).ToList();
        }
    }
}
