using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.SortAndCope
{
    /// <summary>
    /// The help page of Sort and Cope, as the host's settings give it for the component.
    /// </summary>
    public static class EHelpWeb
    {
        public static string GetHelpURL()
        {
            return ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
        }
    }
}
