namespace ZenveFen.BimCore.Models.Parameters
{
    /// <summary>
    /// The Guids of the parameter infos that stand for no parameter of the element but for one of
    /// its own properties.
    /// </summary>
    public static class ParamInfoGuids
    {
        /// <summary>
        /// The element's id.
        /// </summary>
        public const string Id_Param = "8AEBBDF9-C0F6-49E1-AD93-4E72AC873D3A";
    }
}
