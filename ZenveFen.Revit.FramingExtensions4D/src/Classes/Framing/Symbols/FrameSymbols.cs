namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    /// Contains utilites for managing of will framing symbols (Stud, Ledger Board, etc.)
    /// </summary>
    public class FrameSymbols
    {
        /// <summary>
        /// Contains vertical stud symbol and all information about it
        /// </summary>
        public FamilySymbolAndDimensionData VerticalStudSymbol { get; private set; }

        /// <param name="frameManager"></param>
        public FrameSymbols(WallFramingManager frameManager)
        {
            // On any failure VerticalStudSymbol stays null.
            try
            {
                var doc = frameManager.FrameHost.Document;
                var defaultFrameInfo = frameManager.Frame.GetDefaultFrameInfo();

                // The stud symbol is resolved for the current layer width, and its dimensions are
                // captured once here.
                VerticalStudSymbol = new FamilySymbolAndDimensionData(defaultFrameInfo.DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frameManager.CurrentLayerWidth));
            }
            catch 
            {
                // ignored
            }
        }
    }
}
