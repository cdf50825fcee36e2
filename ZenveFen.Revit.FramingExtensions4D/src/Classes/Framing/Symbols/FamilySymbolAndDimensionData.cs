using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    /// Contains family symbol and its width and height
    /// </summary>
    public class FamilySymbolAndDimensionData
    {
        /// <summary>
        /// Family symbol
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol Symbol { get; private set; }

        /// <summary>
        /// Width of the Symbol in api units
        /// </summary>
        public double B { get; set; }

        /// <summary>
        /// Height of the Symbol in api units
        /// </summary>
        public double H { get; set; }

        /// <param name="symbol"></param>
        public FamilySymbolAndDimensionData(Autodesk.Revit.DB.FamilySymbol symbol)
        {
            Symbol = symbol;
            // With a null symbol, B and H remain 0.
            if (symbol == null)
            {
                return;
            }

            // These are snapshots, so later changes to the symbol's size are not reflected here.
            B = symbol.GetB();
            H = symbol.GetH();
        }
    }
}
