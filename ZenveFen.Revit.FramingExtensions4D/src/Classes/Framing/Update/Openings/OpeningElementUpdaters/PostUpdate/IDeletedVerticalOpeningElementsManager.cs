namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public interface IDeletedVerticalOpeningElementsManager
    {
        /// <summary>
        /// Add records one deleted element. FixHorizontalElements returns false when nothing was
        /// changed.
        /// </summary>
        void Add(DeletedVerticalOpeningElementInfo item);

        /// <summary>
        /// Fixes horizontal elements that are cut with deleted elements 
        /// </summary>
        /// <returns>
        /// True if change mede
        /// </returns>
        bool FixHorizontalElements();
    }
}
