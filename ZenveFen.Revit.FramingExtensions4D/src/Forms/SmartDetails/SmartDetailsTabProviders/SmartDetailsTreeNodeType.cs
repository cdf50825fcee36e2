namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.SmartDetailsTabProviders
{
    /// <summary>
    /// The groups of rules of a smart details configuration, each a node of the configuration tree; their order is the order in which details are placed.
    /// </summary>
    public enum SmartDetailsTreeNodeType
    {
        HorizontalLineSideRules,
        LineEndRules,
        LineHeightRules,
        LineHeightRulesCopy,
        VerticalLineSideRules,
        PointSideRules,
        PointEndRules,
        PointHeightRules,
        ConfigurationGroup
    }
}
