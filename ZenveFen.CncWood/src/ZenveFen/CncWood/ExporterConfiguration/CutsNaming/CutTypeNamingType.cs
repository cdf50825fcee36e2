/*
 * Cut naming scheme: Default, DDX or Custom, with Default as zero.
 */
namespace ZenveFen.CncWood.ExporterConfiguration.CutsNaming
{
    public enum CutTypeNamingType
    {
        Default,
        DDX,
        Custom
    }
}
