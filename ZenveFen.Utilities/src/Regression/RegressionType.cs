/*
 * Lists the three regression forms a caller can choose: linear, logarithmic or power.
 */
namespace ZenveFen.Utilities.Regression
{
    public enum RegressionType
    {
        Linear, Logarithmic, Power
    }
}
