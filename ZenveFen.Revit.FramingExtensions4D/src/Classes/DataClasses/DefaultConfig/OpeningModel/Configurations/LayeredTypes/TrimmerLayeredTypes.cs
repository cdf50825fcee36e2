namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The trimmer types of an opening, with how the trimmers meet an extended sill and header.
    /// </summary>
    public class TrimmerLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        public TrimmerLayeredTypes()
        {
        }

        /// <summary>
        /// Whether the right side may have another stud count than the left.
        /// </summary>
        public bool EnableUnsymetricLeftRightTrimmers { get; set; }

        public bool ExtendSillAndHeaderIfAvailable { get; set; }

        public bool InsertAdditionalStudIfExtended { get; set; }

        public bool InsertSupportStudIfExtended { get; set; }
    }
}
