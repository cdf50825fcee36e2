namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    /// <summary>
    /// Each implementation is one way to derive top cripple placement for a given length.
    /// </summary>
    public interface ICalculateCrippleData
    {
        /// <summary>
        /// Calulate top cripple placement data beginning form the opening border and till to the length.
        /// </summary>
        CripplePlacementData CalculateTopCrippleData(double length);
        
    }
}
