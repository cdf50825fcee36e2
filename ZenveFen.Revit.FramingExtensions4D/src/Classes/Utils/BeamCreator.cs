/*
 * Creates structural framing instances in Revit and writes the parameters that place, orient and
 * trim them. CreateBeam places an instance and then sets its level, end elevations, stud info,
 * justification and cleared end markers. SetRoofSlope and the start/end helpers find a
 * TotalFrame's plate segments and the member joined at each end. They derive signed slopes from
 * the frame vectors and write flange, tf, offsets and extension. GLOBAL_SETTINGS, GLOBAL_STATE and
 * the static flags at the end of the class steer these paths. Most writers swallow exceptions, so
 * a failure only stops the rest of that call.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.CreateElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Utilities;
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Document = Autodesk.Revit.DB.Document;
using CreateBeamSettings = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame.CreateBeamSettings;
using BraceAddPossiton = ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BeamCreator
    {
        /// <summary>
        /// Resolves the profile curve to a placed member and hands it to the instance overload
        /// below. The vector is then compared with that member's facing to choose between its two
        /// offset parameters.
        /// </summary>
        public static double GetFaceOrCutOffset(ProfileCurve pfJoinsTo, Document doc, XYZ vecToBeam)
        {
            try
            {
                // Only the first beam of the profile is used. Any failure, including an empty
                // list, gives 0.
                var joinsTo = pfJoinsTo.GetAllBeams(doc, true).FirstOrDefault();
                return GetFaceOrCutOffset(joinsTo, vecToBeam);
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Picks the joined member's cut or face offset by the side test in
        /// IsJoiningToCutOffsetSide. A null beam throws inside that test, and the catch turns it
        /// into 0, so callers never see an exception from here.
        /// </summary>
        public static double GetFaceOrCutOffset(FamilyInstance beam, XYZ vecToBeam)
        {
            try
            {
                // The cut offset is used on the facing side and the face offset on the other side.
                // Both fall back to B/2 when the parameter is zero.
                if (IsJoiningToCutOffsetSide(beam, vecToBeam))
                {
                    return GetCutOffset(beam);
                }
                else
                {
                    return GetFaceOffset(beam);
                }
            }
            catch
            {
            }
            return 0;
        }

        public static double GetFlange(FamilyInstance beam, XYZ vecToBeam)
        {
            try
            {
                // A null beam skips the whole test and the method returns 0, not B or H.
                if (beam != null)
                {
                    // The plane passes through the origin with the beam's facing as its normal. A
                    // hit means the direction crosses the facing plane, so B is returned,
                    // otherwise H.
                    var plane = PlaneUtils.NewPlane(beam.FacingOrientation, XYZ.Zero);

                    // The bound line runs 9999 units each way along vecToBeam, starting from (1,
                    // 0, 0) rather than the origin, so it does not lie inside the facing plane. It
                    // misses the plane when vecToBeam is perpendicular to the facing. For example,
                    // with facing (1, 0, 0) and vecToBeam (0, 1, 0) the line stays at X = 1 and H
                    // is returned. With vecToBeam (1, 0, 0) it crosses X = 0 and B is returned.
                    var ptDir = new XYZ(1, 0, 0);
                    var vec = LineUtils.NewLineBound(ptDir + vecToBeam.Negate() * 9999, ptDir + vecToBeam * 9999);
                    var pt = IntersectionUtils.LinePlaneIntersection(plane, vec);
                    if (pt != null)
                    {
                        return FramingBeamUtils.GetB(beam);
                    }
                    else
                    {
                        return FramingBeamUtils.GetH(beam);
                    }
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// A positive dot product means the incoming direction points along the joined beam's
        /// facing, which is the cut-offset side. Zero counts as the face side.
        /// </summary>
        public static bool IsJoiningToCutOffsetSide(FamilyInstance beam, XYZ vecToBeam)
        {
            // For example, facing (0, 1, 0) with vecToBeam (0, -1, 0) gives a dot product of -1,
            // the face side. Facing (0, 1, 0) with (0.6, 0.8, 0) gives 0.8, the cut-offset side.
            var dot = vecToBeam.DotProduct(beam.FacingOrientation);
            return dot > 0;
        }

        /// <summary>
        /// Places one framing instance along curve on level l and writes the parameters every new
        /// member needs. The level is set before the elevations, and the location curve is set
        /// before the regeneration that precedes the elevation writes. A null result from placement
        /// skips every parameter step, but join disallowing and the final regeneration still run
        /// and null is returned.
        /// </summary>
        public static FamilyInstance CreateBeam(CreateBeamSettings settings, string wallUID, Document doc, FamilySymbol fs, Level l, Curve curve, bool disallowJoins, bool isProfileBeam = false, string openingUID = "", bool setExtended = false)
        {
            FamilyInstance beam = null;

            var curveIsLine = true;
            // The curve is treated as a line (stud-like) when an opening UID is given, or when
            // both ends coincide in plan within 0.01 in X and Y, which means the curve is
            // vertical. Any other curve goes through the top/bottom insert branch.
            if (string.IsNullOrWhiteSpace(openingUID))
            {
                var startPoint = curve.GetEndPoint(0);
                var endPoint = curve.GetEndPoint(1);

                // The 0.01 tolerance is in Revit internal units (feet). For example, ends at
                // (2.000, 5.000) and (2.004, 5.000) count as coincident in plan, so the curve
                // takes the stud branch.
                bool isXSameStartEnd = Math.Abs(startPoint.X - endPoint.X) < 0.01;
                bool isYSameStartEnd = Math.Abs(startPoint.Y - endPoint.Y) < 0.01;
                if (!(isXSameStartEnd && isYSameStartEnd))
                {
                    curveIsLine = false;
                }
            }
            if (curveIsLine)
            {
                // When this flag is set, the instance is placed at the start point only, and its
                // location curve is assigned afterwards (see the second check of the same flag
                // below).
                if (GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD)
                {
                    // Point placement creates the instance without its final curve. The curve is
                    // assigned after the reference level has been set.
                    beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve.GetEndPoint(0), fs, l, GLOBAL_SETTINGS.STRUCTURAL_TYPE);
                }
                else
                {
                    // The curve overload places the instance along the curve directly, so no later
                    // curve assignment is needed.
                    beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve, fs, l, GLOBAL_SETTINGS.STRUCTURAL_TYPE);
                }
            }
            else
            {
                if (GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM)
                {
                    beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve.GetEndPoint(0), fs, l, GLOBAL_SETTINGS.STRUCTURAL_TYPE);
                }
                else
                {
                    // The same two placement choices as for studs, governed by the separate
                    // top/bottom switch.
                    beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve, fs, l, GLOBAL_SETTINGS.STRUCTURAL_TYPE);
                }
            }
            // Everything in this block reads or writes the new instance, so it runs only when
            // placement succeeded.
            if (beam != null)
            {
                // The reference level is set before the elevations below, because the start and
                // end elevations are measured from this level.
                SetReferenceLevel(beam, l);
                // The flag that placed the instance at a point (the stud flag for a vertical
                // curve, the top/bottom flag for any other) has its location curve set here.
                if (curveIsLine ? GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD : GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM)
                {
                    // If the location is not a curve, lc is null and the assignment throws. This
                    // method has no catch, so that exception reaches the caller.
                    var lc = beam.Location as LocationCurve;
                    lc.Curve = curve;
                }
                // The regeneration lets the location and level changes settle before the end
                // elevations are computed.
                if (!OPTIMIZING)
                {
                    // OPTIMIZING starts as true, so this regeneration runs only when some caller
                    // has cleared the flag.
                    DocumentRefreshUtils.RegenerateDocument(beam.Document);
                }
                // Writes each end elevation relative to the level. For example, an end at Z = 12.5
                // on a level at 10.0 gets 2.5.
                SetReferenceLevelOffsets(beam, l, curve);
                Classes.DataClasses.StudInfo.PersistOn(beam, wallUID, openingUID);
                // Justification is written before any 90° rotation below.
                // SetSectionRotationParameter writes the Z justification again after rotating, so
                // the top/bottom choice follows the final rotation.
                SetCenterParameters(beam, settings.ZJusztification);
                // Clears roof slope and the start/end plate markers, so a new instance never
                // carries values over from its type or an earlier state.
                FixCachedParameterValues(beam);
                // No frame direction is passed, so the vertical-member exception in
                // Set90DegreeRotationForBeam never applies here. Every profile beam in a wall
                // frame gets the 90° section rotation.
                if (isProfileBeam && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                {
                    Set90DegreeRotationForBeam(beam, settings);
                }
                // setExtended defaults to false, so both ends of a new instance end up not
                // extended unless the caller asks otherwise.
                SetExtended(beam, setExtended);
            }
            // This runs even when creation returned null. DisallowJoins ignores null.
            if (disallowJoins)
            {
                DisallowJoins(beam);
            }
            // The regeneration is skipped when the optimisation flag batches regenerations
            // elsewhere.
            if (!GLOBAL_SETTINGS.OPTIMIZATION_REGENERATE)
            {
                DocumentRefreshUtils.RegenerateDocument(doc);
            }
            return beam;
        }

        /// <summary>
        /// Called once per created instance, right after justification, so stale slope and
        /// plate-marker values are cleared before any rotation or extension is applied.
        /// </summary>
        private static void FixCachedParameterValues(FamilyInstance beam)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, 0);
            // A null frame and segment make SetFmEnd and SetFmStart write a plate count of 0 and
            // an extension distance of 0 as well as the false markers.
            SetFmEnd(beam, false, null, null);
            SetFmStart(beam, false, null, null);
        }

        /// <summary>
        /// Sets the extension flag of both ends through the instance's ExtensionUtility. End index
        /// 0 is the start and 1 is the end. A null instance or one without the utility is left
        /// alone, the global switch can turn the call off, and any exception is swallowed.
        /// </summary>
        public static void SetExtended(this FamilyInstance beam, bool extended)
        {
            try
            {
                if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SET_EXTENDED)
                {
                    if (beam?.ExtensionUtility != null)
                    {
                        // The value is compared first, so unchanged ends are not written.
                        if (beam.ExtensionUtility.get_Extended(0) != extended)
                        {
                            beam.ExtensionUtility.set_Extended(0, extended);
                        }
                        if (beam.ExtensionUtility.get_Extended(1) != extended)
                        {
                            beam.ExtensionUtility.set_Extended(1, extended);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Single-end variant; end is 0 for the start and 1 for the end. An invalid index throws
        /// inside and is ignored.
        /// </summary>
        public static void SetExtended(this FamilyInstance beam, int end, bool extended)
        {
            try
            {
                if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SET_EXTENDED)
                {
                    if (beam?.ExtensionUtility != null)
                    {
                        if (beam.ExtensionUtility.get_Extended(end) != extended)
                        {
                            beam.ExtensionUtility.set_Extended(end, extended);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static void SetReferenceLevelOffsets(FamilyInstance beam, Level beamLevel, Curve curve)
        {
            try
            {
                // A missing elevation parameter is null, and calling Set on it throws. The catch
                // then ends the method, so a failure on the start also leaves the end elevation
                // unwritten.
                var parameterStart = beam.GetParameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION);
                var parameterEnd = beam.GetParameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION);
                var pt1 = curve.GetEndPoint(0);
                var pt2 = curve.GetEndPoint(1);
                // ProjectElevation is the level height in project coordinates, the same frame as
                // the curve's Z values.
                parameterStart.Set(pt1.Z - beamLevel.ProjectElevation);
                parameterEnd.Set(pt2.Z - beamLevel.ProjectElevation);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works on any element. A null element or level, or a missing or read-only parameter,
        /// leaves the element unchanged.
        /// </summary>
        public static void SetReferenceLevel(Element beam, Level level)
        {
            try
            {
                if (beam != null && level != null)
                {
                    var parameter = beam.GetParameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                    // The value is written only when it differs, so unchanged elements are not
                    // modified.
                    if (parameter != null && !parameter.IsReadOnly)
                    {
                        var isAlreadyThisLevel = parameter.AsElementId() == level.Id;
                        if (!isAlreadyThisLevel)
                        {
                            parameter.SetParameterValue(level.Id);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The order is justification first, then the optional extension flags, then the analytical
        /// model flag. A null setExtended leaves the ends untouched, and a non-instance element
        /// becomes null in the cast, which SetExtended ignores.
        /// </summary>
        public static void SetCenterAndOtherCommonParameters(this Element element, CreateBeamSettings settings, bool? setExtended = null, bool? enableAnalytical = null)
        {
            SetCenterParameters(element, settings.ZJusztification);

            if (setExtended != null)
            {
                SetExtended(element as FamilyInstance, setExtended.Value);
            }

            // Wood frames get the analytical model by default and other frame types lose it. An
            // explicit enableAnalytical overrides that default, and the element's own opt-out in
            // SetAnalyticalModelParameter overrides both.
            var setAnalytical = settings.FrameType == ConfigurationType.Wood;
            if (enableAnalytical != null)
            {
                setAnalytical = enableAnalytical.Value;
            }
            SetAnalyticalModelParameter(element, setAnalytical);
        }

        /// <summary>
        /// Writes seven values: four justification codes, the Y offset, the Z justification and the
        /// Z offset. Both offsets are reset to 0, so only the justification choices place the
        /// section. An exception on any write stops the later ones, and the global switch skips
        /// them all.
        /// </summary>
        public static void SetCenterParameters(Element el, ZJustification zJustificationSetting)
        {
            try
            {
                if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_CENTER_PARAMETRS)
                {
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.BEAM_H_JUSTIFICATION, 1);
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.BEAM_V_JUSTIFICATION, 0);
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.YZ_JUSTIFICATION, 0);
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.Y_JUSTIFICATION, 2);
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.Y_OFFSET_VALUE, 0);
                    SetZJustification(el, zJustificationSetting);
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.Z_OFFSET_VALUE, 0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// HostObjectProfileInLayer.IS_TOP_JUSTIFICATION is a static switch. When it is off, the
        /// value from CreateBeamSettings is written unchanged, whatever the rotation.
        /// </summary>
        private static void SetZJustification(Element el, ZJustification zJustificationSetting)
        {
            if (HostObjectProfileInLayer.IS_TOP_JUSTIFICATION)
            {
                // With top justification, a beam rotated 180° uses bottom, since its section is
                // flipped.
                if (GetSectionRotation(el).IsDoublesEqual(Math.PI))
                {
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.Z_JUSTIFICATION, (int)ZJustification.Bottom);
                }
                else
                {
                    FramingParameterUtils.SetParameterValue(el, BuiltInParameter.Z_JUSTIFICATION, (int)ZJustification.Top);
                }
            }
            else
            {
                FramingParameterUtils.SetParameterValue(el, BuiltInParameter.Z_JUSTIFICATION, (int)zJustificationSetting);
            }
        }

        /// <summary>
        /// A member counts as locked when its lock parameter is true or the element is pinned. The
        /// null check guards only the Pinned read.
        /// </summary>
        internal static bool IsBeamLocked(this Element beam)
        {
            return FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, GLOBAL_PARAMETERS.LOCK_POSITION) || (beam != null && beam.Pinned);
        }

        public static void Set90DegreeRotationForBeam(Element el, CreateBeamSettings settings, XYZ frameDirection = null)
        {
            if (el != null && el is FamilyInstance)
            {
                var fi = el as FamilyInstance;
                var lc = fi.GetLocationCurve();
                var vec = lc.GetVectorOfCurve();
                if (vec.IsAlmostEqualTo(XYZ.BasisZ) || vec.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                {
                    if (frameDirection != null)
                    {
                        if (vec.IsAlmostEqualTo(XYZ.BasisZ))
                        {
                            // A downward member uses the negated direction, so both orientations
                            // end up facing the same way.
                            CommonTypeInfoBase.RotateBeamRevit(settings, fi, frameDirection, false, null);
                        }
                        else
                        {
                            CommonTypeInfoBase.RotateBeamRevit(settings, fi, frameDirection.Negate(), false, null);
                        }
                        return;
                    }
                }
                // Vertical members with a frame direction are rotated toward that direction
                // instead. Everything else gets a 90° section rotation.
                SetSectionRotationParameter(fi, Math.PI / 2, settings);
            }
        }

        /// <summary>
        /// Applies π/2 without the vertical check, so vertical members are rotated too, and no
        /// frame direction is involved.
        /// </summary>
        public static void Set90DegreeRotationForBeamNoChecking(Element el, CreateBeamSettings settings)
        {
            if (el != null && el is FamilyInstance)
            {
                SetSectionRotationParameter(el, Math.PI / 2, settings);
            }
        }

        /// <summary>
        /// Applies -π/2 to any family instance, vertical or not. A non-instance element is left
        /// unchanged.
        /// </summary>
        public static void SetMinus90DegreeRotationForBeam(Element el, CreateBeamSettings settings)
        {
            if (el != null && el is FamilyInstance)
            {
                SetSectionRotationParameter(el, -Math.PI / 2, settings);
                return;
            }
        }
        /// <summary>
        /// Resets section rotation to 0 for non-vertical members. FlipRotationForBeamByParameter
        /// uses it to undo a 180° rotation.
        /// </summary>
        public static void Set0DegreeRotationForBeam(Element el, CreateBeamSettings settings)
        {
            var fi = el as FamilyInstance;
            if(el != null)
            {
                var lc = fi.GetLocationCurve();
                var vec = lc.GetVectorOfCurve();
                // Vertical members keep their rotation, because section rotation on a vertical
                // member is not changed here.
                if (vec.IsAlmostEqualTo(XYZ.BasisZ) || vec.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                {
                    return;
                }
                SetSectionRotationParameter(fi, 0, settings);
            }
        }
        /// <summary>
        /// value is in radians, as the π-based callers show. When the global switch is on, both the
        /// rotation write and the justification update are skipped.
        /// </summary>
        public static void SetSectionRotationParameter(Element fi, double value, CreateBeamSettings settings)
        {
            if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SECTION_ROTATION_PARAMETER)
            {
                try
                {
                    FramingParameterUtils.SetParameterValue(fi, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, value);
                    // Justification depends on the rotation (see SetZJustification), so it is
                    // reapplied after every rotation change.
                    SetZJustification(fi, settings.ZJusztification);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the stored section rotation in radians. The justification and flip logic compare
        /// this value with π.
        /// </summary>
        public static double GetSectionRotation(Element element)
        {
            return element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
        }

        /// <summary>
        /// For example, a member at π/2 goes to π, and a member at π goes back to 0. Vertical
        /// members stay unchanged in both directions, because both setters return early for them.
        /// </summary>
        public static void FlipRotationForBeamByParameter(Element el, CreateBeamSettings settings)
        {
            try
            {
                // Anything not at 180° goes to 180°. Only an exact 180° returns to 0. An exception
                // also forces 180°.
                if (GetSectionRotation(el).IsDoublesEqual(Math.PI))
                {
                    Set0DegreeRotationForBeam(el, settings);
                }
                else
                {
                    Set180DegreeRotationForBeam(el, settings);
                }
            }
            catch
            {
                Set180DegreeRotationForBeam(el, settings);
            }
        }

        /// <summary>
        /// Compares the absolute value, so both 3.14159 and -3.14159 count as 180°.
        /// </summary>
        public static bool Is180OrMinus180SectionRotation(Element el)
        {
            return Math.Abs(GetSectionRotation(el)).IsDoublesEqual(Math.PI);
        }

        /// <summary>
        /// Vertical members keep their current rotation. All other family instances get π, which
        /// flips the Z justification through SetSectionRotationParameter.
        /// </summary>
        public static void Set180DegreeRotationForBeam(Element el, CreateBeamSettings settings)
        {
            if (el != null && el is FamilyInstance)
            {
                var fi = el as FamilyInstance;
                var lc = fi.GetLocationCurve();
                var vec = lc.GetVectorOfCurve();
                if (vec.IsAlmostEqualTo(XYZ.BasisZ) || vec.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                {
                    return;
                }
                SetSectionRotationParameter(el, Math.PI, settings);
            }
        }

        /// <summary>
        /// Writes roofAngle to the roof slope parameter and returns it unchanged, even when the
        /// write failed. The top variant writes every time, while the bottom variant writes only
        /// when the value differs.
        /// </summary>
        internal static double SetAngle(this Element beam, double roofAngle, bool bottom = false)
        {
            try
            {
                if (!bottom)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, roofAngle);
                }
                else
                {
                    // For bottom use, the write is skipped when the value is already equal.
                    if (FramingParameterUtils.GetParameterValueAsDoubleNotNullable(beam, GLOBAL_PARAMETERS.ROOF_SLOPE).IsDoublesEqual(roofAngle) == false)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, roofAngle);
                    }
                }
            }
            catch
            {
            }
            return roofAngle;
        }
        /// <summary>
        /// Measures the slope from the element's own location curve with rotate-by-slope on, and
        /// writes it as the element's roof slope. A null element writes 0.
        /// </summary>
        public static void SetSlope(Element element, FrameVectors fv)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.ROOF_SLOPE, GetSlope(element, fv, true));
        }

        internal static void SetRoofSlope(this Element beam, VerticalFrameSegment segment, TotalFrame frame, ExtendEndsData extendEndsSettings, bool attacesToBottom, bool attachesToTop = true, ProfileSegment externalElementConnectingOnTop = null, ProfileSegment externalElementConnectingOnBottom = null, bool setTopBottomSlopeWithMinusSign = false, bool miterEnds = false, bool useEnzap = true, bool isCripple = false, bool forceAndRemoveRoofSlope = false, bool dontSetXYProjectionStartAndEnd = false, ProfileSegment topChordConnectionFromHere = null, ProfileSegment topChordConnectionFromOpposite = null, bool isRotate90 = false)
        {
            try
            {
                // The XY projections (the _SF slopes) keep their values when asked; a chord connecting on top stands for the top element;
                // a beam rotated by 90 takes its slopes with the minus sign; a cripple, or a forced call, takes no attached roof slope.
                var projections = dontSetXYProjectionStartAndEnd ? new[] { GLOBAL_PARAMETERS.SLOPE_START_ON_Z_PLANE, GLOBAL_PARAMETERS.SLOPE_END_ON_Z_PLANE }.Select(x => Tuple.Create(x, FramingParameterUtils.GetParameterValueAsDoubleNotNullable(beam, x))).ToArray() : new Tuple<string, double>[0];
                // The top element is chosen in this order: a top chord from here, then a top chord
                // from the opposite side, then the external top element. The first non-null one
                // replaces the frame's own top segment inside the main overload.
                SetRoofSlope(beam, frame, extendEndsSettings, attacesToBottom, segment.BottomUID, attachesToTop, segment.TopUID, topChordConnectionFromHere ?? topChordConnectionFromOpposite ?? externalElementConnectingOnTop, externalElementConnectingOnBottom, setTopBottomSlopeWithMinusSign || isRotate90, miterEnds, useEnzap);
                // The saved values are written back after SetRoofSlope, which undoes any change it
                // made to them. When nothing was saved, the array is empty and nothing is written.
                foreach (var projection in projections)
                {
                    FramingParameterUtils.SetParameterValue(beam, projection.Item1, projection.Item2);
                }
                if (isCripple || forceAndRemoveRoofSlope)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE2, 0);
                }
            }
            catch
            {
            }
        }

        internal static void SetRoofSlope(this Element beam, TotalFrame frame, ExtendEndsData extendEndsSettings, bool attacesToBottom, string bottomUid, bool attachesToTop = true, string topUid = "", ProfileSegment externalElementConnectingOnTop = null, ProfileSegment externalElementConnectingOnBottom = null, bool setTopBottomSlopeWithMinusSign = false, bool miterEnds = false, bool useNewDetection = true)
        {
            try
            {
                // Defaults replace a null settings object, so ExtendStart and ExtendEnd can be
                // read below without further checks.
                if (extendEndsSettings == null)
                {
                    extendEndsSettings = ExtendEndsData.GetDefault();
                }
                ProfileSegment topProfileSegment = null;
                ProfileSegment bottomProfileSegment = null;
                bool topIsCreated = false;
                if (attachesToTop)
                {
                    // The frame lookup by topUid runs even when an external element will replace
                    // its result.
                    topProfileSegment = frame.SearchTopProfileSegment(topUid);
                    // An external element, when given, overrides the frame's own top or bottom
                    // segment.
                    if (externalElementConnectingOnTop != null)
                    {
                        topProfileSegment = externalElementConnectingOnTop;
                    }
                    if (topProfileSegment != null)
                    {
                        // The attached roof slope is written only on the top side. The bottom
                        // branch has no matching call.
                        SetAttachedRoofSlope(beam, topProfileSegment, frame);
                        SetTopSlopeMetal(beam, topProfileSegment, frame, extendEndsSettings.ExtendEnd, setTopBottomSlopeWithMinusSign, miterEnds, useNewDetection);
                        topIsCreated = true;
                    }
                }
                bool bottomIsCreated = false;
                if (attacesToBottom)
                {
                    bottomProfileSegment = frame.SearchBottomProfileSegment(bottomUid);
                    if (externalElementConnectingOnBottom != null)
                    {
                        bottomProfileSegment = externalElementConnectingOnBottom;
                    }
                    if (bottomProfileSegment != null)
                    {
                        // This passes true for new detection whatever useNewDetection says, so
                        // only the top side honours that argument.
                        SetBottomSlopeMetal(beam, bottomProfileSegment, frame, extendEndsSettings.ExtendStart, setTopBottomSlopeWithMinusSign, miterEnds, true);
                        bottomIsCreated = true;
                    }
                }

                // The end/start markers reflect whether a plate was actually found, not only
                // whether attachment was requested.
                SetFmEnd(beam, topIsCreated, frame, topProfileSegment);
                SetFmStart(beam, bottomIsCreated, frame, bottomProfileSegment);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes the start marker, the number of bottom plates at the start, and the distance the
        /// start extends. The marker write sits outside the try, so it is kept even when the plate
        /// lookup throws and the count and distance are left unwritten.
        /// </summary>
        public static void SetFmStart(Element beam, bool value, TotalFrame frame, ProfileSegment connectedPlateSegment, bool setCorrectPlateCount = false)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.FM_START, value);
            try
            {
                int bottomPlateCount = 0;
                if (frame != null)
                {
                    // Without a frame, the count stays 0 and so does the extension distance.
                    bottomPlateCount = PlateFrameExtensionUtils.GetBottomPlateCount(frame, connectedPlateSegment);
                }
                // A false marker zeroes the plate count unless the caller asks for the real count,
                // as plates do for their far end.
                if (!value)
                {
                    if (setCorrectPlateCount == false)
                    {
                        bottomPlateCount = 0;
                    }
                }
                SetFmStartNumber(beam, bottomPlateCount);
                var extendDistance = 0.0;
                // The extension distance is looked up only when plates exist. Otherwise it is 0.
                if (bottomPlateCount != 0)
                {
                    extendDistance = PlateFrameExtensionUtils.GetBottomPlateExtendDistanceFromLastConnectableCenterToBottom(frame, connectedPlateSegment);
                }
                // A count of 0 always writes a distance of 0, which overwrites any earlier value.
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ExtendStartDistance, extendDistance);
            }
            catch
            {
            }

        }
        private static void SetFmStartNumber(Element beam, int bottomPlateCount)
        {
            FramingParameterUtils.SetParameterValue(beam, "FM Start Number", bottomPlateCount);
        }

        /// <summary>
        /// This writes the top-plate count into the start number.
        /// </summary>
        public static void SetFmStartNumber(Element beam, TotalFrame frame, ProfileSegment connectedPlateSegment)
        {
            var topPlateCount = PlateFrameExtensionUtils.GetTopPlateCount(frame, connectedPlateSegment);
            SetFmStartNumber(beam, topPlateCount);
        }
        /// <summary>
        /// Top-end counterpart of SetFmStart. It writes the end marker, the top plate count and the
        /// end extension distance. As on the start, the marker is written before the try and
        /// survives a failed count lookup.
        /// </summary>
        public static void SetFmEnd(Element beam, bool value, TotalFrame frame, ProfileSegment connectedPlateSegment, bool setCorrectPlateCount = false)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.FM_END, value);
            try
            {
                int topPlateCount = 0;
                if (frame != null)
                {
                    topPlateCount = PlateFrameExtensionUtils.GetTopPlateCount(frame, connectedPlateSegment);
                    // The zeroing applies only with a frame. Without a frame the count is already
                    // 0.
                    if (!value)
                    {
                        if (setCorrectPlateCount == false)
                        {
                            topPlateCount = 0;
                        }
                    }
                }
                SetFmEndNumber(beam, topPlateCount);
                var extendDistance = 0.0;
                if (topPlateCount != 0)
                {
                    extendDistance = PlateFrameExtensionUtils.GetTopPlateExtendDistanceFromLastConnectableCenterToTop(frame, connectedPlateSegment);
                }
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ExtendEndDistance, extendDistance);
            }
            catch
            {
            }
        }
        private static void SetFmEndNumber(Element beam, int topPlateCount)
        {
            FramingParameterUtils.SetParameterValue(beam, "FM End Number", topPlateCount);
        }

        /// <summary>
        /// Counterpart of the frame overload of SetFmStartNumber. Here the top-plate count goes
        /// into the end number.
        /// </summary>
        public static void SetFmEndNumber(Element beam, TotalFrame frame, ProfileSegment connectedPlateSegment)
        {
            var topPlateCount = PlateFrameExtensionUtils.GetTopPlateCount(frame, connectedPlateSegment);
            SetFmEndNumber(beam, topPlateCount);
        }
        internal static void SetAttachedRoofSlope(Element beam, ProfileSegment top, TotalFrame totalWallFrame)
        {
            try
            {
                // A null top segment leaves the parameter as it was rather than writing 0.
                if (top != null)
                {
                    // The attached-roof slope is copied only when the host's exterior/interior
                    // function matches its enabled setting. Otherwise it is set to 0.
                    var wallTypes = totalWallFrame.CommonWallFrameInfo.WallTypeFunction == WallFunction.Exterior && totalWallFrame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostTopIsAttachedExteriorWall;
                    var isDoor = totalWallFrame.CommonWallFrameInfo.WallTypeFunction == WallFunction.Interior && totalWallFrame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostTopIsAttachedInteriorWall;
                    if (wallTypes || isDoor)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE2, top.RoofSlope);
                    }
                    else
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE2, 0);
                    }
                }
            }
            catch
            {
            }
        }

        private static void SetTopSlopeMetal(Element beam, ProfileSegment joinsToTop, TotalFrame frame, ExtendEndType extendEndType, bool setTopBottomSlopeWithMinusSign = false, bool miterEnds = false, bool useNewDetection = true)
        {
            try
            {
                if (joinsToTop != null)
                {
                    // The frame decides rotate-by-slope for this top segment. That choice drives
                    // both the face cutting angle and the slope sign logic below.
                    var rotateBySlope = frame.IsTopRotateBySlope(joinsToTop);
                    SetSlopeToTopFace(beam, frame, joinsToTop, rotateBySlope);
                    SetTopSlope(beam, joinsToTop.ProfileCurve.GetVector(), frame.CommonWallFrameInfo.FrameV, rotateBySlope, setTopBottomSlopeWithMinusSign, miterEnds, useNewDetection);

                    // The joined element is searched at the beam end point (index 1). The bottom
                    // uses index 0.
                    var fi = TrimmerConnectionAnalyzer.GetConnectsToElement(beam.Document, joinsToTop, beam.GetLocationCurve().GetEndPoint(1));

                    // fi may be null. The offset, cut offset and extension setters then write 0,
                    // while the tf write throws inside its own catch.
                    BeamEndExtendService.SetEndExtended(beam, fi, extendEndType, frame.CommonWallFrameInfo.FrameV.Normal);
                    SetEndTF(beam, fi);
                    SetEndOffset(beam, fi);
                    SetEndCutOffset(beam, fi);
                    SetEndExtension(beam, fi);
                    // The top flange comes from the last connectable top-plate element, not from
                    // the element found at the end point.
                    var beamCompBuild = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, joinsToTop, beam?.Document, true);
                    SetTopFlange(beam, beamCompBuild);
                }
            }
            catch
            {
            }
        }


        public static void SetTopSlopeFromElementOnTop(this Element beam, Element connectsToElement, TotalFrame frame, FrameVectorBase fv, bool makeDirectionLeftToRight = false, bool setTopBottomSlopeWithMinusSign = false)
        {
            if (connectsToElement != null)
            {
                var lc = connectsToElement.GetLocationCurveCurve();
                var vec = lc.GetVectorOfCurve();
                // makeDirectionLeftToRight turns the element direction so it points along the
                // frame's left-to-right axis. The slope sign then does not depend on the direction
                // in which the element was drawn.
                if (makeDirectionLeftToRight)
                {
                    var vecIsInOtherVecSide = vec.IsVectorPointingToSide(fv.LeftToRight);
                    if (vecIsInOtherVecSide == false)
                    {
                        vec = vec.Negate();
                    }
                }
                // Rotate-by-slope comes from the frame's top or bottom setting when the element is
                // a top or bottom stud, and is true for anything else.
                var rotateBySlope = GetRotateBySlopeByElement(connectsToElement, frame);
                // An arc has no single direction. Its vector is projected onto the frame plane and
                // always treated as rotated by slope.
                if (lc is Arc)
                {
                    SetTopSlope(beam, vec.GetVectorOnPlane(fv.Normal.NewPlane(XYZ.Zero)), fv, true, setTopBottomSlopeWithMinusSign);
                }
                else
                {
                    SetTopSlope(beam, vec, fv, rotateBySlope, setTopBottomSlopeWithMinusSign);
                }
            }
        }



        public static void SetTopSlope(Element beam, XYZ vecOfElement, FrameVectorBase fv, bool rotateBySlope = true, bool setTopBottomSlopeWithMinusSign = false, bool miterEnds = false, bool useNewDetection = true)
        {
            if (vecOfElement != null)
            {
                // Both angles start from GetSlope and GetSlopeOnZPlane. The branches below change
                // only their signs, or, when mitering, the magnitude of the main angle.
                var angle = GetSlope(vecOfElement, fv, rotateBySlope);
                var angleOnZPlane = GetSlopeOnZPlane(vecOfElement, fv, rotateBySlope);
                var isCalculated = false;
                try
                {
                    // The new detection applies only when the beam's facing is not parallel to
                    // left-to-right. The sign then comes from which side of 90° the element
                    // direction lies, measured around the facing, and the magnitude is unchanged.
                    if (NewDetectionOfTopBottomCutSlopes && useNewDetection)
                    {
                        var facingIsDifirentThanLeftToRight = !(beam as FamilyInstance).FacingOrientation.IsVectorsEqualAnySide(fv.LeftToRight);
                        if (facingIsDifirentThanLeftToRight)
                        {
                            var angleBetweenFacingAndEndVec = fv.LeftToRight.AngleOnPlaneTo(vecOfElement, (beam as FamilyInstance).FacingOrientation);
                            // For example, an angle of 2.0 rad from left-to-right, measured around
                            // the facing, gives positive slopes, and 1.2 rad gives negative ones.
                            // Exactly π/2 counts as not more, so it gives negative slopes.
                            if (angleBetweenFacingAndEndVec.IsMoreAndNotEqual(Math.PI / 2))
                            {
                                angle = Math.Abs(angle);
                                angleOnZPlane = Math.Abs(angleOnZPlane);
                            }
                            else
                            {
                                angle = -Math.Abs(angle);
                                angleOnZPlane = -Math.Abs(angleOnZPlane);
                            }
                            SetTopSlope(beam, angle, angleOnZPlane);
                            isCalculated = true;
                        }
                    }
                }
                catch
                {
                }
                // Fallback path: the sign is flipped for forced minus or a flipped facing, and
                // mitering applies only here. The new-detection path never miters.
                if (isCalculated == false)
                {
                    if (setTopBottomSlopeWithMinusSign || (beam as FamilyInstance).IsFacingFliped())
                    {
                        angle = -angle;
                        angleOnZPlane = -angleOnZPlane;
                    }
                    if (miterEnds)
                    {
                        angle = GetMiterSlopeWithVertical(angle);
                    }
                    SetTopSlope(beam, angle, angleOnZPlane);
                }
                // The rim slope uses the raw element direction, independent of the sign handling
                // above.
                SetEndRimSlope(beam, vecOfElement.SlopeAngle());
            }
            else
            {
                // A null direction resets both the slope and the rim slope to zero.
                SetTopSlope(beam, 0);
                SetEndRimSlope(beam, 0);
            }
        }
        public static void SetTopSlope(Element beam, double angle, double? angleOnZPlane = null)
        {
            // When the top slope parameter is missing, the value goes to the end-slope parameter
            // instead, with -90° stored as +90°.
            if (!FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_TOP, angle))
            {
                // For example, -1.5708 is written as 1.5708. Every other angle goes to the
                // end-slope parameter as given.
                if (angle.IsDoublesEqual(-Math.PI / 2))
                {
                    angle = -angle;
                }
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END2, angle);
            }
            // The Z-plane angle is written only for floor/roof hosts.
            if (angleOnZPlane != null && GLOBAL_STATE.IsFloorRoof())
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END_ON_Z_PLANE, angleOnZPlane.Value);
            }
        }
        public static void SetEndOffset(Element beam, FamilyInstance joinsTo, bool setZerosIfNoConnectingElement = false)
        {
            try
            {
                // The flag is set to true before the test, so the offset is calculated and written
                // on every call. With no joined element, CalculateEndOffset returns 0 and 0 is
                // written. The same holds for the cut offset, start offsets and extensions below.
                setZerosIfNoConnectingElement = true;
                if (joinsTo != null || setZerosIfNoConnectingElement)
                {
                    // The end offset keeps the location direction as it is. The cut offset below
                    // passes true, which reverses it, so the two read opposite sides of the joined
                    // member.
                    var offset = CalculateEndOffset(beam, joinsTo);
                    SetEndOffset(beam, offset);
                }
            }
            catch
            {
            }
            return;
        }

        public static void SetEndCutOffset(Element beam, FamilyInstance joinsTo, bool setZerosIfNoConnectingElement = false)
        {
            try
            {
                setZerosIfNoConnectingElement = true;
                if (joinsTo != null || setZerosIfNoConnectingElement)
                {
                    var offset = CalculateEndOffset(beam, joinsTo, true);
                    SetEndCutOffset(beam, offset);
                }
            }
            catch
            {
            }
        }

        public static void SetStartOffset(Element beam, FamilyInstance joinsTo, bool setZerosIfNoConnectingElement = false)
        {
            try
            {
                setZerosIfNoConnectingElement = true;
                if (joinsTo != null || setZerosIfNoConnectingElement)
                {
                    var offset = CalculateStartOffset(beam, joinsTo);
                    SetStartOffset(beam, offset);
                }
            }
            catch
            {
            }
        }

        public static void SetStartCutOffset(Element beam, FamilyInstance joinsTo, bool setZerosIfNoConnectingElement = false)
        {
            try
            {
                setZerosIfNoConnectingElement = true;
                if (joinsTo != null || setZerosIfNoConnectingElement)
                {
                    var offset = CalculateStartOffset(beam, joinsTo, true);
                    SetStartCutOffset(beam, offset);
                }
            }
            catch
            {
            }
        }
        public static double CalculateStartOffset(Element beam, FamilyInstance joinsTo, bool calcualteCutOffset = false)
        {
            try
            {
                var vecToBeam = beam.GetVectorOfElementLocationLine();
                // The start offset reverses the location direction unless the cut offset is
                // requested. CalculateEndOffset reverses only for the cut offset, so start and end
                // look at the joined member from opposite sides.
                if (calcualteCutOffset == false)
                {
                    vecToBeam = vecToBeam.Negate();
                }

                return CalculateStartEndOffset(beam, joinsTo, vecToBeam);
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// For example, take a beam along +X whose end meets a member facing +X on its B side. The
        /// end offset uses +X, the dot product with the facing is positive, and it reads the joined
        /// member's face offset. The end cut offset uses -X and reads its cut offset. With the
        /// joined facing at -X, the two swap.
        /// </summary>
        public static double CalculateEndOffset(Element beam, FamilyInstance joinsTo, bool calculateCutOffset = false)
        {
            try
            {
                var vecToBeam = beam.GetVectorOfElementLocationLine();
                if (calculateCutOffset == true)
                {
                    vecToBeam = vecToBeam.Negate();
                }

                return CalculateStartEndOffset(beam, joinsTo, vecToBeam);
            }
            catch
            {
            }
            return 0;
        }

        public static double CalculateStartEndOffset(Element beam, FamilyInstance joinsTo, XYZ vecToBeam)
        {
            var offset = 0.0;
            try
            {
                if (joinsTo != null)
                {
                    // On the H side the offset is always half the joined member's height, whatever
                    // the approach direction.
                    var isConnectingToHSide = IsConnectingToHSide(beam as FamilyInstance, joinsTo);
                    if (isConnectingToHSide == false)
                    {
                        // The side test picks the face offset when the direction points along the
                        // joined beam's facing. GetFaceOrCutOffset pairs the opposite way.
                        if (IsJoiningToCutOffsetSide(joinsTo, vecToBeam))
                        {
							offset = GetFaceOffset(joinsTo);
						}
                        else
                        {
							offset = GetCutOffset(joinsTo);
						}
                    }
                    else
                    {
                        // For example, a joined member with H = 0.8 gives 0.4, however the beam
                        // approaches it.
                        offset = joinsTo.GetH() / 2;
                    }
                }
            }
            catch
            {
            }
            return offset;
        }

        /// <summary>
        /// True when the connecting direction is parallel, either way, to the beam's facing. A null
        /// beam or vector gives false, and so does an exception from the comparison.
        /// </summary>
        public static bool IsConnectingToBSide(FamilyInstance beam, XYZ connectingVecToBeam)
        {
            var result = false;
			try
			{
                if(beam != null && connectingVecToBeam != null)
				{
                    result = beam.FacingOrientation.IsVectorsEqualAnySide(connectingVecToBeam);
				}
			}
			catch
			{
			}
            return result;
		}

        /// <summary>
        /// These single-parameter writers swallow errors, so a family without the parameter is left
        /// unchanged.
        /// </summary>
        private static void SetEndOffset(Element beam, double offset)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.END_OFFSET, offset);
            }
            catch { }
        }
        private static void SetEndCutOffset(Element beam, double offset)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.END_CUT_OFFSET, offset);
            }
            catch { }
        }

        public static void SetStartOffset(Element beam, double offset)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.START_OFFSET, offset);
            }
            catch { }
        }

        public static void SetOffset(Element beam, double offset)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.OFFSET, offset);
            }
            catch { }
        }

        private static void SetStartCutOffset(Element beam, double offset)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.START_CUT_OFFSET, offset);
            }
            catch { }
        }

        public static double GetStartEndExtension(FamilyInstance joinsTo, XYZ vecToBeam, Element beam)
        {
            try
            {
                if (joinsTo != null)
                {
                    var offset = 0.0;
                    // tf is read before the side test, so an exception while reading it returns 0
                    // through the catch, even for an H-side connection.
                    var tf = joinsTo.GetTF();
                    var isConnectingToHSide = IsConnectingToHSide(beam as FamilyInstance, joinsTo);
                    if (isConnectingToHSide)
                    {
                        // For an H-side connection the extension is half the joined member's
                        // height.
                        return joinsTo.GetH() / 2;
                    }
                    else
                    {
                        offset = GetFaceOffset(joinsTo);

                        // Facing the joined member's facing, or perpendicular to it, gives the
                        // face offset minus the flange thickness. Otherwise the negated face
                        // offset is used.
                        if (vecToBeam.DotProduct(joinsTo.FacingOrientation).IsMoreOrEqual(0))
                        {
                            return offset - tf;
                        }
                        else
                        {
                            return -offset;
                        }
                    }
                }
            }
            catch
            {
            }
            return 0;
        }

        public static double GetFaceOffset(Element joinsTo)
        {
            // A zero face offset falls back to half the section width. For example, B = 0.3 gives
            // 0.15.
            var result = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(joinsTo, GLOBAL_PARAMETERS.FACE_OFFSET);
            if (DoubleUtilities.IsZero(result) == true)
            {
                result = joinsTo.GetB() / 2;
            }
            return result;
        }
        public static double GetCutOffset(Element joinsTo)
        {
            // A zero cut offset falls back to B/2 in the same way as the face offset.
            var result = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(joinsTo, GLOBAL_PARAMETERS.CUT_OFFSET);
            if (DoubleUtilities.IsZero(result) == true)
            {
                result = joinsTo.GetB() / 2;
            }
            return result;
        }

        private static double GetVy(Element joinsTo)
        {
            return FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(joinsTo, "vy");
        }

        public static void SetEndExtension(Element beam, FamilyInstance joinsTo, bool setZerosIfNoConnectingElement = false)
        {
            try
            {
                setZerosIfNoConnectingElement = true;
                if (joinsTo != null || setZerosIfNoConnectingElement)
                {
                    // The end passes the location direction, and the start below passes it
                    // reversed. The two ends therefore test opposite directions against the joined
                    // member's facing.
                    var offset = GetStartEndExtension(joinsTo, beam.GetVectorOfElementLocationLine(), beam);
                    SetEndExtension(beam, offset);
                }
            }
            catch
            {
            }
        }

        public static void SetStartExtension(Element beam, FamilyInstance joinsTo, bool setZerosIfNoConnectingElement = false)
        {
            try
            {
                setZerosIfNoConnectingElement = true;
                if (joinsTo != null || setZerosIfNoConnectingElement)
                {
                    var offset = GetStartEndExtension(joinsTo, beam.GetVectorOfElementLocationLine().Negate(), beam);
                    SetStartExtension(beam, offset);
                }
            }
            catch
            {
            }
        }

        public static void SetEndExtension(Element beam, double extension)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.END_EXTENSION, extension);
            }
            catch { }
        }

        public static void SetStartExtension(Element beam, double extension)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.START_EXTENSION, extension);
            }
            catch { }
        }

        /// <summary>
        /// When the family has no top flange parameter, so that the write returns false, the value
        /// goes to the end flange instead. SetBottomFlange does the same with the start flange.
        /// </summary>
        public static void SetTopFlange(Element beam, double connectedElementsB)
        {
            if (!FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.TOP_FLANGE, connectedElementsB))
            {
                SetEndFlange(beam, connectedElementsB);
            }
        }

        private static void SetBottomSlopeMetal(Element beam, ProfileSegment joinsToBottom, TotalFrame frame, ExtendEndType extendEndType, bool setTopBottomSlopeWithMinusSign = false, bool miterEnds = false, bool useNewDetection = true)
        {
            try
            {
                var segm = joinsToBottom;
                if (segm != null)
                {
                    // This mirrors SetTopSlopeMetal for the bottom. It searches at end point 0 and
                    // writes the flange before tf, offsets and extension rather than after them.
                    var rotateBySlope = frame.IsBottomRotateBySlope(joinsToBottom);
                    SetSlopeToBottomFace(beam, frame, segm, rotateBySlope);
                    SetBottomSlope(beam, segm.ProfileCurve.GetVector(), frame.CommonWallFrameInfo.FrameV, rotateBySlope, setTopBottomSlopeWithMinusSign, miterEnds, useNewDetection);
                    var fi = TrimmerConnectionAnalyzer.GetConnectsToElement(beam.Document, segm, beam.GetLocationCurve().GetEndPoint(0));
                    // With no element at the start point, the uncut bottom segment is used as the
                    // joined plate. Its own uncut segment is preferred, otherwise the frame's
                    // first uncut segment.
                    if (fi == null && segm is BottomProfileSegment)
                    {
                        var bottomProfileSegment = segm as BottomProfileSegment;
                        if (bottomProfileSegment.PlaceUncutSegment && bottomProfileSegment.UnCutSegment != null)
                        {
                            segm = bottomProfileSegment.UnCutSegment;
                            // The joined element becomes the first placed beam of the replacement
                            // segment. It can still be null when that segment has none.
                            fi = bottomProfileSegment.UnCutSegment.GetAllBeams(beam.Document).FirstOrDefault();
                        }
                        else
                        {
                            var uncutBottomSegment = frame.GetBottomPlateUnCutSegments().FirstOrDefault();
                            if (uncutBottomSegment != null)
                            {
                                segm = uncutBottomSegment;
                                fi = uncutBottomSegment.GetAllBeams(beam.Document).FirstOrDefault();
                            }
                        }
                    }
                    BeamEndExtendService.SetStartExtended(beam, fi, extendEndType, frame.CommonWallFrameInfo.FrameV.Normal);
                    // The flange is taken from the segment finally chosen above, which may be the
                    // uncut replacement.
                    var beamCompBuild = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, beam.Document, segm, true);
                    SetBottomFlange(beam, beamCompBuild);
                    SetStartTF(beam, fi);
                    SetStartOffset(beam, fi);
                    SetStartCutOffset(beam, fi);
                    SetStartExtension(beam, fi);
                }
            }
            catch
            {
            }
        }

        public static void SetSlopeToBottomFace(Element beam, TotalFrame frame, ProfileSegment joinsToBottom, bool rotateBySlope)
        {
            // Walls never get face cutting angles.
            if (!GLOBAL_STATE.IsWall())
            {
                var angle = 0.0;
                if (beam != null && joinsToBottom != null)
                {
                    // When the plate follows the segment's face, the angle comes from the face
                    // plane and the face angle is also written. Otherwise, rotate-by-slope gives 0
                    // and anything else uses the plate across-direction against the pitch.
                    if (BottomPlateUpdater.PlateShouldRotateBySegmentsFace(joinsToBottom, frame))
                    {
                        angle = GetSlopeToFaceOnHPlane(beam, frame, joinsToBottom);
                        SetAngleFromStudPerpedicuralToFacePlane(beam, frame, joinsToBottom);
                    }
                    else
                    {
                        if (rotateBySlope == true)
                        {
                            angle = 0;
                        }
                        else
                        {
                            // Crossing the plate direction with Z gives a horizontal vector across
                            // the plate in plan. The angle between the pitch direction and that
                            // vector is then measured in the beam's H plane.
                            var plateCurveVec = joinsToBottom.ProfileCurve.GetVector().CrossProduct(XYZ.BasisZ);
                            var pitchVecDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                            var hPlaneNormal = GetBeamHPlaneNormal(frame, pitchVecDirection, beam);
                            angle = GetSlopeToFaceOnHPlane(pitchVecDirection, plateCurveVec, hPlaneNormal);
                        }
                    }
                    // The bottom plate sets the start cutting angle, while the top face sets the
                    // end one.
                    SetStartSlopeCuttingElementInBPlane(beam, angle);
                }
            }
        }

        /// <summary>
        /// Builds two lines on the plate face. The first is perpendicular to the beam's
        /// across-direction, and the second is perpendicular to the first. The angle from the
        /// across-direction to the second line, measured around the first, is written to
        /// #Slope_Angle_T. There is no catch here, so a failed intersection with a null direction
        /// throws to the caller.
        /// </summary>
        private static void SetAngleFromStudPerpedicuralToFacePlane(Element beam, TotalFrame frame, ProfileSegment joinsToBottom)
        {
            var beamLcVector = beam.GetVectorOfElementLocationCurve();
            var alongFrameDirectionInBeamHPlane = beamLcVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal).Normalize();
            var alongFrameDirectionPlane = Plane.CreateByNormalAndOrigin(alongFrameDirectionInBeamHPlane, XYZ.Zero);
            var alongFrameDirectionOnFacePlane = IntersectionUtils.PlanePlaneIntersection(alongFrameDirectionPlane, joinsToBottom.CurveFacePlane.Plane)?.Direction;
            var perpendicularPlaneAlongFrameWoorkingPlane = Plane.CreateByNormalAndOrigin(alongFrameDirectionOnFacePlane, XYZ.Zero);
            var perpendicularLineOnFacePlane = IntersectionUtils.PlanePlaneIntersection(joinsToBottom.CurveFacePlane.Plane, perpendicularPlaneAlongFrameWoorkingPlane)?.Direction;
            var angle = AngleUtils.GetMinAngleOnPlane(alongFrameDirectionInBeamHPlane, perpendicularLineOnFacePlane, alongFrameDirectionOnFacePlane);
            FramingParameterUtils.SetParameterValue(beam, "#Slope_Angle_T", angle);
        }

        public static void SetStartSlopeCuttingElementInBPlane(Element beam, double angle)
        {
            SetSlopeAngleStart(beam, angle);
        }
        public static void SetEndSlopeCuttingElementInBPlane(Element beam, double angle)
        {
            SetSlopeAngleEnd(beam, angle);
        }
        public static void SetSlopeAngleStart(Element beam, double angle)
        {
            // A 90° cutting angle is stored as 0, meaning no cut.
            if (angle.Is90OrMinus90Angle())
            {
                angle = 0;
            }

            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START, angle);
        }
        public static void SetSlopeAngleEnd(Element beam, double angle)
        {
            if (angle.Is90OrMinus90Angle())
            {
                angle = 0;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END, angle);
        }
        public static void SetSlopeToTopFace(Element beam, TotalFrame frame, ProfileSegment joinsToBottom, bool rotateBySlope)
        {
            if (!GLOBAL_STATE.IsWall())
            {
                var angle = 0.0;
                if (beam != null && joinsToBottom != null)
                {
                    // Unlike the bottom branch, the face-plane branch here does not write
                    // #Slope_Angle_T.
                    if (TopPlateUpdater.PlateShouldRotateBySegmentsFace(joinsToBottom, frame))
                    {
                        angle = GetSlopeToFaceOnHPlane(beam, frame, joinsToBottom);
                    }
                    else
                    {
                        if (rotateBySlope == true)
                        {
                            angle = 0;
                        }
                        else
                        {
                            var plateCurveVec = joinsToBottom.ProfileCurve.GetVector().CrossProduct(XYZ.BasisZ);
                            var pitchVecDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                            var hPlaneNormal = GetBeamHPlaneNormal(frame, pitchVecDirection, beam);
                            angle = GetSlopeToFaceOnHPlane(pitchVecDirection, plateCurveVec, hPlaneNormal);
                        }
                    }
                }
                // This runs even with a null beam or segment, writing 0. The bottom variant only
                // writes inside the null check.
                SetSlopeAngleEnd(beam, angle);
            }
        }

        /// <summary>
        /// Compares the beam's own direction with the face plane normal, measured in the plane
        /// whose normal comes from GetBeamHPlaneNormal.
        /// </summary>
        public static double GetSlopeToFaceOnHPlane(Element beam, TotalFrame frame, ProfileSegment joinsToBottom)
        {
            var beamLcVector = beam.GetVectorOfElementLocationCurve();
            var hPlaneNormal = GetBeamHPlaneNormal(frame, beamLcVector, beam);
            return GetSlopeToFaceOnHPlane(beamLcVector, joinsToBottom?.CurveFacePlane?.Plane?.Normal, hPlaneNormal);
        }

        private static XYZ GetBeamHPlaneNormal(TotalFrame frame, XYZ insertCurveVector, Element beam)
        {
            // The cross product of the insert direction with the frame normal lies across the
            // member in the frame plane. For example, direction (0, 0, 1) with frame normal (0, 1,
            // 0) gives (-1, 0, 0) before normalising.
            var alongFrameDirectionInBeamHPlane = insertCurveVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal).Normalize();
            // The normal is aligned with the facing, then negated for flipped beams, so angle
            // signs follow the visible side.
            alongFrameDirectionInBeamHPlane = VectorUtils.PickVector(alongFrameDirectionInBeamHPlane, (beam as FamilyInstance).FacingOrientation);
            if (beam.IsFacingFliped())
            {
                alongFrameDirectionInBeamHPlane = alongFrameDirectionInBeamHPlane.Negate();
            }
            return alongFrameDirectionInBeamHPlane;
        }
        public static double GetSlopeToFaceOnHPlane(XYZ insertCurveVector, XYZ cutPlaneNormal, XYZ beamHPlaneNormal)
        {
            return AngleUtils.GetMinSlopeWithSignOnPlaneV2(insertCurveVector, cutPlaneNormal, beamHPlaneNormal);
        }

        /// <summary>
        /// Bottom counterpart of SetTopSlopeFromElementOnTop. The same direction handling applies,
        /// and the result goes to the start/bottom slope parameters.
        /// </summary>
        public static void SetBottomSlopeFromElementOnBottom(this Element beam, Element connectsToElement, TotalFrame frame, FrameVectorBase fv, bool makeDirectionLeftToRight = false, bool setTopBottomSlopeWithMinusSign = false)
        {
            if (connectsToElement != null)
            {
                var lc = connectsToElement.GetLocationCurveCurve();
                var vec = lc.GetVectorOfCurve();
                if (makeDirectionLeftToRight)
                {
                    var vecIsInOtherVecSide = vec.IsVectorPointingToSide(fv.LeftToRight);
                    if (vecIsInOtherVecSide == false)
                    {
                        vec = vec.Negate();
                    }
                }
                var rotateBySlope = GetRotateBySlopeByElement(connectsToElement, frame);

                if (lc is Arc)
                {
                    SetBottomSlope(beam, vec.GetVectorOnPlane(fv.Normal.NewPlane(XYZ.Zero)), fv, true, setTopBottomSlopeWithMinusSign);
                }
                else
                {
                    SetBottomSlope(beam, vec, fv, rotateBySlope, setTopBottomSlopeWithMinusSign);
                }
            }
        }

        private static bool GetRotateBySlopeByElement(Element beam, TotalFrame frame)
        {
            // Null inputs, and elements that are neither top nor bottom studs, count as rotated by
            // slope.
            var result = true;
            if (beam != null && frame != null)
            {
                var studType = frame.GetStudTypeOfElement(beam);
                if (studType == StudType.BottomStud)
                {
                    return frame.IsBottomRotateBySlope();
                }
                else if (studType == StudType.TopStud)
                {
                    return frame.IsTopRotateBySlope();
                }
            }
            return result;
        }


        public static void SetBottomSlope(Element beam, XYZ vecOfElement, FrameVectorBase fv, bool rotateBySlope = true, bool setTopBottomSlopeWithMinusSign = false, bool miterEnds = false, bool useNewDetection = true)
        {
            if (vecOfElement != null)
            {
                var angle = GetSlope(vecOfElement, fv, rotateBySlope);
                var angleOnZPlane = GetSlopeOnZPlane(vecOfElement, fv, rotateBySlope);
                var isCalculated = false;

                try
                {
                    if (NewDetectionOfTopBottomCutSlopes && useNewDetection)
                    {
                        var facingIsDifirentThanLeftToRight = !(beam as FamilyInstance).FacingOrientation.IsVectorsEqualAnySide(fv.LeftToRight);
                        if (facingIsDifirentThanLeftToRight)
                        {
                            var angleBetweenFacingAndEndVec = fv.LeftToRight.AngleOnPlaneTo(vecOfElement, (beam as FamilyInstance).FacingOrientation);

                            if (angleBetweenFacingAndEndVec.IsMoreAndNotEqual(Math.PI / 2))
                            {
                                angle = Math.Abs(angle);
                                angleOnZPlane = Math.Abs(angleOnZPlane);
                            }
                            else
                            {
                                angle = -Math.Abs(angle);
                                angleOnZPlane = -Math.Abs(angleOnZPlane);
                            }
                            SetBottomSlope(beam, angle, angleOnZPlane);
                            isCalculated = true;
                        }
                    }
                }
                catch
                {
                }

                // This is the same fallback as the top slope, but the result goes to the
                // start/bottom parameters.
                if (!isCalculated)
                {
                    if (setTopBottomSlopeWithMinusSign || (beam as FamilyInstance).IsFacingFliped())
                    {
                        angle = -angle;
                        angleOnZPlane = -angleOnZPlane;
                    }
                    if (miterEnds)
                    {
                        angle = GetMiterSlopeWithVertical(angle);
                    }
                    SetBottomSlope(beam, angle, angleOnZPlane);
                }
                SetStartRimSlope(beam, vecOfElement.SlopeAngle());
            }
            else
            {
                SetBottomSlope(beam, 0);
                SetStartRimSlope(beam, 0);
            }
        }

        public static double GetMiterSlopeWithVertical(double slope)
        {
            // Zero, 90 and 180 degree slopes are returned unchanged, because a square or flat cut
            // has nothing to miter.
            if (!DoubleUtilities.IsZeroOr90or180Angle(slope))
            {
                double perpendicularSlope = Math.PI / 2;
                if (slope < 0)
                {
                    perpendicularSlope = -perpendicularSlope;
                }
                // Moves the slope halfway towards the vertical, so the result is (slope -
                // perpendicular) / 2. For example, 0.6 rad becomes 0.6 - (1.5708 + 0.6) / 2 =
                // -0.4854, and -0.6 becomes 0.4854, so the sign flips and the cut bisects the
                // corner.
                slope -= (perpendicularSlope + slope) / 2;
            }
            return slope;
        }

        /// <summary>
        /// Rim slopes are written only for non-wall hosts. In walls the call does nothing.
        /// </summary>
        public static void SetStartRimSlope(Element beam, double slope)
        {
            if (GLOBAL_STATE.IsWall() == false)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.START_RIM_SLOPE, slope);
            }
        }

        public static void SetEndRimSlope(Element beam, double slope)
        {
            if (GLOBAL_STATE.IsWall() == false)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.END_RIM_SLOPE, slope);
            }
        }

        public static void SetBottomSlope(Element beam, double angle, double? angleOnZPlane = null)
        {
            // When the bottom slope parameter is missing, the value goes to the start-slope
            // parameter, with -90° stored as +90°, mirroring SetTopSlope.
            if (!FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_BOTTOM, angle))
            {
                if (angle.IsDoublesEqual(-Math.PI / 2))
                {
                    angle = -angle;
                }
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START2, angle);
            }
            if (angleOnZPlane != null && GLOBAL_STATE.IsFloorRoof())
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START_ON_Z_PLANE, angleOnZPlane.Value);
            }
        }

        public static void SetBottomFlange(Element beam, double connectedElementsB)
        {
            if (!FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BOTTOM_FLANGE, connectedElementsB))
            {
                SetStartFlange(beam, connectedElementsB);
            }
        }

        /// <summary>
        /// Both ends get the same value. An exception on the start write skips the end write.
        /// </summary>
        public static void SetStartEndFlange(Element beam, double connectedElementsB)
        {
            try
            {
                SetStartFlange(beam, connectedElementsB);
                SetEndFlange(beam, connectedElementsB);
            }
            catch
            {
            }
        }

        /// <summary>
        /// setMinusFlange stores the value negated. For example, 0.09 becomes -0.09.
        /// </summary>
        public static void SetEndFlange(this Element beam, double connectedElementsB, bool setMinusFlange = false)
        {
            if (setMinusFlange)
            {
                connectedElementsB = -connectedElementsB;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.END_FLANGE, connectedElementsB);
        }

        public static void SetStartFlange(this Element beam, double connectedElementsB, bool setMinusFlange = false)
        {
            if (setMinusFlange)
            {
                connectedElementsB = -connectedElementsB;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.START_FLANGE, connectedElementsB);
        }
        public static void SetStartData(this Element beam, FamilyInstance connectsTo, bool checkConnectionOrientation = true, bool setFlangeToZeroIfNotConnectingElement = false, bool setZerosIfNoConnectingElement = false, bool setMinusFlange = false, bool setExtension = false, bool setAngles = true, bool setSlope = false, bool setVertical = false, bool setCut = true, bool setOffset = true)
        {
            try
            {
                // With the orientation check the flange is computed even for a null element,
                // giving 0.
                // Each part only where asked: the angles (flange and tf), the slope (the rim slope along the member joined),
                // the vertical (the extension), the cut offset and the offset.
                if (setAngles && (connectsTo != null || checkConnectionOrientation))
                {
                    var flange = CalculateFlange(beam, connectsTo, checkConnectionOrientation);
                    SetStartFlange(beam, flange, setMinusFlange);
                }
                // The pattern match also fails for a null element or one without a location curve,
                // so the rim slope is left unchanged in that case.
                if (setSlope && connectsTo?.GetLocationCurveCurve() is Curve curve)
                {
                    SetStartRimSlope(beam, curve.GetVectorOfCurve().SlopeAngle());
                }
                // A non-short-circuit & is used here. Both operands are plain booleans, so the
                // result is the same as &&.
                if (connectsTo == null & setFlangeToZeroIfNotConnectingElement)
                {
                    SetStartFlange(beam, 0);
                }
            }
            catch
            {
            }
            // These run outside the try, so they still run when the flange step failed. Each has
            // its own catch.
            if (setAngles) SetStartTF(beam, connectsTo);
            if (setOffset) SetStartOffset(beam, connectsTo, setZerosIfNoConnectingElement);
            if (setCut) SetStartCutOffset(beam, connectsTo, setZerosIfNoConnectingElement);
            // The extension is computed from the joined element only when requested or in the
            // steel tool. Otherwise it is reset to zero.
            if (setExtension || setVertical || GLOBAL_STATE.IsSteelTool())
            {
                SetStartExtension(beam, connectsTo, setZerosIfNoConnectingElement);
            }
            else
            {
                SetStartExtension(beam, null, true);
            }
        }

        public static void SetStartTF(Element beam, FamilyInstance connectsTo)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, "Start tf", connectsTo.GetTF());
            }
            catch
            {
            }
        }
        public static void SetEndTF(Element beam, FamilyInstance connectsTo)
        {
            try
            {
                FramingParameterUtils.SetParameterValue(beam, "End tf", connectsTo.GetTF());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Always checks orientation and writes all five bottom/start values, with no extension
        /// switch. Unlike SetStartData, the flange goes through SetBottomFlange, so the start
        /// flange is used only when the bottom flange parameter is missing.
        /// </summary>
        public static void SetBottomData(Element beam, FamilyInstance connectsTo)
        {
            var flange = CalculateFlange(beam, connectsTo);
            SetBottomFlange(beam, flange);
            SetStartTF(beam, connectsTo);
            SetStartOffset(beam, connectsTo);
            SetStartCutOffset(beam, connectsTo);
            SetStartExtension(beam, connectsTo);
        }
        /// <summary>
        /// Top counterpart of SetBottomData. It writes the flange through SetTopFlange and then the
        /// end tf, offset, cut offset and extension.
        /// </summary>
        public static void SetTopData(Element beam, FamilyInstance connectsTo)
        {
            var flange = CalculateFlange(beam, connectsTo);
            SetTopFlange(beam, flange);
            SetEndTF(beam, connectsTo);
            SetEndOffset(beam, connectsTo);
            SetEndCutOffset(beam, connectsTo);
            SetEndExtension(beam, connectsTo);
        }

        /// <summary>
        /// Follows the same steps as SetStartData for the end, without an outer try. An exception
        /// in the flange write or the slope read reaches the caller, and offset and cut offset are
        /// written before tf.
        /// </summary>
        public static void SetEndData(this Element beam, FamilyInstance connectsTo, bool checkConnectionOrientation = true, bool setFlangeToZeroIfNotConnectingElement = false, bool setZerosIfNoConnectingElement = false, bool setMinusFlange = false, bool setExtension = false, bool setAngles = true, bool setSlope = false, bool setVertical = false, bool setCut = true, bool setOffset = true)
        {
            if (setAngles && (connectsTo != null || checkConnectionOrientation))
            {
                var flange = CalculateFlange(beam, connectsTo, checkConnectionOrientation);
                SetEndFlange(beam, flange, setMinusFlange);
            }
            if (setSlope && connectsTo?.GetLocationCurveCurve() is Curve curve)
            {
                SetEndRimSlope(beam, curve.GetVectorOfCurve().SlopeAngle());
            }
            if (connectsTo == null & setFlangeToZeroIfNotConnectingElement)
            {
                SetEndFlange(beam, 0);
            }
            if (setOffset) SetEndOffset(beam, connectsTo, setZerosIfNoConnectingElement);
            if (setCut) SetEndCutOffset(beam, connectsTo, setZerosIfNoConnectingElement);
            if (setAngles) SetEndTF(beam, connectsTo);
            if (setExtension || setVertical || GLOBAL_STATE.IsSteelTool())
            {
                SetEndExtension(beam, connectsTo, setZerosIfNoConnectingElement);
            }
            else
            {
                SetEndExtension(beam, null, true);
            }
        }

        /// <summary>The beam's parameters of one end (named "Start ..." or "End ...") take the values of the source's same parameters.</summary>
        public static void CopyParameters(this Element beam, Element source, bool start)
        {
            if (beam == null || source == null)
            {
                return;
            }
            // Only writable parameters are taken. Names are collected into a list first, so the
            // writes do not happen while beam.Parameters is being enumerated.
            var names = beam.Parameters.Cast<Parameter>().Where(x => !x.IsReadOnly && x.Definition?.Name?.StartsWith(start ? "Start " : "End ") == true).Select(x => x.Definition.Name).ToList();
            foreach (var name in names)
            {
                var value = ParameterUtils.GetParameterValue(source, name);
                // A parameter the source lacks gives a null value and is skipped, leaving the
                // beam's own value in place.
                if (value != null)
                {
                    FramingParameterUtils.SetParameterValue(beam, name, value);
                }
            }
        }

        internal static void SetFlipedParameter(FamilyInstance beam, XYZ frameStartToEnd, bool rotate180FacingLeftToRight)
        {
            try
            {
                if (beam != null)
                {
                    // Fliped is written only when the facing lies along the frame's start-to-end
                    // axis. Otherwise it is left unchanged.
                    if (beam.FacingOrientation.IsVectorsEqualAnySide(frameStartToEnd))
                    {
                        if (rotate180FacingLeftToRight)
                        {
                            // With a 180° rotation requested the meaning is inverted: facing
                            // opposite to the frame counts as flipped.
                            FramingParameterUtils.SetParameterValue(beam, "Fliped", !beam.FacingOrientation.IsVectorsEqual(frameStartToEnd));
                        }
                        else
                        {
                            // For example, facing (1, 0, 0) with frameStartToEnd (-1, 0, 0) writes
                            // false here, and true when the 180° rotation is requested.
                            FramingParameterUtils.SetParameterValue(beam, "Fliped", beam.FacingOrientation.IsVectorsEqual(frameStartToEnd));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static double CalculateFlange(Element beam, FamilyInstance connectsTo, bool checkConnectionOrientation = true)
        {
            var flange = 0.0;
            try
            {
                // Without the orientation check, B is read directly. A null joined member throws
                // here, and the catch leaves the flange at 0.
                if (!checkConnectionOrientation)
                {
                    flange = connectsTo.GetB();
                }
                else
                {
                    if (connectsTo == null)
                    {
                        flange = 0;
                    }
                    else
                    {
                        var isConnectingToHSide = IsConnectingToHSide(beam as FamilyInstance, connectsTo);
                        // The flange is H on the H side and B otherwise. A null joined member
                        // gives 0.
                        flange = isConnectingToHSide ? connectsTo.GetH() : connectsTo.GetB();
                    }
                }
            }
            catch
            {
            }
            return flange;
        }

        public static bool IsConnectingToHSide(FamilyInstance beam, FamilyInstance connectsTo)
        {
            if (beam != null && connectsTo != null)
            {
                // The H side is detected when the joined member's facing is parallel, either way,
                // to this beam's facing or to facing × location direction.
                var crossVec_beamHPlane_beamLcVector = beam.FacingOrientation.CrossProduct(beam.GetVectorOfElementLocationLine());
                // For example, a beam facing (0, 1, 0) and running along (1, 0, 0) has Y × X = (0,
                // 0, -1). A joined member facing ±Z or ±Y is on the H side, and one facing ±X is
                // not.
                return crossVec_beamHPlane_beamLcVector.IsVectorsEqualAnySide(connectsTo.FacingOrientation) || beam.FacingOrientation.IsVectorsEqualAnySide(connectsTo.FacingOrientation);
            }
            return false;
        }

        public static void SetLengthenParameters(Element beam, double lengthenStart, double lengthenEnd)
        {
            try
            {
                if (beam != null)
                {
                    // The stored lengthen values are half the requested ones. For example, 0.4 is
                    // written as 0.2.
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), lengthenStart / 2);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), lengthenEnd / 2);
                }
            }
            catch
            {
            }
        }
        internal static void SetAngleParametersNoggngs(Element beam, HorizontalFrameSegment segment, FramingBeam splittedFramingBeam)
        {
            try
            {
                if (beam != null && segment != null)
                {
                    var hasStartSplitInfo = splittedFramingBeam != null && splittedFramingBeam.HasStartSplitInfo();
                    var hasEndSplitInfo = splittedFramingBeam != null && splittedFramingBeam.HasEndSplitInfo();

                    // A null splitted beam counts as unsplit at both ends, so both ends take the
                    // segment's angles.
                    if (!hasStartSplitInfo)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_START_BOT, segment.StartAngleBottom);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_START_TOP, segment.StartAngleTop);
                    }

                    if (!hasEndSplitInfo)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_END_BOT, segment.EndAngleBottom);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_END_TOP, segment.EndAngleTop);
                    }

                    // Split ends get zero cut height and keep their existing angles.
                    if ((segment.StartAngleBottom.IsDoublesEqual(0) && segment.StartAngleTop.IsDoublesEqual(0)) | hasStartSplitInfo)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_START_HEIGHT, 0);
                    }
                    else
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_START_HEIGHT, segment.CutStartHeight);
                    }

                    if ((segment.EndAngleBottom.IsDoublesEqual(0) && segment.EndAngleTop.IsDoublesEqual(0)) | hasEndSplitInfo)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_END_HEIGHT, 0);
                    }
                    else
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.NOGGING_CUT_END_HEIGHT, segment.cutEndHeight);
                    }

                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LAST, segment.last);
                    // A spacing of -1 means not set, and the parameter is left as is.
                    if (segment.spacing != -1)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPACING, segment.spacing);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks a top or bottom plate and sets the markers for its two ends. For a bottom plate,
        /// the start marker is true and the end marker false, but the end still records the
        /// top-plate count because setCorrectPlateCount is true. A top plate is the reverse.
        /// </summary>
        public static void SetTopBottomPlate(this Element beam, bool isBottom, TotalFrame frame, ProfileSegment plateSegment)
        {
            try
            {
                if (beam != null)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE, true);
                    if (isBottom)
                    {
                        SetFmStart(beam, true, frame, plateSegment);
                        SetFmEnd(beam, false, frame, plateSegment, true);
                    }
                    else
                    {
                        SetFmStart(beam, false, frame, plateSegment, true);
                        SetFmEnd(beam, true, frame, plateSegment);
                    }
                }
            }
            catch
            {
            }
        }

        internal static void SetDiagonalSlope(Element beam, VerticalFrameSegment segment, TotalFrame totalWallFrame, bool spec, bool setTopBottomSlopeWithMinusSign)
        {
            try
            {
                var diagonalVector = beam.GetVectorOfElementLocationLine();
                var v = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                // GetMinAngle gives an unsigned angle, and the dot product makes it negative when
                // the diagonal points against the frame's start-to-end direction. For example, 1.2
                // rad with a negative dot product becomes -1.2.
                var angle = AngleUtils.GetMinAngle(v, diagonalVector);
                var dot = v.DotProduct(diagonalVector);
                if (dot < 0)
                {
                    angle = -angle;
                }

                // A diagonal parallel to the frame or perpendicular to it stores 0.
                if (angle.IsDoublesEqual(Math.PI) || angle.IsDoublesEqual(Math.PI / 2))
                {
                    angle = 0;
                }

                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, angle);
            }
            catch
            {
            }
        }

        internal static void SetAnalyticalModelParameter(Element beam, bool value)
        {
            try
            {
                // A type or instance opt-out always disables the analytical model, overriding the
                // requested value.
                if (beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Disable Analytical Model"))
                {
                    FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL, false);
                }
                else
                {
                    FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL, value);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies only to wall frames. Other hosts leave the roof slope unchanged.
        /// </summary>
        public static void SetSlopeToStud(Element beam, XYZ frameLeftToRightVec)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                {
                    // For example, a stud at 60° to left-to-right stores about 1.047 rad, and a
                    // stud at 90° stores 0.
                    var angle = AngleUtils.GetMinAngle(beam.GetVectorOfElementLocationLine(), frameLeftToRightVec);
                    // A perpendicular stud stores a slope of 0.
                    if (angle.IsDoublesEqual(Math.PI / 2) || angle.IsDoublesEqual(-Math.PI / 2))
                    {
                        angle = 0;
                    }
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, angle);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The usage strings are compared exactly, so any difference in case or spacing gives
        /// false. The plate list below works the same way.
        /// </summary>
        public static bool IsStudForFormulas(Element beam)
        {
            var usage = GetBeamUsage(beam);
            return usage == "Stud" || usage == "Joist" || usage == "Stud-Joist" || usage == "Post";
        }
        public static bool IsPlateForFormulas(Element beam)
        {
            var usage = GetBeamUsage(beam);
            return usage == "Plate" ||
                usage == "Plate-Rim Joist" ||
                usage == "Rim-Bridging Joist" ||
                usage == "Board" ||
                usage == "Girder" ||
                usage == "Girder Joist" ||
                usage == "Ridge Joist" ||
                usage == "Brace" ||
                usage == "Bridging Joist" ||
                usage == "Purlin" ||
                usage == "Secondary Joist";
        }

        public static string GetBeamUsage(Element beam)
        {
            return beam.GetParameterValueInstaceOrTypeAsStringNotNullable("Usage");
        }

        public static string GetBeamUsageGroup(Element beam)
        {
            return beam.GetParameterValueInstaceOrTypeAsStringNotNullable("Usage Group");
        }


        /// <summary>
        /// Both rotate wrappers do nothing unless DisalowJoinsBeforeRotate is set, and it starts
        /// false.
        /// </summary>
        internal static void DisallowJoinsRotate(FamilyInstance fi)
        {
            if (DisalowJoinsBeforeRotate)
            {
                DisallowJoins(fi);
            }
        }

        internal static void AllowJoinsRotate(FamilyInstance fi)
        {
            if (DisalowJoinsBeforeRotate)
            {
                AllowJoins(fi);
            }
        }

        public static void DisallowJoins(FamilyInstance fi)
        {
            try
            {
                if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_DISSALLOW_JOINS)
                {
                    if (fi != null)
                    {
                        // Each end is checked before changing it, so ends already set are not
                        // written again.
                        if (StructuralFramingUtils.IsJoinAllowedAtEnd(fi, 0))
                        {
                            StructuralFramingUtils.DisallowJoinAtEnd(fi, 0);
                        }
                        if (StructuralFramingUtils.IsJoinAllowedAtEnd(fi, 1))
                        {
                            StructuralFramingUtils.DisallowJoinAtEnd(fi, 1);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Single-end version under the same global switch. Errors, such as those from an invalid
        /// end index, are swallowed.
        /// </summary>
        public static void DisallowJoin(FamilyInstance fi, int end)
        {
            try
            {
                if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_DISSALLOW_JOINS)
                {
                    if (StructuralFramingUtils.IsJoinAllowedAtEnd(fi, end))
                    {
                        StructuralFramingUtils.DisallowJoinAtEnd(fi, end);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reverse of DisallowJoins under the same global switch. There is no null check, so a null
        /// instance is handled by the catch.
        /// </summary>
        internal static void AllowJoins(FamilyInstance fi)
        {
            try
            {
                if (!GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_DISSALLOW_JOINS)
                {
                    if (!StructuralFramingUtils.IsJoinAllowedAtEnd(fi, 0))
                    {
                        StructuralFramingUtils.AllowJoinAtEnd(fi, 0);
                    }
                    if (!StructuralFramingUtils.IsJoinAllowedAtEnd(fi, 1))
                    {
                        StructuralFramingUtils.AllowJoinAtEnd(fi, 1);
                    }
                }
            }
            catch
            {
            }
        }

        public static void MitterByParameter(this Element beam, CustomJoinItemAnalyzed item, ProfileSegment segment, TotalFrame frame, bool isRidgesOn, bool isBeamPositionLocked = false)
        {
            try
            {
                if (beam != null && segment != null)
                {
                    // The layer width is read up front and used only when a Self-type flange takes
                    // its width from the join item.
                    var width = frame.GetCurrentLayerWidth();
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, segment.SlopeP0);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, segment.SlopeP1);
                    if (GLOBAL_STATE.IsFloorRoof() && frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane, segment.SlopeP0onZPlane);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END_ON_Z_PLANE, segment.SlopeP1onZPlane);
                    }
                    // When the segment is not rotated by slope, each end gets the cutting angle of
                    // its lengthen plane, the left one for the start and the right one for the
                    // end. The angle is measured in the plane across the member and negated.
                    if (!frame.IsRotateBySlope(segment, false))
                    {
                        var lcVector = beam.GetVectorOfElementLocationCurve();
                        var perpendicullarToCurrent = (lcVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal)).Normalize();
                        var plNormal = (beam as FamilyInstance).FacingOrientation;
                        perpendicullarToCurrent = VectorUtils.PickVector(plNormal, perpendicullarToCurrent);
                        SetStartSlopeCuttingElementInBPlane(beam, -GetSlopeToFaceOnHPlane(lcVector, segment.LeftLengthen?.Plane?.Normal, perpendicullarToCurrent));
                        SetEndSlopeCuttingElementInBPlane(beam, -GetSlopeToFaceOnHPlane(lcVector, segment.RightLengthen?.Plane?.Normal, perpendicullarToCurrent));
                    }
                    else
                    {
                        SetStartSlopeCuttingElementInBPlane(beam, 0);
                        SetEndSlopeCuttingElementInBPlane(beam, 0);
                    }
                    // -99 marks an unset flange. A cut-by-opening flange wins over the regular
                    // flange.
                    if (segment.StartIsCuttedByOpening && !segment.StartIsCuttedFlange.IsDoublesEqual(-99))
                    {
                        SetStartFlange(beam, segment.StartIsCuttedFlange);
                    }
                    else if (!segment.StartFlange.IsDoublesEqual(-99))
                    {
                        // checkConnectionOrientation is true only when a joined element exists.
                        // Without one, the flange is not recalculated, and the offsets and
                        // extension are written as 0.
                        SetStartData(beam, segment.JoinsToOnStart as FamilyInstance, segment.JoinsToOnStart != null);
                        // When there is no valid joined element, the flange comes from the join
                        // item width (Self type) or the segment, and the end data are zeroed
                        // afterwards.
                        if (!CategoryUtils.IsValidElement(segment.JoinsToOnStart))
                        {
                            if (segment.StartFlangeType == StartFlangeType.Self && item != null)
                            {
                                SetStartFlange(beam, item.Item.GetItemSideWidth(beam.Document, width));
                            }
                            else
                            {
                                SetStartFlange(beam, segment.StartFlange);
                            }
                            SetStartData(beam, null, false, false, true);
                        }
                    }
                    if (segment.EndIsCuttedByOpening && !segment.EndIsCuttedByFlange.IsDoublesEqual(-99))
                    {
                        SetEndFlange(beam, segment.EndIsCuttedByFlange);
                    }
                    else if (!segment.EndFlange.IsDoublesEqual(-99))
                    {
                        SetEndData(beam, segment.JoinsToOnEnd as FamilyInstance, segment.JoinsToOnEnd != null);
                        if (!CategoryUtils.IsValidElement(segment.JoinsToOnEnd))
                        {
                            if (segment.EndFlangeType == StartFlangeType.Self && item != null)
                            {
                                SetEndFlange(beam, item.Item.GetItemSideWidth(beam.Document, width));
                            }
                            else
                            {
                                SetEndFlange(beam, segment.EndFlange);
                            }
                            SetEndData(beam, null, false, false, true);
                        }
                    }
                    isRidgesOn = true;
                    // isRidgesOn is set to true just before, so the side flags are written
                    // whenever the beam position is not locked.
                    if (isRidgesOn && !isBeamPositionLocked)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, segment.IsEndLeft);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, segment.IsEndRight);
                        // The regeneration follows the side flags so later reads see updated
                        // geometry.
                        DocumentRefreshUtils.RegenerateDocument(beam.Document);
                    }
                    // The T-connection flags are written for every segment, locked or not.
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.IS_T_CONNECTION_START, segment.IsTConnectionStart);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.IS_T_CONNECTION_END, segment.IsTConnectionEnd);
                    var solidValueStart = segment.VJoinData.Start.LengthenSolidV;
                    var solidValueEnd = segment.VJoinData.End.LengthenSolidV;
                    // A non-zero V-solid lengthen is stored as a segment setting. It is applied
                    // through SetAdditionalParameters below.
                    if (!solidValueStart.IsDoublesEqual(0))
                    {
                        // The start is measured against right-to-left and the end against
                        // left-to-right.
                        var value = segment.VJoinData.Start.GetLengthenVSolidValue(beam.GetLocationCurveCurve(), frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());
                        segment.SetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), value);
                    }
                    if (!solidValueEnd.IsDoublesEqual(0))
                    {
                        var value = segment.VJoinData.End.GetLengthenVSolidValue(beam.GetLocationCurveCurve(), frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        segment.SetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), value);
                    }
                    // Additional settings, including any lengthen values stored just above, are
                    // written last. They can overwrite parameters set earlier in this method.
                    SetAdditionalParameters(segment, beam);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the beam's start and end as extended where the item extends them (at any kind of
        /// connection that the item names).
        /// </summary>
        public static void SetExtendedEnds(this FamilyInstance beam, ExtendEndsData extendEnds)
        {
            if (beam == null || extendEnds == null)
            {
                return;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ExtendStart, extendEnds.ExtendStart != ExtendEndType.None);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ExtendEnd, extendEnds.ExtendEnd != ExtendEndType.None);
        }

        /// <summary>
        /// Each key is a parameter name, and its value is written as given. Null inputs or a null
        /// collection write nothing, and the first failing write stops the rest.
        /// </summary>
        public static void SetAdditionalParameters(IAdditionalSettings topSegment, Element beam)
        {
            try
            {
                if (topSegment != null && beam != null)
                {
                    if (topSegment.AdditionalSettings != null)
                    {
                        foreach (var set in topSegment.AdditionalSettings)
                        {
                            FramingParameterUtils.SetParameterValue(beam, set.Key, set.Value);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static bool IsBeamEndLengthenedToExtend(Element beam, int endPoint)
        {
            try
            {
                var lenghtenParamName = GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName();
                var splitParamName = GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START;
                // An endPoint of 1 checks the end parameters. Any other value, including 0, checks
                // the start ones.
                if (endPoint == 1)
                {
                    lenghtenParamName = GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName();
                    splitParamName = GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END;
                }
                var lenghtenValue = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, lenghtenParamName);
                // An end counts as lengthened when either the lengthen value or the split-lengthen
                // value is positive. Zero or negative does not count.
                if (lenghtenValue > 0)
                {
                    return true;
                }

                lenghtenValue = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, splitParamName);
                if (lenghtenValue > 0)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }


        public static void FixSlopedFloorHorizontalsSectionRotationParameter(TotalFrame frame, Document doc, bool onlyOpenings = false, string openingUid = "")
        {
            try
            {
                // Wall frames are left alone. For floors and roofs, a sloped pitch direction
                // rotates the section of each qualifying horizontal member, while a horizontal
                // pitch only rotates plates that follow a segment face.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                {
                    var bottomToTopVec = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    if (!bottomToTopVec.IsHorizontal())
                    {
                        var beams = frame.GetHorizontalLinesAndBeams(doc, true, true, false, true);
                        foreach (var item in beams)
                        {
                            // With onlyOpenings set, only opening elements are processed, and the
                            // later UID filter narrows them to one opening.
                            if (!onlyOpenings || item.TypeOfStud.IsOpeningElement())
                            {

                                // Plates, nogging elements and openings that do not rotate by
                                // slope are marked unrotated and skipped.
                                if ((item.TypeOfStud == StudType.TopStud || item.TypeOfStud == StudType.TopCover))
                                {
                                    var rotate90 = frame.IsRotateBySlope(item.SegmentUID, frame.IsTopRotateBySlope());
                                    if (!rotate90)
                                    {
                                        FramingParameterUtils.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, false);
                                        continue;
                                    }
                                }
                                if (item.TypeOfStud == StudType.BottomStud || item.TypeOfStud == StudType.BottomPad)
                                {
                                    var rotate90 = frame.IsRotateBySlope(item.SegmentUID, frame.IsBottomRotateBySlope());
                                    if (!rotate90)
                                    {
                                        FramingParameterUtils.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, false);
                                        continue;
                                    }
                                }

                                if (item.TypeOfStud.IsSillLikeStud() || item.TypeOfStud.IsHeaderLikeStud())
                                {
                                    var openingSegment = frame.SearchFrameOpeningBySegmentUid(item.SegmentUID);
                                    if (onlyOpenings && !string.IsNullOrWhiteSpace(openingUid))
                                    {
                                        // When filtering by opening, only horizontals of that
                                        // opening are changed.
                                        if (openingSegment != null && openingSegment.OpeningInfo.OpeningUID != openingUid)
                                        {
                                            continue;
                                        }
                                    }

                                    if (openingSegment?.OpeningInfo != null)
                                    {
                                        if ((item.TypeOfStud.IsSillLikeStud() && openingSegment.IsSillShaftLikeAndMoveVertically()) || (item.TypeOfStud.IsHeaderLikeStud() && openingSegment.IsHeaderShaftLikeAndMoveVertically()))
                                        {
                                            FramingParameterUtils.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, false);
                                            continue;
                                        }
                                    }
                                }

                                if (item.TypeOfStud.IsHorizontalNogging() || item.TypeOfStud == StudType.HorAdditionalElementStud || item.TypeOfStud == StudType.CutOpeningStud)
                                {
                                    var noggingManager = frame.GetNoggingManagerByBeam(item.SegmentBeam);
                                    if (noggingManager != null)
                                    {
                                        if (!noggingManager.Settings.Settings.RotateBySlope)
                                        {
                                            FramingParameterUtils.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, false);
                                            continue;
                                        }
                                    }
                                }

                                // Additional horizontal elements that reach this point get no
                                // rotation and no flag write here.
                                if (item.TypeOfStud != StudType.HorAdditionalElementStud)
                                {
                                    var angle = GetAnglePerpendicularyWithGround(frame, item.SegmentBeam);
                                    angle = GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, item.SegmentBeam.GetVectorOfElementLocationCurve());
                                    if (item.TypeOfStud == StudType.BottomStud || item.TypeOfStud == StudType.BottomPad)
                                    {
                                        var plateSegment = frame.SearchTopBottomSegment(item.SegmentUID);
                                        // A plate following the segment face uses the face normal
                                        // for its angle.
                                        if (plateSegment != null && BottomPlateUpdater.PlateShouldRotateBySegmentsFace(plateSegment, frame))
                                        {
                                            angle = GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, item.SegmentBeam.GetVectorOfElementLocationCurve(), plateSegment.CurveFacePlane.Plane.Normal);
                                        }
                                    }
                                    if (item.TypeOfStud == StudType.TopStud || item.TypeOfStud == StudType.TopCover)
                                    {
                                        var plateSegment = frame.SearchTopBottomSegment(item.SegmentUID);
                                        if (plateSegment != null && TopPlateUpdater.PlateShouldRotateBySegmentsFace(plateSegment, frame))
                                        {
                                            angle = GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, item.SegmentBeam.GetVectorOfElementLocationCurve(), plateSegment.CurveFacePlane.Plane.Normal);
                                        }
                                    }
                                    CommonTypeInfoBase.RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(item.SegmentBeam, angle, frame.CommonWallFrameInfo.FrameV, frame.GetCreateBeamData());
                                    FramingParameterUtils.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On a horizontal pitch, only a full run with the layer-profile setting
                        // changes anything, and only plates that follow a segment face get an
                        // angle.
                        if (!onlyOpenings)
                        {
                            if (frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
                            {
                                var beams = frame.GetHorizontalLinesAndBeams(doc, true, true, false, true);
                                foreach (var item in beams)
                                {
                                    double? angle = null;
                                    XYZ plateVec = null;
                                    if (item.TypeOfStud == StudType.BottomStud || item.TypeOfStud == StudType.BottomPad)
                                    {
                                        var plateSegment = frame.SearchTopBottomSegment(item.SegmentUID);
                                        if (plateSegment != null && BottomPlateUpdater.PlateShouldRotateBySegmentsFace(plateSegment, frame))
                                        {
                                            angle = GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, item.SegmentBeam.GetVectorOfElementLocationCurve(), plateSegment.CurveFacePlane.Plane.Normal);
                                            plateVec = plateSegment.CurveFacePlane.Plane.Normal;
                                        }
                                    }
                                    if (item.TypeOfStud == StudType.TopStud || item.TypeOfStud == StudType.TopCover)
                                    {
                                        var plateSegment = frame.SearchTopBottomSegment(item.SegmentUID);
                                        if (plateSegment != null && TopPlateUpdater.PlateShouldRotateBySegmentsFace(plateSegment, frame))
                                        {
                                            angle = GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, item.SegmentBeam.GetVectorOfElementLocationCurve(), plateSegment.CurveFacePlane.Plane.Normal);
                                            plateVec = plateSegment.CurveFacePlane.Plane.Normal;
                                        }
                                    }
                                    if (angle != null)
                                    {
                                        // On horizontal frames the angle is negated when the face
                                        // normal points along bottom-to-top.
                                        if (plateVec.IsVectorPointingToSide(frame.CommonWallFrameInfo.FrameV.BottomToTop))
                                        {
                                            angle = -angle;
                                        }
                                        CommonTypeInfoBase.RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(item.SegmentBeam, angle.Value, frame.CommonWallFrameInfo.FrameV, frame.GetCreateBeamData());
                                        FramingParameterUtils.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null create-data object changes nothing. An element with rotate-by-slope off is only
        /// flagged as not rotated.
        /// </summary>
        public static void FixFloorRoofSectionRotationParameter(AdditionalElementCreateData mainGroupElement, Element element, CreateBeamSettings settings, TotalFrame frame)
        {
            if (mainGroupElement != null)
            {
                // External additional elements are left untouched.
                if (!mainGroupElement.HorizontalAdditionalElementType.IsExternal())
                {
                    if (!mainGroupElement.NoggingSettings.Settings.RotateBySlope)
                    {
                        FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, false);
                        return;
                    }
                    else
                    {
                        // The angle is measured from the element's location direction and the
                        // frame vectors, in the same way as for floor horizontals.
                        var angle = GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, element.GetVectorOfElementLocationCurve());
                        CommonTypeInfoBase.RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(element as FamilyInstance, angle, frame.CommonWallFrameInfo.FrameV, frame.GetCreateBeamData());
                        FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, true);
                    }
                }
            }
        }

        public static double GetAnglePerpendicularyWithGround(TotalFrame totalWallFrame, FamilyInstance beam)
        {
            var beamLcVector = beam.GetVectorOfElementLocationCurve();
            return GetAnglePerpendicularyWithGround(totalWallFrame.CommonWallFrameInfo.FrameV, beamLcVector);
        }
        public static double GetAnglePerpendicularyWithGround(FrameVectorBase fv, XYZ beamLcVector)
        {
            var perpendicullarToCurrent = (beamLcVector.CrossProduct(fv.Normal));
            return GetAnglePerpendicularyWithGround(fv, beamLcVector, perpendicullarToCurrent);
        }

        private static double GetAnglePerpendicularyWithGround(FrameVectorBase fv, XYZ beamLcVector, XYZ perpendicullarToCurrent)
        {
            // The plane normal to the member direction meets the XY plane in the horizontal line
            // across the member. The angle from the in-frame perpendicular to that line is the
            // section tilt. For example, a member along X in a frame whose plane rises 30° gives
            // about 0.524 rad before the sign rule.
            var groundPlane = PlaneUtils.NewPlane(beamLcVector, XYZ.Zero);
            var xyPlane = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);
            // A null intersection occurs when the location vector is vertical. The fallback then
            // measures the perpendicular against its own plan projection.
            var lineContusionFaceOfLcVectorWithXYZPlane = IntersectionUtils.PlanePlaneIntersection(groundPlane, xyPlane);
            if (lineContusionFaceOfLcVectorWithXYZPlane != null)
            {
                var angle = AngleUtils.GetMinAngle(perpendicullarToCurrent, lineContusionFaceOfLcVectorWithXYZPlane.Direction);
                // A downward-pointing bottom-to-top direction negates the angle, so slopes stay
                // consistent for flipped frames.
                if (fv.BottomToTop.Z < 0)
                {
                    angle = -angle;
                }
                return angle;
            }
            else
            {
                var angle = AngleUtils.GetMinAngle(perpendicullarToCurrent, PointUtils.GetXYZWithZ(perpendicullarToCurrent, 0));
                if (fv.BottomToTop.Z < 0)
                {
                    angle = -angle;
                }
                return angle;
            }
        }
        /// <summary>
        /// Returns the horizontal line across the member, or the in-frame perpendicular when the
        /// member is vertical and the planes give no line.
        /// </summary>
        public static XYZ GetVectorPerpendicularWithGround(FrameVectorBase fv, XYZ beamLcVector)
        {
            var perpendicullarToCurrent = (beamLcVector.CrossProduct(fv.Normal));
            var groundPlane = PlaneUtils.NewPlane(beamLcVector, XYZ.Zero);
            var xyPlane = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);
            var lineContusionFaceOfLcVectorWithXYZPlane = IntersectionUtils.PlanePlaneIntersection(groundPlane, xyPlane);
            if (lineContusionFaceOfLcVectorWithXYZPlane != null)
            {
                return lineContusionFaceOfLcVectorWithXYZPlane.Direction;
            }
            return perpendicullarToCurrent;
        }

        /// <summary>
        /// Compares the in-frame perpendicular with its own plan projection. For a horizontal
        /// member, that projection lies on the horizontal line across the member, so the result
        /// matches the main method.
        /// </summary>
        public static double GetAnglePerpendicularyWithGroundForRotateBySlope(FrameVectorBase fv, XYZ beamLcVector)
        {
            var perpendicullarToCurrent = (beamLcVector.CrossProduct(fv.Normal));
            var angle = AngleUtils.GetMinAngle(perpendicullarToCurrent, PointUtils.GetXYZWithZ(perpendicullarToCurrent, 0));
            if (fv.BottomToTop.Z < 0)
            {
                angle = -angle;
            }
            return angle;
        }

        public static double GetAnglePerpendicularyWithGroundWithOwnCos(FrameVectorBase fv, XYZ vecOfCurve)
        {
            return GetAnglePerpendicularyWithGroundForRotateBySlope(fv, vecOfCurve);
        }

        public static double GetSlope(this Element element, FrameVectorBase fv, bool rotateBySlope = true)
        {
            if (element == null)
            {
                return 0;
            }
            var lc = element.GetLocationCurveCurve();
            if (lc is Arc)
            {
                // An arc is projected onto the frame plane and uses the default rotate-by-slope of
                // true, whatever argument was passed.
                return GetSlope(VectorUtils.GetVectorOnPlane(lc.GetVectorOfCurve(), fv.Normal.NewPlane(XYZ.Zero)), fv);
            }
            else
            {
                return GetSlope(lc.GetVectorOfCurve(), fv, rotateBySlope);
            }
        }

        /// <summary>
        /// Any error, such as a null vector set, gives 0.
        /// </summary>
        public static double GetSlope(XYZ vecOfElement, FrameVectorBase fv, bool rotateBySlope = true)
        {
            try
            {
                return GetSlope(vecOfElement, fv.LeftToRight, fv.BottomToTop, rotateBySlope);
            }
            catch
            {
            }
            return 0;
        }

        public static double GetSlopeOnZPlane(XYZ vecOfElement, FrameVectorBase fv, bool rotateBySlope = true)
        {
            try
            {
                return GetSlopeOnZPlane(vecOfElement, fv.LeftToRight, fv.BottomToTop, rotateBySlope);
            }
            catch
            {
            }
            return 0;
        }

        public static double GetSlope(XYZ vecOfElement, XYZ leftToRightDirection, XYZ bottomToTopDirection, bool rotateBySlope = true)
        {
            var angleOnZFrame = 0.0;
            return GetSlope(vecOfElement, leftToRightDirection, bottomToTopDirection, rotateBySlope, out angleOnZFrame);
        }

        public static double GetSlope(XYZ vecOfElement, XYZ leftToRightDirection, XYZ bottomToTopDirection, bool rotateBySlope, out double angleOnZPlane)
        {
            angleOnZPlane = 0;
            try
            {
                // The angle to left-to-right is unsigned. The sign is added afterwards: negative
                // when the element does not point toward bottom-to-top.
                var angle = Geometry.AngleUtils.GetMinAngle(vecOfElement, leftToRightDirection);
                if (DoubleUtilities.IsZero(angle))
                {
                    angle = 0;
                }
                angleOnZPlane = Geometry.AngleUtils.GetMinAngle(vecOfElement.GetXYZWithZ(0), leftToRightDirection.GetXYZWithZ(0));
                // Without rotate-by-slope, the frame-plane angle is replaced by the plan (Z = 0)
                // angle, unless the static switch forces the frame-plane angle.
                if (rotateBySlope == false && AlwaysGetSlopeOnFramePlane == false)
                {
                    angle = angleOnZPlane;
                }
                // For example, an element 0.4 rad from left-to-right that does not point toward
                // bottom-to-top returns -0.4, and its plan angle is negated too.
                if (!vecOfElement.IsVectorPointingToSide(bottomToTopDirection))
                {
                    angle = -angle;
                    angleOnZPlane = -angleOnZPlane;
                }
                return angle;
            }
            catch
            {
            }
            return 0;
        }

        public static double GetSlopeOnZPlane(XYZ vecOfElement, XYZ leftToRightDirection, XYZ bottomToTopDirection, bool rotateBySlope = true)
        {
            try
            {
                // The angle is measured in plan from the horizontal line across the pitch
                // direction.
                var crossToRightLeft = bottomToTopDirection.CrossProduct(XYZ.BasisZ).Normalize();
                var angle = AngleUtils.GetMinAngleOnPlane(vecOfElement, crossToRightLeft, XYZ.BasisZ);
                if (!vecOfElement.IsVectorPointingToSide(bottomToTopDirection))
                {
                    angle = -angle;
                }
                return angle;
            }
            catch
            {
            }
            return 0;
        }

        public static double GetSlopeOnZPlaneFromPerpendicular(XYZ lcVecOfConnectedElement, XYZ perpendicularToCurrentElement)
        {
            try
            {
                return AngleUtils.GetMinAngleOnPlane(lcVecOfConnectedElement, perpendicularToCurrentElement, XYZ.BasisZ);
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// The perpendicular is built in plan from the current element's direction crossed with Z.
        /// The measurement is then the same as in the method above.
        /// </summary>
        public static double GetSlopeOnZPlaneFromPerpendicularV1(XYZ lcVecOfConnectedElement, XYZ lcVecOfCurrentElement)
        {
            try
            {
                var perpenduculaToCurrentElement = lcVecOfCurrentElement.CrossProduct(XYZ.BasisZ).Normalize();
                return GetSlopeOnZPlaneFromPerpendicular(lcVecOfConnectedElement, perpenduculaToCurrentElement);
            }
            catch
            {
            }
            return 0;
        }



        /// <summary>
        /// Each of the three known positions sets exactly one of centered, external and internal to
        /// true. Any other BraceAddPossiton value writes all three as false.
        /// </summary>
        public static void SetSide(this FamilyInstance beam, BraceAddPossiton braceAddPossiton)
        {
            var insertToExternalSide = braceAddPossiton == BraceAddPossiton.ToExternalSide;
            var insertToInternalSide = braceAddPossiton == BraceAddPossiton.ToInternalSide;
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.CENTERED, braceAddPossiton == BraceAddPossiton.ToCenter);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, insertToExternalSide);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, insertToInternalSide);
            NoggingUpdaterUtils.SetIsExternal(beam, insertToExternalSide);
            NoggingUpdaterUtils.SetIsInternal(beam, insertToInternalSide);
        }

        /// <summary>
        /// Clears both insert-side flags and the side offset. The centered flag is not touched.
        /// </summary>
        public static void NullifyInsertLeftRightParameters(this Element beam)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, 0);
        }

        public static double RecalculateBIfNotRotateBySlope(bool rotateBySlope, FrameVectors fv, ProfileSegment segment, double bottomPlateB)
        {
            try
            {
                // With rotate-by-slope on, or with a null segment, the width is returned
                // unchanged.
                if (rotateBySlope == false)
                {
                    if (segment != null)
                    {
                        var vecOfCurve = segment.ProfileCurve.GetVector();
                        return RecalculateBIfNotRotateBySlope(rotateBySlope, fv, vecOfCurve, bottomPlateB);
                    }
                }
            }
            catch
            {
            }
            return bottomPlateB;
        }
        public static double RecalculateBIfNotRotateBySlopeTopPlate(bool rotateBySlope, FrameVectorBase fv, ProfileSegment segment, double bottomPlateB)
        {
            try
            {
                if (rotateBySlope == false)
                {
                    if (segment != null)
                    {
                        var vecOfCurve = segment.ProfileCurve.GetVector();
                        bottomPlateB = RecalculateBIfNotRotateBySlope(rotateBySlope, fv, vecOfCurve, bottomPlateB);
                    }
                }

                // This runs even with rotate-by-slope, and additionally divides by cos(roof
                // slope). A null segment throws and returns the input unchanged.
                if (segment.RoofSlope.IsZero() == false)
                {
                    bottomPlateB = bottomPlateB / segment.RoofSlope.SafeCos();
                }
            }
            catch
            {
            }
            return bottomPlateB;
        }

        public static double RecalculateBIfNotRotateBySlope(bool rotateBySlope, FrameVectorBase fv, XYZ vecOfCurve, double bottomPlateB)
        {
            try
            {
                if (rotateBySlope == false)
                {
                    var angle = GetAnglePerpendicularyWithGround(fv, vecOfCurve);
                    // Width seen across a tilted plate: B / cos(angle). For example, 0.15 at 30°
                    // gives about 0.173.
                    bottomPlateB = bottomPlateB / angle.SafeCos();
                }
            }
            catch
            {
            }
            return bottomPlateB;
        }

        /// <summary>
        /// A zero end cutting angle counts as rotated by slope, which matches SetSlopeToTopFace
        /// writing 0 in that case. A null beam or a failed read also gives true.
        /// </summary>
        public static bool IsEndRotateBySlope(Element beam)
        {
            try
            {
                if (beam != null)
                {
                    return FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END).IsDoublesEqual(0);
                }
            }
            catch
            {
            }
            return true;
        }

        public static bool IsStartRotateBySlope(Element beam)
        {
            try
            {
                if (beam != null)
                {
                    return FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START).IsDoublesEqual(0);
                }
            }
            catch
            {
            }
            return true;
        }

        public static void LengthenBeam(FamilyInstance beam, double lengthenStart, double lengthenEnd)
        {
            try
            {
                // The line is lengthened as a copy and assigned back. A null result leaves the
                // beam unchanged.
                var lc = beam.GetLocationCurveLineAsCopy();
                var modif = LineUtils.LengthenLine(lc, lengthenStart, lengthenEnd);
                if (modif != null)
                {
                    beam.SetLocationCurveCurve(modif);
                }
            }
            catch
            {
            }
        }

        public static void SetRowNumber(this Element beam, int rowNumber)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROW, rowNumber);
        }

        public static void SetCurentLayerWidth(this Element element, double currentLayerWidth)
        {
            FramingParameterUtils.SetParameterValue(element, "#d", currentLayerWidth);
        }

        /// <summary>
        /// The split flags are only ever set to true in this class. Nothing here clears them.
        /// </summary>
        public static void SetBeamStartIsSplited(this Element beam)
        {
            FramingParameterUtils.SetParameterValue(beam, "Split Start", true);
        }

        public static void SetBeamEndIsSplited(this Element beam)
        {
            FramingParameterUtils.SetParameterValue(beam, "Split End", true);
        }

        /// <summary>
        /// A null item or definition counts as not rotated, so both flags become false.
        /// </summary>
        public static void SetRotatedParameters(this CustomJoinItemAnalyzed item, FamilyInstance beam)
        {
            SetIsRotated(beam, item?.Item?.JoinItemDefinition?.Rotate90 == true);
            SetIsRotated180(beam, item?.Item?.JoinItemDefinition?.Rotate180 == true);
            NoggingUpdaterUtils.SetExternalInternal(beam, item);
        }

        /// <summary>
        /// The 180° flag is written only when the static switch is on. It starts false, so by
        /// default the existing 180° value is kept.
        /// </summary>
        public static void SetRotatedParametersSpecialCase180(this Element beam, CustomJoinItemAnalyzed item)
        {
            SetIsRotated(beam, item?.Item?.JoinItemDefinition?.Rotate90 == true);
            if (SetRotate180ParameterFromCustomJoins)
            {
                SetIsRotated180(beam, item?.Item?.JoinItemDefinition?.Rotate180 == true);
            }
            NoggingUpdaterUtils.SetExternalInternal(beam, item);
        }

        public static void SetIsRotated(Element beam, bool rotate90)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROTATED, rotate90);
        }

        /// <summary>
        /// In walls the stored flag is inverted. For example, rotate90 = true writes false.
        /// </summary>
        public static void SetIsRotatedWhenByDefaultElementIsRotated90(Element beam, bool rotate90)
        {
            if (GLOBAL_STATE.IsWall())
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROTATED, !rotate90);
            }
            else
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROTATED, rotate90);
            }
        }

        public static void SetIsRotated180(Element beam, bool isRotated180)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROTATED180, isRotated180);
        }


        public static bool IsBuildInPlace(this Element element)
        {
            return FramingParameterUtils.GetParameterValueAsBooleanNotNullable(element, GLOBAL_PARAMETERS.BUILD_IN_PLACE);
        }
        public static void SetBuildInPlace(this Element beam, bool buildInPlace)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BUILD_IN_PLACE, buildInPlace);
        }

        public static bool IsLinkToConnectedWall(Element beam)
        {
            return FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, GLOBAL_PARAMETERS.LINK_TO_WALL);
        }
        public static void SetLinkToConnectedWall(Element beam, bool linkToConnectedWall)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LINK_TO_WALL, linkToConnectedWall);
        }


        /// <summary>
        /// When true, CreateBeam skips the regeneration between the location changes and the
        /// elevation writes. It starts true.
        /// </summary>
        public static bool OPTIMIZING = true;
        /// <summary>
        /// Turns on the facing-based sign detection in SetTopSlope and SetBottomSlope, together
        /// with each call's useNewDetection argument.
        /// </summary>
        private static bool NewDetectionOfTopBottomCutSlopes = true;
        /// <summary>
        /// Lets DisallowJoinsRotate and AllowJoinsRotate act; while false, both do nothing.
        /// </summary>
        public static bool DisalowJoinsBeforeRotate = false;
        /// <summary>
        /// Makes GetSlope keep the frame-plane angle even when rotate-by-slope is off.
        /// </summary>
        public static bool AlwaysGetSlopeOnFramePlane = false;
        /// <summary>
        /// Lets SetRotatedParametersSpecialCase180 write the 180° flag from the join item.
        /// </summary>
        public static bool SetRotate180ParameterFromCustomJoins = false;
    }
}
