/*
 * Holds the sheet width and height used when splitting parts, with defaults that callers can
 * replace through the setters.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class PartSplittingSettings
    {
        public double SheetWidth
        {
            get { return _sheetWidth; }
            set { _sheetWidth = value; }
        }

        public double SheetHeight
        {
            get { return _sheetHeight; }
            set { _sheetHeight = value; }
        }

        private double _sheetWidth = 3.93700787;

        private double _sheetHeight = 24;
    }
}
