/*
 * Computes, for each member meeting a truss joint's hub point, how its direction away from the hub
 * relates to a main beam's direction. CollectDirectionAndAngleInformation drives the work. It
 * fills a shared id-to-curve cache through AddMissingLocationLine, then asks GetVectorFromHub
 * whether a member ends at the hub, and falls back to GetVectorsByBeamCurve for two opposed
 * entries when it does not. The main beam's entry must already carry a normalized hub vector
 * before that call. GetDepth separately derives a depth offset for a member from its type
 * parameters, and IntersectionInfoContainer groups the entries around one main beam.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.Revit.SortAndCope.Classes
{
    /// <summary>
    /// Groups the entries found around one main beam; the three neighbour lists start empty and are
    /// filled by callers.
    /// </summary>
    public class IntersectionInfoContainer
    {
        public IntersectionInfo MainBeam;
        public List<IntersectionInfo> neighbourBeams = new List<IntersectionInfo>();
        public List<IntersectionInfo> neighbourChords = new List<IntersectionInfo>();
        public List<IntersectionInfo> neighbourWithOtherBeams = new List<IntersectionInfo>();
        public IntersectionInfoContainer(IntersectionInfo beam)
        {
            MainBeam = beam;
        }
    }

    public class IntersectionInfo
    {
        public bool Intersects;
        public bool Perpendicular;
        public bool Connects;
        public bool isMainBeam;
        /// <summary>
        /// GetVectorByHubPoint sets StartPoint when the curve's start is the end nearer the hub,
        /// EndPoint otherwise, and clears neither flag.
        /// </summary>
        public bool StartPoint;
        public bool EndPoint;

        public double AngleWithBasisZ;

        public AngleGroup AngleGroup;

        public FamilyInstance Beam;
        public bool isChord;
        public bool IsVertical;

        /// <summary>
        /// For a member ending at the hub this spans from the hub end to the far end; it stays null
        /// when GetVectorByHubPoint finds no end at the hub.
        /// </summary>
        public XYZ VectorFromHub;
        public XYZ VectorFromHubNormalized;
        /// <summary>
        /// Measured from the main beam's normalized hub direction around the plane normal via
        /// AngleOnPlaneTo, so it lies between 0 and 2π.
        /// </summary>
        public double IntersectionAngle;
        public double RealAngle;
        /// <summary>
        /// Set only for non-chord members at a vertical web connection, and folded to at most π/2.
        /// </summary>
        public double VerticalCutAngle;
        public Curve LocationCurve;

        /// <summary>
        /// Picks the curve end nearer the hub; equal distances give End. With zeroTolerance, that
        /// end must also coincide with the hub by DoubleUtilities.IsDoublesEqual, or None is
        /// returned. An exception while reading the curve also gives None.
        /// </summary>
        public static LineConection GetPointConnectionTypeFromPoint(XYZ hubPoint, Curve webLC, bool zeroTolerance = false)
        {
            try
            {
                XYZ webStart = CurveUtils.GetEndPoint(webLC, 0);
                XYZ webEnd = CurveUtils.GetEndPoint(webLC, 1);

                double distanceToStart = webStart.DistanceTo(hubPoint);
                double distanceToEnd = webEnd.DistanceTo(hubPoint);

                if (distanceToStart < distanceToEnd)
                {
                    if (zeroTolerance && !DoubleUtilities.IsDoublesEqual(distanceToStart, 0))
                        return LineConection.None;

                    return LineConection.Start;
                }
                else
                {
                    if (zeroTolerance && !DoubleUtilities.IsDoublesEqual(distanceToEnd, 0))
                        return LineConection.None;

                    return LineConection.End;
                }
            }
            catch
            {
            }
            return LineConection.None;
        }

        /// <summary>
        /// Takes the nearer end as the hub end, with ties going to the end point, and stores the
        /// direction away from it plus the curve. With checkForStartsFromHub, if neither end lies
        /// within 0.001 of the hub, VectorFromHub is left null and no normalized vector is made. A
        /// null iI is replaced by a new instance returned through ref.
        /// </summary>
        public static void GetVectorByHubPoint(XYZ hubPoint, Curve webLC, ref IntersectionInfo iI, XYZ planeNormal, bool checkForStartsFromHub)
        {
            if (iI == null)
			    iI = new IntersectionInfo();

            // Cleared first so that an early return leaves no vector from an earlier use of iI.
            iI.VectorFromHub = null;
            iI.VectorFromHubNormalized = null;

            XYZ webStart = CurveUtils.GetEndPoint(webLC, 0);
            XYZ webEnd = CurveUtils.GetEndPoint(webLC, 1);

            double distanceToStart = webStart.DistanceTo(hubPoint);
            double distanceToEnd = webEnd.DistanceTo(hubPoint);

            if (distanceToStart < distanceToEnd)
            {
                iI.VectorFromHub = webEnd - webStart;
                iI.StartPoint = true;
            }
            else
            {
                iI.VectorFromHub = webStart - webEnd;
                iI.EndPoint = true;
            }

            iI.LocationCurve = webLC;

            if (checkForStartsFromHub && distanceToStart > 0.001 && distanceToEnd > 0.001)
            {
                iI.VectorFromHub = null;
                return;
            }
            iI.VectorFromHubNormalized = iI.VectorFromHub.Normalize();
        }

        /// <summary>
        /// Skips members with no location curve and the main beam itself, and adds every entry it
        /// builds to both output lists. A member ending at the hub yields one entry pointing away
        /// from it. Any other member yields two entries with opposite directions along its curve,
        /// so both sides are compared with the main beam.
        /// </summary>
        public static void CollectDirectionAndAngleInformation(XYZ planeNormal, XYZ hubPoint, IntersectionInfo mainBeamInfo, List<FamilyInstance> otherBeams, bool otherBeamsAreChords, 
			ref Dictionary<int, Curve> memeberIdCurveDic, bool verticalWebConnection, ref List<IntersectionInfo> neighbourBeams, ref List<IntersectionInfo> neighbourBeamsByCategory)
        {
            foreach (FamilyInstance fI in otherBeams)
            {
                // Must run before the dictionary lookups below, which need a cached curve for this
                // id.
                if (!AddMissingLocationLine(fI, ref memeberIdCurveDic))
                    continue;

                if (mainBeamInfo.Beam.Id.IntegerValue == fI.Id.IntegerValue)
                    continue;

                IntersectionInfo chordInfo = new IntersectionInfo();
                chordInfo.Beam = fI;
                chordInfo.isChord = otherBeamsAreChords;

                //------------------------------------------------------------------
                // Normal Chords
                if ( ! GetVectorFromHub(ref chordInfo, hubPoint, memeberIdCurveDic[fI.Id.IntegerValue]))
                {
                    // Reached when GetVectorFromHub returned false, which means the member ends at
                    // the hub and its vectors are already set.
                    chordInfo.Perpendicular = VectorUtils.IsVectorsPerpendicular(mainBeamInfo.VectorFromHubNormalized, chordInfo.VectorFromHubNormalized);

                    chordInfo.IntersectionAngle = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(chordInfo.VectorFromHubNormalized, planeNormal);
                    chordInfo.RealAngle = AngleUtils.RecalculateAngle(chordInfo.IntersectionAngle);

                    if (!otherBeamsAreChords && verticalWebConnection)
                    {
                        // Uses the main beam's direction against the vertical axis rather than
                        // this member's, so every such entry at the joint gets the same cut angle.
                        double angleOnVerticalPlaneToMainBeam = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(XYZ.BasisZ, planeNormal);
                        chordInfo.VerticalCutAngle = AngleUtils.RecalculateAngle(angleOnVerticalPlaneToMainBeam);

                        // Folding example: a value of 2π/3 becomes π/3.
                        if (chordInfo.VerticalCutAngle > Math.PI / 2)
                            chordInfo.VerticalCutAngle = Math.PI - chordInfo.VerticalCutAngle;
                    }

                    neighbourBeams.Add(chordInfo);
                    neighbourBeamsByCategory.Add(chordInfo);
                    continue;
                }

                //------------------------------------------------------------------
                // Chords without direction or connection to the hub
                else
                {
                    // Second entry for the opposite direction of the same member; neither entry
                    // gets a VerticalCutAngle.
                    IntersectionInfo chordInfo1 = new IntersectionInfo();
                    chordInfo1.Beam = fI;
                    chordInfo1.isChord = otherBeamsAreChords;

                    GetVectorsByBeamCurve(ref chordInfo, ref chordInfo1, memeberIdCurveDic[fI.Id.IntegerValue]);

                    chordInfo.Perpendicular = VectorUtils.IsVectorsPerpendicular(mainBeamInfo.VectorFromHubNormalized, chordInfo.VectorFromHubNormalized);

                    chordInfo.IntersectionAngle = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(chordInfo.VectorFromHubNormalized, planeNormal);
                    chordInfo.RealAngle = AngleUtils.RecalculateAngle(chordInfo.IntersectionAngle);

                    neighbourBeams.Add(chordInfo);
                    neighbourBeamsByCategory.Add(chordInfo);

                    chordInfo1.Perpendicular = VectorUtils.IsVectorsPerpendicular(mainBeamInfo.VectorFromHubNormalized, chordInfo1.VectorFromHubNormalized);

                    chordInfo1.IntersectionAngle = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(chordInfo1.VectorFromHubNormalized, planeNormal);
                    chordInfo1.RealAngle = AngleUtils.RecalculateAngle(chordInfo1.IntersectionAngle);

                    neighbourBeams.Add(chordInfo1);
                    neighbourBeamsByCategory.Add(chordInfo1);
                }
            }
        }

        /// <summary>
        /// Returns true when the member has no end at the hub, leaving chordInfo's vectors
        /// untouched; on false they are set and normalized.
        /// </summary>
        internal static bool GetVectorFromHub(ref IntersectionInfo chordInfo, XYZ hubPoint, Curve curve)
        {
            bool withoutDirection = true;
            XYZ vectorFromHub = GetVectorFromHubIfConnects(hubPoint, curve);
            if (vectorFromHub != null)
            {
                chordInfo.VectorFromHub = vectorFromHub;
                chordInfo.VectorFromHubNormalized = chordInfo.VectorFromHub.Normalize();
                withoutDirection = false;
            }
            return withoutDirection;
        }

        /// <summary>
        /// The start is tested before the end, each within 0.001 in model length units. Returns
        /// null when neither end is that close.
        /// </summary>
        public static XYZ GetVectorFromHubIfConnects(XYZ hubP, Curve lC)
        {
            XYZ vectorFromHub = null;
            XYZ Start = CurveUtils.GetEndPoint(lC, 0);
            XYZ End = CurveUtils.GetEndPoint(lC, 1);

            if (Start.DistanceTo(hubP) < 0.001)
                vectorFromHub = End - Start;
            else if (End.DistanceTo(hubP) < 0.001)
                vectorFromHub = Start - End;

            return vectorFromHub;
        }

        /// <summary>
        /// chordInfo gets the vector from VectorUtils.GetVectorOfCurve, and chordInfo1 gets its
        /// negation; each also gets a normalized copy.
        /// </summary>
        internal static void GetVectorsByBeamCurve(ref IntersectionInfo chordInfo, ref IntersectionInfo chordInfo1, Curve curve)
        {
            XYZ vector = VectorUtils.GetVectorOfCurve(curve);
            chordInfo.VectorFromHub = vector;
            chordInfo.VectorFromHubNormalized = chordInfo.VectorFromHub.Normalize();

            chordInfo1.VectorFromHub = -vector;
            chordInfo1.VectorFromHubNormalized = chordInfo1.VectorFromHub.Normalize();
        }

        /// <summary>
        /// An entry already cached is kept as is. Returns false only when no entry exists and the
        /// member has no location curve.
        /// </summary>
        public static bool AddMissingLocationLine(FamilyInstance web, ref Dictionary<int, Curve> memeberIdCurveDic)
        {
            bool isValid = true;
            if (!memeberIdCurveDic.ContainsKey(web.Id.IntegerValue))
            {
                Curve locationCurveCurve = LocationUtils.GetLocationCurveCurve(web);
                if (locationCurveCurve != null)
                    memeberIdCurveDic[web.Id.IntegerValue] =  locationCurveCurve;
                else
                {
                    isValid = false;
                }
            }
            return isValid;
        }
        /// <summary>
        /// Starts from half the type height and, for chords only, shifts it by TCH Ax or BCH Ax
        /// scaled by that half. If a flange parameter named by the main beam's type exists on the
        /// chord's type, the half height's sign flips and the flange value is added. With half
        /// height 0.25 and TCH Ax 0.4, the result is 0.35; with flange value 0.1 it is -0.25 + 0.1
        /// + 0.1 = -0.05. An error in the chord branch returns the plain half height.
        /// </summary>
        internal static double GetDepth(Truss truss, IntersectionInfo mainInfo, IntersectionInfo info)
        {
            double depth = BeamUtils.GetBeamH(info.Beam.Symbol) / 2;
            try
            {
                if (info.isChord)
                {
                    string parameterName = ExtractChordFlangeParameterName(mainInfo.Beam.Symbol);
                    Parameter p = null;
                    double value = 0;
                    if (!string.IsNullOrWhiteSpace(parameterName))
                    {
                        p = info.Beam.Symbol.GetParameter(parameterName);
                        if (p != null)
                            value = p.AsDouble();
                    }

                    // Any type other than TopChord takes the BCH Ax branch. For example, half
                    // height 0.25 with BCH Ax 0.4 and no flange gives 0.15.
                    if (truss.GetTrussMemberInfo (info.Beam.Id).memberTypeKey.Equals(TrussMemberType.TopChord))
                    {
                        Parameter pTopChord = info.Beam.Symbol.GetParameter("TCH Ax");
                        if (pTopChord != null)
                        {
                            // Only whether the flange parameter exists selects the formula; a
                            // value of 0 still flips the sign.
                            if (p != null)
                                depth = -depth + pTopChord.AsDouble() * depth + value;
                            else
                                depth += pTopChord.AsDouble() * depth;
                        }
                    }
                    else
                    {
                        Parameter pTopChord = info.Beam.Symbol.GetParameter("BCH Ax");
                        if (pTopChord != null)
                        {
                            if (p != null)
                                depth = -depth - pTopChord.AsDouble() * depth + value;
                            else
                                depth -= pTopChord.AsDouble() * depth;
                        }
                    }
                }
            }
            catch
            {
            }
            return depth;
        }

        /// <summary>
        /// This function returns the parameter name of the chord from where it should be taken into account the depth additions if it is nailed to a certain element
        /// </summary>
        /// <param name="familySymbol">The symbol which should be investigated, in our case will be a vertical way of the truss </param>
        /// <returns>The parameter name of the chord if the typologie is set or empty string if not</returns>
        private static string ExtractChordFlangeParameterName(FamilySymbol familySymbol)
        {
            // Only an integer value of 1 in Connect to Chord Flange enables the lookup. Any error
            // gives an empty string, which GetDepth treats as no flange parameter.
            string parameterName = string.Empty;
            try
            {
                Parameter p = familySymbol.GetParameter("Connect to Chord Flange");
                if (p != null && p.AsInteger() == 1)
                {
                    Parameter p2 = familySymbol.GetParameter("Chord Flange Parameter");
                    if (p2 != null)
                        parameterName = p2.AsString();
                }
            }
            catch
            {
            }
            return parameterName;
        }
    }

    /// <summary>
    /// Holds a beam with its location curve and line exactly as the caller passes them.
    /// </summary>
    public class BeamInfo
    {
        /// <summary>
        /// The beam.
        /// </summary>
        public FamilyInstance Beam;

        /// <summary>
        /// The location curve.
        /// </summary>
        public Curve LC;

        /// <summary>
        /// The location line.
        /// </summary>
        public Line LL;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeamInfo"/> class.
        /// </summary>
        /// <param name="beam">The beam.</param>
        /// <param name="locationCurve">The location curve.</param>
        /// <param name="locationLine">The location line.</param>
		public BeamInfo(FamilyInstance beam, Curve locationCurve, Line locationLine)
        {
            Beam = beam;
            LC = locationCurve;
            LL = locationLine;
        }
    }
}
