/*
 * Chooses the deleted-element manager by overload resolution at compile time, not by a runtime
 * type check. A FrameOpening gets the plain manager and a JoinedFrameOpening gets the joined
 * variant, and both are returned through the shared interface.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class DeletedVerticalOpeningElementsManagerFactory
    {
        public static IDeletedVerticalOpeningElementsManager Create(
            WallFramingManager frameManager,
            FrameOpening fOpening)
        {
            return new DeletedVerticalOpeningElementsManager(
                frameManager,
                fOpening);
        }

        public static IDeletedVerticalOpeningElementsManager Create(
            WallFramingManager frameManager,
            JoinedFrameOpening jOpening)
        {
            return new DeletedVerticalJoinedOpeningElementsManager(
                frameManager,
                jOpening);
        }
    }
}
