/*
 * Extension and helper methods that place Revit framing family instances. They assign a location
 * curve while end extensions and joins are temporarily changed, switch the instance type, and
 * rotate a beam so its facing orientation matches a target direction. They also nudge elements
 * back and forth to make them update, and resize the framing beam list held by a profile curve.
 * Rotations turn first about the beam's location line, then about a vertical axis through its
 * start point if an angle remains. Most steps swallow exceptions, so a failure leaves the element
 * in whatever state it had reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CommonControls;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using DefaultConfig = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class UtilsWallPlus
    {
        public static void AssignLocationCurve(this Element element, Curve curve, FamilySymbol fs, FramingBeamsManager fBeamMngr,
            bool disallowJoins)
        {
            try
            {
                // When the element already lies on the target curve, the curve write is skipped
                // and only joins are disallowed; the type change at the end runs in both branches.
                if (!element.IsLocationCurveEqualToCurve(curve))
                {
                    // Both ends default to extended, so if the extension utility is missing or
                    // cannot be read, the restore after the curve write marks both ends extended.
                    bool extendStart = true;
                    bool extendEnd = true;

                    if (element is FamilyInstance)
                    {
                        FamilyInstance fam = element as FamilyInstance;
                        if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SET_EXTENDED && fam.ExtensionUtility != null)
                        {
                            try
                            {
                                // Index 0 is the start and 1 the end of the location curve; the
                                // flags are saved before extension is switched off so they can be
                                // put back after the move.
                                extendStart = fam.ExtensionUtility.get_Extended(0);
                                extendEnd = fam.ExtensionUtility.get_Extended(1);

                                BeamCreator.SetExtended(fam, false);
                            }
                            catch { }
                        }

                    }



                    // Joins are disallowed here whatever disallowJoins holds; the flag only
                    // decides whether joins are allowed again after the curve is written.
                    if (disallowJoins)
                    {
                        BeamCreator.DisallowJoins(element as FamilyInstance);
                    }
                    else
                        BeamCreator.DisallowJoins(element as FamilyInstance);

                    // Regeneration and the restore steps run only when the setter reports a
                    // change; otherwise extension stays switched off as set above.
                    if (LocationUtils.SetLocationCurveCurveIfCurvesDiffers(element, curve))
                    {
                        // Regenerating before joins and extensions are restored makes those calls
                        // act on the element at its new location.
                        element.Document.RegenerateDocument();

                        try
                        {
                            if (element is FamilyInstance)
                            {
                                FamilyInstance fam = element as FamilyInstance;
                                try
                                {


                                    if (!disallowJoins)
                                    {


                                        BeamCreator.AllowJoins(element as FamilyInstance);

                                        

                                        // With this setting on, the curve is written a second time
                                        // after joins are re-enabled, then the element is moved to
                                        // make it update.
                                        if (GLOBAL_SETTINGS.TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE)
                                        {
                                            LocationUtils.SetLocationCurveCurveIfCurvesDiffers(element, curve);

                                            element.MoveElementToRefresh();
                                        }
                                    }
                                }
                                catch { }

                                // These run even if re-enabling joins threw, because that inner
                                // catch closes before them.
                                BeamCreator.SetExtended(fam, 0, extendStart);
                                BeamCreator.SetExtended(fam, 1, extendEnd);

                            }
                            
                            // This refresh is gated by the same setting as the second curve write,
                            // and also by the refresh-disable flag checked inside Refresh.
                            if (GLOBAL_SETTINGS.TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE)
                                Refresh(element);
                        }
                        catch { }

                    }
                }
                else
                {
                    BeamCreator.DisallowJoins(element as FamilyInstance);
                }
            }
            catch { }

            // Runs even when the curve work above threw, since the outer catch swallows every
            // exception.
            ChangeTypeIfNeeded(element, fs);
        }

        /// <summary>
        /// Changes the type only when fs is given and differs from the current type id; any
        /// exception is swallowed and the element keeps its old type.
        /// </summary>
        private static void ChangeTypeIfNeeded(Element element, FamilySymbol fs)
        {
            if (fs != null)
            {
                try
                {
                    if (element.GetTypeId() != fs.Id)
                    {
                        var newId = element.ChangeTypeId(fs.Id);

                        if (newId != ElementId.InvalidElementId)
                            element = CollectorUtils.GetElement(element.Document, newId);
                    }



                }
                catch { }
            }
        }

        /// <summary>
        /// Does nothing while OPTIMIZATION_DISABLE_REFRESH is set; the steel tool uses the small
        /// round-trip move along the facing orientation, other tools use MoveElementToRefresh.
        /// </summary>
        public static void Refresh(Element element)
        {
            if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_REFRESH)
            {
                if (GLOBAL_STATE.IsSteelTool())
                    RefreshSteelElement(element);
                else
                    element.MoveElementToRefresh();
            }
        }

        /// <summary>
        /// Moves the instance 1e-07 along its facing orientation and back by the same amount, so
        /// its position ends unchanged; for a non-FamilyInstance the cast yields null and the
        /// resulting exception is swallowed.
        /// </summary>
        public static void RefreshSteelElement(Element element)
        {
            try
            {
                element.MoveElement((element as FamilyInstance).FacingOrientation * 1e-07, false);
                element.MoveElement((element as FamilyInstance).FacingOrientation.Negate() * 1e-07, false);
            }
            catch { }
        }

        /// <summary>
        /// Same round trip as RefreshSteelElement but with a step of 0.01, used after rotations.
        /// </summary>
        public static void RefreshSteelElementRotate(Element element)
        {
            try
            {
                element.MoveElement((element as FamilyInstance).FacingOrientation * 0.01, false);
                element.MoveElement((element as FamilyInstance).FacingOrientation.Negate() * 0.01, false);
            }
            catch { }
        }

        /// <summary>
        /// Runs only when DBG_ROTATE_BEAMS is on and el is a FamilyInstance. Angles come from
        /// AngleOnPlaneTo about Z, in the range 0 to 2π; for example, facing (1,0,0) and direction
        /// (0,1,0) give π/2. When rotate180FacingLeftToRight is false, the negated facing is
        /// measured instead.
        /// </summary>
        public static void RotateBeam(Element el, XYZ direction, bool rotate180FacingLeftToRight)
        {
            if (GLOBAL_SETTINGS.DBG_ROTATE_BEAMS && el != null && el is FamilyInstance)
            {
                FamilyInstance fam = el as FamilyInstance;

                BeamCreator.DisallowJoinsRotate(fam);

                if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                    fam.Document.RegenerateDocument();

                double angle = fam.FacingOrientation.AngleOnPlaneTo(direction, XYZ.BasisZ);
                if (rotate180FacingLeftToRight == false)
                {
                    angle = fam.FacingOrientation.Negate().AngleOnPlaneTo(direction, XYZ.BasisZ);
                }

                // Angles at or below 0.001, or equal to 2π, count as already aligned and skip both
                // rotations.
                if (angle > 0.001 && !angle.IsDoublesEqual(2 * Math.PI))
                {
                    var line = fam.GetLocationCurveCurve() as Line;

                    // The first turn uses the location line as the axis.
                    ElementTransformUtils.RotateElement(fam.Document, el.Id, line, angle);

                    if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                        fam.Document.RegenerateDocument();

                    // The angle is measured again after the first turn; if it still exceeds the
                    // tolerance, a second turn is made about an unbound vertical line through the
                    // start point.
                    angle = fam.FacingOrientation.AngleOnPlaneTo(direction, XYZ.BasisZ);
                    if (rotate180FacingLeftToRight == false)
                    {
                        angle = fam.FacingOrientation.Negate().AngleOnPlaneTo(direction, XYZ.BasisZ);
                    }

                    if (angle > 0.001 && !angle.IsDoublesEqual(2 * Math.PI))
                    {
                        line = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(fam.GetLocationCurveCurve(), 0), XYZ.BasisZ);

                        ElementTransformUtils.RotateElement(fam.Document, el.Id, line, angle);

                        if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                            fam.Document.RegenerateDocument();
                    }
                }

                // Joins are restored whether or not any rotation happened.
                BeamCreator.AllowJoinsRotate(fam);

                if (GLOBAL_STATE.IsSteelTool())
                    RefreshSteelElementRotate(fam);
            }
        }

        /// <summary>
        /// Null entries are skipped; a null list throws inside the loop, the exception is caught,
        /// and an empty list is returned.
        /// </summary>
        public static List<ElementId> GetIds(List<FamilyInstance> createdElements)
        {
            List<ElementId> ids = new List<ElementId>();
            try
            {
                foreach (FamilyInstance fi in createdElements)
                {
                    if (fi != null)
                        ids.Add(fi.Id);
                }
            }
            catch { }

            return ids;
        }

        /// <summary>
        /// Without rotateDirection, the wall normal is used, negated when
        /// rotate180FacingLeftToRight is false; an explicit direction is used as given. rotate180
        /// measures from the negated facing. Unlike RotateBeam, this method checks no debug flag
        /// and changes no joins, and its first check skips only angles at or below 0.001.
        /// </summary>
        public static void RotateBeamY(bool rotate180FacingLeftToRight, Wall wall, Element el, bool rotate180 = false, XYZ rotateDirection = null)
        {
            try
            {
                if (el != null && el is FamilyInstance)
                {
                    FamilyInstance fam = el as FamilyInstance;

                    if (rotateDirection == null)
                    {
                        rotateDirection = VectorUtils.GetWallNormal(wall, false);

                        if (rotate180FacingLeftToRight == false)
                            rotateDirection = rotateDirection.Negate();
                    }
                    

                    if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                        fam.Document.RegenerateDocument();

                    double angle;
                    if (rotate180 == false)
                    {
                        angle = fam.FacingOrientation.AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);
                    }
                    else
                        angle = fam.FacingOrientation.Negate().AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);

                    if (angle > 0.001)
                    {
                        var line = fam.GetLocationCurveCurve() as Line;

                        ElementTransformUtils.RotateElement(el.Document, el.Id, line, angle);

                        if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                            fam.Document.RegenerateDocument();

                        if (rotate180 == false)
                        {
                            angle = fam.FacingOrientation.AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);
                        }
                        else
                            angle = fam.FacingOrientation.Negate().AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);

                        if (angle > 0.001 && !angle.IsDoublesEqual(2 * Math.PI))
                        {
                            line = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(fam.GetLocationCurveCurve(), 0), XYZ.BasisZ);

                            ElementTransformUtils.RotateElement(fam.Document, fam.Id, line, angle);

                            if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                                fam.Document.RegenerateDocument();
                        }
                    }

                    if (GLOBAL_STATE.IsSteelTool())
                        RefreshSteelElementRotate(fam);
                }
            }
            catch { }
        }
        /// <summary>
        /// A null segment does nothing; otherwise the call is passed to the overload that works on
        /// the ProfileCurve.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(IProfileCurve segment,int neededCount, Document doc)
        {
            if (segment != null)
            {
                var profCurve = segment.ProfileCurve;
                RemoveAddSegmentFramingBeams(profCurve, neededCount, doc);
            }

        }

        /// <summary>
        /// Trims or pads FramingBeams to exactly neededCount; neededCount must not be negative. For
        /// example, with 5 beams and neededCount 3, entries 3 and 4 have RemoveAll called and then
        /// RemoveRange(3, 2) drops them; with 1 beam and neededCount 3, AddEmptyFramingBeam runs
        /// twice.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(ProfileCurve segmentProfileCurve, int neededCount, Document doc)
        {
                if (segmentProfileCurve.FramingBeamsMngr.FramingBeams == null)
                {
                    segmentProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                }

                if (segmentProfileCurve.FramingBeamsMngr.FramingBeams.Count > neededCount)
                {
                    // Each surplus beam removes its model elements before its list entry is
                    // dropped, and the list is not changed inside this loop.
                    for (int i = neededCount; i < (segmentProfileCurve.FramingBeamsMngr.FramingBeams.Count); i++)
                    {
                        segmentProfileCurve.FramingBeamsMngr.FramingBeams[i].RemoveAll(doc);
                    }

                    segmentProfileCurve.FramingBeamsMngr.FramingBeams.RemoveRange(neededCount,
                        segmentProfileCurve.FramingBeamsMngr.FramingBeams.Count - neededCount);
                }
                else if (segmentProfileCurve.FramingBeamsMngr.FramingBeams.Count < neededCount)
                {
                    for (int i = segmentProfileCurve.FramingBeamsMngr.FramingBeams.Count; i < neededCount; i++)
                    {
                        segmentProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
                    }
                }
        }

        /// <summary>
        /// Returns 1 only when end 1 is strictly nearer to the point, so ties give 0. For a line
        /// from (0,0,0) to (10,0,0), the point (6,0,0) gives distances 6 and 4 and returns 1, while
        /// (5,0,0) is a tie and returns 0.
        /// </summary>
        public static int GetLocationCurveEndFromPoint(Curve locationCurve, XYZ point)
        {
            double endPoint0Distance = CurveUtils.GetEndPoint(locationCurve, 0).DistanceTo(point);
            double endPoint1Distance = CurveUtils.GetEndPoint(locationCurve, 1).DistanceTo(point);

            if (endPoint1Distance < endPoint0Distance)
                return 1;
            else
                return 0;
        }
    }

}
