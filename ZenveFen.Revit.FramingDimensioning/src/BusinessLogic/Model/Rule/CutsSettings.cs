/*
 * Holds a single switch for including cuts, which is on by default.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class CutsSettings
    {
        public bool IncludeCuts { get; set; } = true;

        public CutsSettings()
        {
        }
    }
}
