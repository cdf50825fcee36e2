using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using CreateBeamSettings = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame.CreateBeamSettings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Turns the members of a custom block about their axes as the block's items ask: studs face
    /// along the frame (or across it when turned 90 degrees), plates lie flat (or on edge), and
    /// each may be turned half a turn or flipped.
    /// </summary>
    public static class BeamRotator
    {
        /// <summary>
        /// A stud faces along the frame, across it when the item is turned 90 degrees, the other
        /// way with Rotate180; then the item's flip. True when the stud ends up facing the other way.
        /// </summary>
        public static bool RotateStud(WallFramingManager frameManager, FamilyInstance beam, FramingBeam framingBeam, ItemInJoinVm definition)
        {
            if (beam == null || definition == null)
            {
                return false;
            }
            FrameVectorBase fv = frameManager.Frame.CommonWallFrameInfo.FrameV;
            XYZ facing = definition.Rotate90 ? fv.Normal : fv.LeftToRight;
            CommonTypeInfoBase.RotateBeamRevit(frameManager.Frame.GetCreateBeamData(), beam, facing, definition.Rotate180, framingBeam);
            return Flip(beam, definition, definition.Rotate180);
        }

        /// <summary>The item's flip turns the member half a turn more; an item turned 90 degrees is not flipped. Returns the member's flip state.</summary>
        public static bool Flip(FamilyInstance beam, ItemInJoinVm definition, bool isFlipped)
        {
            if (beam == null || definition == null || definition.Rotate90)
            {
                return definition?.Rotate90 == true ? false : isFlipped;
            }
            if (!definition.Flip)
            {
                return isFlipped;
            }
            CommonTypeInfoBase.RotateBeam180FromCurrentPosition(beam);
            return !isFlipped;
        }

        /// <summary>
        /// A plate lies flat (section not turned), on edge when the item is turned 90 degrees, and
        /// upside down with Rotate180; then the item's flip. True when the plate was turned or flipped.
        /// </summary>
        public static bool RotateTopBottomPlate(WallFramingManager frameManager, ItemInJoinVm definition, FamilyInstance beam, CreateBeamSettings settings,
            FrameVectorBase fv, bool side)
        {
            if (beam == null || definition == null)
            {
                return false;
            }
            if (definition.Rotate90)
            {
                BeamCreator.Set90DegreeRotationForBeamNoChecking(beam, settings);
            }
            else if (definition.Rotate180)
            {
                BeamCreator.Set180DegreeRotationForBeam(beam, settings);
            }
            else
            {
                BeamCreator.Set0DegreeRotationForBeam(beam, settings);
            }
            bool flipped = Flip(beam, definition, false);
            return definition.Rotate90 || definition.Rotate180 || flipped;
        }

        /// <summary>
        /// A ridge stud between two profile segments whose plates follow the slope faces square
        /// to the bisector of the two segments (towards the right segment with isRightSide).
        /// False when the plates do not follow the slope or a segment is missing.
        /// </summary>
        public static bool RotateIfRidgeIsPartOfProfile(bool isRotateBySlope, ProfileSegment segment0, FrameVectorBase fv, bool isRightSide,
            ProfileSegment segment1, FamilyInstance beam, CreateBeamSettings settings)
        {
            XYZ v0 = segment0?.ProfileCurve?.GetVector();
            XYZ v1 = segment1?.ProfileCurve?.GetVector();
            if (!isRotateBySlope || beam == null || v0 == null || v1 == null)
            {
                return false;
            }
            XYZ along = v0 + v1;
            if (along.IsZeroLength())
            {
                return false;
            }
            XYZ facing = along.Normalize();
            if (facing.DotProduct(fv.LeftToRight) < 0)
            {
                facing = facing.Negate();
            }
            CommonTypeInfoBase.RotateBeamRevit(settings, beam, facing, !isRightSide);
            return true;
        }

        /// <summary>
        /// A member of a T join faces the join's direction, or its cross direction when the item
        /// is turned 90 degrees; Rotate180 turns it the other way. True when it was turned 90 degrees.
        /// </summary>
        public static bool RotateTJoin(TotalFrame frame, FamilyInstance beam, VerticalFrameSegment segment, CustomJoinItemAnalyzed item,
            XYZ rotateDirection, XYZ rotateYDirection, XYZ vectorFromThisToJoiner, Wall wall)
        {
            ItemInJoinVm definition = item?.Item?.JoinItemDefinition;
            if (beam == null || definition == null)
            {
                return false;
            }
            XYZ facing = definition.Rotate90
                ? rotateYDirection ?? frame.CommonWallFrameInfo.FrameV.Normal
                : rotateDirection ?? vectorFromThisToJoiner ?? frame.CommonWallFrameInfo.FrameV.LeftToRight;
            CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), beam, facing, definition.Rotate180);
            Flip(beam, definition, definition.Rotate180);
            return definition.Rotate90;
        }
    }
}
