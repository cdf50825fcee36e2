/*
 * Builds the ProfileSideData used by plate updates from a frame's wall info, and adjusts its
 * Offset for one segment. GetProfileSideData returns a new object on each call, and
 * RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope changes that same object and returns it.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
    public static class TmpProfileSideDataUtils {
        public static ProfileSideData GetProfileSideData(TotalFrame frame, bool isBottomPad) {
            //should get it every method, to lower chances of conflicts between methods and different callers
            var profileSideData = new ProfileSideData {
                FrameHostType = frame.CommonWallFrameInfo.FrameHostType,
                FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope,
                RotateBySlope = frame.IsBottomRotateBySlope()
            };
            // Offset is set to the bottom offset only for plates; for bottom pads it is not
            // assigned here.
            if (!isBottomPad) {
                profileSideData.Offset = frame.GetBottomOffset(true);
            }

            return profileSideData;
        }

        public static ProfileSideData RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(this ProfileSideData profileSideData, 
            ProfileSegment bottomSegment, TotalFrame frame) {
            try {
                // A null segment returns the data unchanged.
                if (bottomSegment != null) {
                    var profileVector = bottomSegment.ProfileCurve.GetVector();
                    var b = BeamCreator.RecalculateBIfNotRotateBySlope(profileSideData.RotateBySlope, frame.CommonWallFrameInfo.FrameV,
                        profileVector, profileSideData.GetTotalHeight());

                    if (!profileSideData.RotateBySlope) {
                        // Without slope rotation, b is scaled by cos(PitchOnZPlane)/cos(Pitch).
                        // Example: a bottom offset of 1.0, b of 0.2, cos(Pitch) of 0.8 and
                        // cos(PitchOnZPlane) of 1 give 1.0 − 0.25 = 0.75, while with slope
                        // rotation the same values give 0.8.
                        profileSideData.Offset = frame.GetBottomOffset(true) -
                                                 b / DoubleUtilities.SafeCos(bottomSegment.Pitch) *
                                                 DoubleUtilities.SafeCos(bottomSegment.PitchOnZPlane);
                    }
                    else {
                        profileSideData.Offset = frame.GetBottomOffset(true) - b;
                    }
                }
            }
            catch {
                //
            }

            return profileSideData;
        }
    }
}
