/*
 * Adjusts the members of selected Revit trusses so they meet at their joints, either by writing
 * end-cut parameters onto webs or by adding copes and cuts between member pairs. CopingAlong
 * collects the selection and a coping distance and hands them to MakeCoping.
 * MakeCopingByParameters strips old cuts and resets parameters, then works node by node through
 * ProceedNodeJunctionsForWebs, and finally cuts chords for non-metal trusses. The passes share a
 * dictionary from member id to the ids already coped or cut, so later passes skip pairs an earlier
 * one handled. Geometry edits run in SubTransactions and Regenerate, so the caller must hold an
 * open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.SortAndCope.Classes;
using ZenveFen.Revit.SortAndCope.Forms;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.SortAndCope.Properties;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Holds the UI application and the document that is active at construction. Every instance
    /// method that edits geometry or starts a SubTransaction works on that stored document.
    /// </summary>
    public class ExternalCommandCopingTrussRT
    {
        /// <summary>
        /// Factor of the member height up to which a member without volume counts as a zero volume member
        /// </summary>
        public static double Length_Const = 1.2;

        public enum CutCopeOperation
        {
            /// <summary>
            /// No cutting or coping on any truss member in the trusses selected
            /// </summary>
            None,
            /// <summary>
            /// Cutting on truss members of trusses selected
            /// </summary>
            Cut,
            /// <summary>
            /// Coping on truss members of trusses selected
            /// </summary>
            Cope
        }

        Autodesk.Revit.UI.UIApplication _uiApp;
        Autodesk.Revit.ApplicationServices.Application _applicationServices;

        /// <summary>
        /// Target of every SubTransaction, Regenerate and cut call in this class. It is fixed in
        /// the constructor, so a later switch of the active document is not seen by an existing
        /// instance.
        /// </summary>
        Autodesk.Revit.DB.Document _document;


        /// <summary>
        /// Set by CopingAlong from the active document. It converts the coping distance from feet
        /// to user units for the dialog and back to feet afterwards.
        /// </summary>
        string UnitSystem;

        /// <summary>
        /// Yes/No parameter that marks a left side chord
        /// </summary>
        public string ParameterName_Left = "Left";

        /// <summary>
        /// Yes/No parameter that marks a right side chord
        /// </summary>
        public string ParameterName_Right = "Right";

        /// <summary>
        /// Needs an open active UI document. Both the application services and the document are
        /// read from it here, so construction without one throws.
        /// </summary>
        public ExternalCommandCopingTrussRT(UIApplication uiApp)
        {
            _uiApp = uiApp;

            _applicationServices = uiApp.ActiveUIDocument.Document.Application;
            _document = uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Entry command. It checks that every selected element is a truss, asks for a coping
        /// distance, saves that distance and passes it on in feet. It returns Cancelled when any
        /// selected element is not a truss, when nothing is selected, or when the dialog is not
        /// confirmed. Otherwise it returns Succeeded.
        /// </summary>
        public Result CopingAlong()
        {
            Result result = Result.Succeeded;
            // Must run before the conversions below, because both directions of the conversion
            // depend on this value.
            UnitSystem = MyUnit.GetUnitSystem(_uiApp.ActiveUIDocument.Document);

            Dictionary<string, object> copingParams = new Dictionary<string, object>();
            List<Truss> selectedTrusses = new List<Truss>();

            // A single non-truss element anywhere in the selection aborts the whole command after
            // a message. It is not skipped.
            foreach (Element el in SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
            {
                if (el is Truss)
                {
                    selectedTrusses.Add(el as Truss);
                }
                else
                {
                    UtilitiesSortCope.ShowMessage("message001", Core.Core.FormProgressTitle);
                    return Result.Cancelled;
                }
            }

            if (selectedTrusses.Count > 0)
            {
                copingParams["CopingDistanceTo"] = MyUnit.FeetToUserUnits(Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0.0).ToString())), UnitSystem);

                // The dictionary goes into the form, and the form's m_params then replaces
                // copingParams. The edited value is therefore read from the form's field after the
                // dialog closes.
                GetCopingDistanceForm copingDistanceForm = new GetCopingDistanceForm(UnitSystem, ref copingParams);
                copingDistanceForm.ShowDialog();
                copingParams = copingDistanceForm.m_params;

                // Any result other than OK, including closing the window, cancels without saving
                // the entered value.
                if (copingDistanceForm.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    return Result.Cancelled;
                }

                // Converts back to feet, Revit's internal length unit, before saving and use. The
                // registry always holds feet, so the next run converts correctly whatever unit
                // system is active then.
                copingParams["CopingDistanceTo"] = MyUnit.UserUnitsToFeet(Convert.ToDouble(copingParams["CopingDistanceTo"]), UnitSystem);
                RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(copingParams["CopingDistanceTo"]));

                // The four booleans map to cutTrussMembers, copeTrussMembers, cutWebsFirst and
                // removeCuts, in that order.
                MakeCoping(selectedTrusses, (double)copingParams["CopingDistanceTo"], false, false, false, true);
            }
            else
            {
                // Reached only when the selection contains no elements; a non-truss element has
                // already returned through the message above.
                UtilitiesSortCope.ShowMessage("message002", CurrentComponent.Component.DisplayName);
                return Result.Cancelled;
            }

            return result;
        }

        /// <summary>
        /// Checks if the element has no computed volume and is not longer than Length_Const member heights
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsElementVolumeZero(Element element)
        {
            // Returns true only for a short member, one whose location curve is no longer than
            // Length_Const times its beam height, that also has either no volume value or a volume
            // of exactly 0.0. A longer member with no volume still returns false. Any exception,
            // such as an element with no location curve, also yields false.
            bool isVolumeZero = false;

            try
            {
                // Elements without the computed volume parameter are never treated as zero volume.
                Parameter volumeParameter = element.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED);
                if (volumeParameter != null)
                {
                    double beamH = element.GetBeamH();
                    // Example: a beam height of 1.0 ft with Length_Const 1.2 makes a 1.2 ft curve
                    // short and a 1.21 ft curve not short.
                    bool isShort = element.GetLocationCurveCurve().ApproximateLength <= Length_Const * beamH;

                    if (!volumeParameter.HasValue && isShort)
                    {
                        isVolumeZero = true;
                    }
                    else if (volumeParameter.AsDouble() == 0.0 && isShort)
                    {
                        isVolumeZero = true;
                    }
                }
            }
            catch (Exception exception)
            {
            }

            return isVolumeZero;
        }

        /// <summary>
        /// Set slope and flange parameters on web ends of all truss members
        /// </summary>
        /// <param name="selectedTrusses"></param>
        public static void SetSlopesForMembersOfTrusses(List<Truss> selectedTrusses)
        {
            // For each truss, finds the junctions of its non-vertical chord list and stores every
            // member's slope against the horizontal. Then, at each junction with two or more
            // elements, it writes slope and flange values onto the web end that touches the node.
            // An exception at one node skips only that node. An exception outside the node loop
            // ends the remaining trusses silently.
            try
            {
                for (int k = 0; k < selectedTrusses.Count; ++k)
                {
                    Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(selectedTrusses[k]);
                    bool isMetal = selectedTrusses[k].TrussType.IsMetalTrussByMetalTrussParam();

                    List<FamilyInstance> trussMembers = new List<FamilyInstance>();
                    List<FamilyInstance> truss_Chords_notvertical = new List<FamilyInstance>();
                    List<FamilyInstance> truss_VerticalMembers = new List<FamilyInstance>();
                    List<int> chordsIds = new List<int>();
                    List<FamilyInstance> zeroVolumeMembers = new List<FamilyInstance>();

                    // Out parameters, in order: all members, the chord list used for junctions,
                    // vertical members, chord ids used to tell chords from webs, and zero-volume
                    // members.
                    TrussUtils.GetTrussMembers(selectedTrusses[k], out trussMembers, out truss_Chords_notvertical, out truss_VerticalMembers, out chordsIds, out zeroVolumeMembers);
                    #region Slope checking

                    List<FamilyInstanceCurve> allTrussMembers = new List<FamilyInstanceCurve>();
                    // Returns the junctions. Through the out list it also returns one curve
                    // wrapper per member in the truss location plane, which the loop below uses
                    // for slopes.
                    List<AgaHub> trussNodes = TrussUtils.CollectAllTrussJunctions(truss_Chords_notvertical, out allTrussMembers, trussLocationLinePlane);

                    if (allTrussMembers != null && allTrussMembers.Count > 0)
                    {
                        foreach (var fic in allTrussMembers)
                        {
                            fic.SetSlopeAngleForInstanceByHorizontalPlane();
                        }
                    }

                    if (trussNodes != null && trussNodes.Count > 0)
                    {
                        XYZ truss_CrossProduct = selectedTrusses[k].GetLocationCurveCurve().GetVectorOfCurve().GetCrossProduct(XYZ.BasisZ);

                        // Maps integer element id to member curve. ToDictionary needs distinct
                        // ids. The map goes by ref into AddMissingLocationLine, so that call may
                        // add webs not built here.
                        Dictionary<int, Curve> memeberIdCurveDic = allTrussMembers.ToDictionary(x => x.InstanceElement.Id.IntegerValue, y => y.CurveOfInstance);

                        foreach (AgaHub trussNode in trussNodes)
                        {
                            // A node with a single element is a free end with nothing to meet, so
                            // it is skipped.
                            if (trussNode.ElementsInHub != null && trussNode.ElementsInHub.Count > 1)
                            {
                                try
                                {
                                    List<FamilyInstance> websFromHub = new List<FamilyInstance>();
                                    List<FamilyInstance> chordsFromHub = new List<FamilyInstance>();
                                    // Splits the node's beams by membership in chordsIds. Elements
                                    // that are not beam family instances are dropped.
                                    ExtractWebsAndChords(selectedTrusses[k], chordsIds, trussNode, ref websFromHub, ref chordsFromHub);

                                    if (websFromHub != null && websFromHub.Count > 0 && chordsFromHub != null && chordsFromHub.Count > 0)
                                    {
                                        foreach (var web in websFromHub)
                                        {
                                            if (chordsFromHub != null && chordsFromHub.Count > 0)
                                            {
                                                // Only webs for which this call returns true get
                                                // values. The curve map is passed by ref, so the
                                                // call can extend it for later lookups.
                                                if (IntersectionInfo.AddMissingLocationLine(web, ref memeberIdCurveDic))
                                                {
                                                    try
                                                    {
                                                        //Slope angle
                                                        switch (IntersectionInfo.GetPointConnectionTypeFromPoint(trussNode.Point, memeberIdCurveDic[web.Id.IntegerValue], false))
                                                        {
                                                            // A node at the web's start writes the Start
                                                            // parameters and a node at its end writes the End
                                                            // parameters. Any other connection type writes
                                                            // neither.
                                                            case LineConection.Start:
                                                                {
                                                                    SetWebEndPointSlope(web, chordsFromHub, trussLocationLinePlane, "Start Slope");
                                                                    SetWebEndPointFlange(web, chordsFromHub, "Start Flange");
                                                                }
                                                                break;
                                                            case LineConection.End:
                                                                {
                                                                    SetWebEndPointSlope(web, chordsFromHub, trussLocationLinePlane, "End Slope");
                                                                    SetWebEndPointFlange(web, chordsFromHub, "End Flange");
                                                                }
                                                                break;
                                                        }
                                                    }
                                                    catch (Exception exception)
                                                    {
                                                    }
                                                    // Runs after the start and end values whatever the
                                                    // switch did. It adds a Top Slope or Bottom Slope
                                                    // value chosen by the role the node's chords play in
                                                    // the truss.
                                                    SetWebEndPointSlope(selectedTrusses[k], web, chordsFromHub);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception exception)
                                {
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Picks Top Slope or Bottom Slope from the roles of the chords at a node and delegates to
        /// the four-argument overload. The tests run in this order: all top, all bottom, some top
        /// with no bottom, no top with some bottom, then any top. A mix of top and bottom chords
        /// therefore ends on Top Slope. A list with neither role writes nothing.
        /// </summary>
        public static void SetWebEndPointSlope(Truss truss, FamilyInstance web, List<FamilyInstance> chords)
        {
            try
            {
                // Recomputed on every call, because this overload receives only the truss and not
                // the plane.
                Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(truss);

                if (chords != null && chords.Count > 0)
                {
                    if (chords.All(x => TrussUtils.IsTopChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLocationLinePlane, "Top Slope");

                    }
                    else if (chords.All(x => TrussUtils.IsBottomChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLocationLinePlane, "Bottom Slope");
                    }
                    else if (chords.Any(x => TrussUtils.IsTopChord(truss, x)) && !chords.Any(x => TrussUtils.IsBottomChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLocationLinePlane, "Top Slope");
                    }
                    else if (!chords.Any(x => TrussUtils.IsTopChord(truss, x)) && chords.Any(x => TrussUtils.IsBottomChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLocationLinePlane, "Bottom Slope");
                    }
                    else if (chords.Any(x => TrussUtils.IsTopChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLocationLinePlane, "Top Slope");
                    }
                }
            }
            catch (Exception exception)
            {

            }
        }

        /// <summary>
        /// Writes onto the web the slope of the first chord at the node that is not level, or 0
        /// when every chord is level. The slope is measured against the truss location plane. Any
        /// exception leaves the named parameter unchanged.
        /// </summary>
        public static void SetWebEndPointSlope(FamilyInstance web, List<FamilyInstance> chords, Plane trussLcPlane, string slopeParameterName)
        {
            try
            {
                List<FamilyInstanceCurve> chordsInstanceCurves = chords.ExtractLocationCurvesForTrussMembers(trussLcPlane);

                if (chordsInstanceCurves != null && chordsInstanceCurves.Count > 0)
                {
                    // Overwrites HorizontalSlopeAngle on these freshly built wrappers with each
                    // chord's angle to the truss location plane.
                    chordsInstanceCurves.ForEach(x => x.HorizontalSlopeAngle = (x.CurveOfInstance as Line).GetAngleWithPlain(trussLcPlane, true));
                    double wa = 0;
                    // IsDoublesEqual compares with a tolerance, so nearly level chords count as
                    // level. Example: chords at 0 and 0.35 rad give 0.35. Chords at 0.35 and 0.5
                    // rad also give 0.35, because the first one in list order wins.
                    if (chordsInstanceCurves.Any(x => !x.HorizontalSlopeAngle.IsDoublesEqual(0)))
                    {
                        wa = chordsInstanceCurves.Where(x => !x.HorizontalSlopeAngle.IsDoublesEqual(0)).Select(x => x.HorizontalSlopeAngle).FirstOrDefault();
                    }

                    web.SetParameterValue(slopeParameterName, wa);
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Copies the flange value of the first chord in the list onto the named web parameter.
        /// Other chords at the node are ignored. With a null web or no chords, nothing is written.
        /// </summary>
        public static void SetWebEndPointFlange(FamilyInstance web, List<FamilyInstance> chords, string flangeParameterName)
        {
            try
            {
                if (web != null && !chords.IsNullOrEmptyIList() && chords.Count > 0)
                {
                    double flangeValue = TrussUtils.GetFlangeValue(chords.First());

                    web.SetParameterValue(flangeParameterName, flangeValue);
                }
            }
            catch (Exception exception)
            {

            }
        }

        /// <summary>
        /// Parameter-driven path, run for each truss. It clears old cuts between members, zeroes
        /// the cut parameters and regenerates. It then computes web-end parameters node by node,
        /// and for non-metal trusses it finally cuts chords against the vertical member list. The
        /// shared dictionary starts empty for each truss, so pairs given parameters at the nodes
        /// are skipped by the chord pass.
        /// </summary>
        public void MakeCopingByParameters(List<Truss> selectedTrusses, double copingDistance
            , bool verticalWebConnection)
        {

            for (int k = 0; k < selectedTrusses.Count; ++k)
            {
                bool isMetal = selectedTrusses[k].TrussType.IsMetalTrussByMetalTrussParam();
                List<FamilyInstance> trussMembers = new List<FamilyInstance>();
                List<FamilyInstance> truss_Chords_notvertical = new List<FamilyInstance>();
                List<FamilyInstance> truss_VerticalMembers = new List<FamilyInstance>();
                List<int> chordsIds = new List<int>();
                List<FamilyInstance> zeroVolumeMembers = new List<FamilyInstance>();

                TrussUtils.GetTrussMembers(selectedTrusses[k], out trussMembers, out truss_Chords_notvertical, out truss_VerticalMembers, out chordsIds, out zeroVolumeMembers);

                // Checks every ordered pair of members, so the cost grows with the square of the
                // member count.
                RemoveCutsFromAllBeams(trussMembers);


                try
                {
                    ResetParameters(trussMembers);
                    // Regenerate refreshes geometry after the reset, before the node geometry is
                    // read. If the reset or the regeneration throws, this truss is still
                    // processed.
                    _document.Regenerate();
                }
                catch (Exception exception)
                {
                }

                Dictionary<int, List<int>> memberCopingMembers = new Dictionary<int, List<int>>();
                Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(selectedTrusses[k]);

                // Records every web pair given cut parameters in memberCopingMembers.
                // MakeCopingCords then consults that record and leaves those pairs alone.
                CopeWebEndsByParametersWithGrouping(isMetal, selectedTrusses[k], truss_VerticalMembers, chordsIds, ref memberCopingMembers, verticalWebConnection, trussLocationLinePlane);

                //cut truss chords
                if (!isMetal)
                {
                    //Do not cope wood.
                    MakeCopingCords(ref memberCopingMembers, selectedTrusses[k]
                        , truss_Chords_notvertical, chordsIds, truss_VerticalMembers, copingDistance, true);
                }
            }

        }

        /// <summary>
        /// Sets the twelve cut parameters to neutral values on each member: the two HO flags to
        /// false and all depths and angles to 0. These are the same keys
        /// ComputeAndSetParameterValues writes, so any key it leaves out keeps this value. One
        /// dictionary is shared for all members, and a failure on one member does not stop the
        /// others.
        /// </summary>
        private void ResetParameters(List<FamilyInstance> trussMembers)
        {
            try
            {
                Dictionary<string, object> paramValues = new Dictionary<string, object>();

                paramValues["Cut_Start_HO"] = false;
                paramValues["Cut_End_HO"] = false;
                paramValues["B_Start"] = 0.0;
                paramValues["B_End"] = 0.0;

                paramValues["Ch_LSA"] = 0.0;
                paramValues["Ch_LEA"] = 0.0;

                paramValues["Ch_RSA"] = 0.0;
                paramValues["Ch_REA"] = 0.0;

                paramValues["B_Left_Start"] = 0.0;
                paramValues["B_Left_End"] = 0.0;

                paramValues["B_Right_Start"] = 0.0;
                paramValues["B_Right_End"] = 0.0;

                foreach (FamilyInstance el in trussMembers)
                {
                    try
                    {
                        if (el != null)
                        {
                            el.SetParameterValues(paramValues);
                        }
                    }
                    catch (Exception exception)
                    {
                    }

                }
            }
            catch (Exception exception)
            {
            }
        }

        

        /// <summary>
        /// Builds the junctions of the given members in the truss plane and stores each member's
        /// slope against the horizontal. It then maps member ids to curves and hands the nodes to
        /// ProceedNodeJunctionsForWebs. With no junctions, nothing is written.
        /// </summary>
        private void CopeWebEndsByParametersWithGrouping(bool isMetalTruss, Truss truss, List<FamilyInstance> members
            , List<int> chordsIds, ref Dictionary<int, List<int>> memberCopingMembers, bool verticalWebConnection, Plane trussLocationLinePlane)
        {
            List<FamilyInstanceCurve> allBeams = new List<FamilyInstanceCurve>();

            List<AgaHub> trussNodes = TrussUtils.CollectAllTrussJunctions(members, out allBeams, trussLocationLinePlane);

            if (allBeams != null && allBeams.Count > 0)
            {
                foreach (var fic in allBeams)
                {
                    fic.SetSlopeAngleForInstanceByHorizontalPlane();
                }
            }

            if (trussNodes != null && trussNodes.Count > 0)
            {
                // Keyed by integer element id. Each member needs a distinct id, because
                // ToDictionary throws on a repeated key.
                Dictionary<int, Curve> memeberIdCurveDic = allBeams.ToDictionary(x => x.InstanceElement.Id.IntegerValue, y => y.CurveOfInstance);

                ProceedNodeJunctionsForWebs(isMetalTruss, truss, trussNodes, memeberIdCurveDic, chordsIds, ref memberCopingMembers
                    , verticalWebConnection);
            }
        }

        /// <summary>
        /// Cope web ends, skip if no coping or had coping by parameters
        /// </summary>
        /// <param name="trussNodes"></param>
        /// <param name="memeberIdCurveDic"></param>
        /// <param name="chordsIds"></param>
        /// <param name="memberCopingMembers"></param>
        /// <param name="verticalWebConnection"></param>
        private void ProceedNodeJunctionsForWebs(bool isMetalTruss, Truss truss, List<AgaHub> trussNodes
            , Dictionary<int, Curve> memeberIdCurveDic, List<int> chordsIds, ref Dictionary<int, List<int>> memberCopingMembers
            , bool verticalWebConnection)
        {
            // The cross product of the truss direction with the Z axis. It is the reference normal
            // for the node direction vectors and for the side grouping in SetMainWebs.
            XYZ truss_CrossProduct = truss.GetLocationCurveCurve().GetVectorOfCurve().GetCrossProduct(XYZ.BasisZ);

            foreach (AgaHub trussNode in trussNodes)
            {
                // Each node runs in its own try. A failure at one junction leaves that node's webs
                // partly written and moves on to the next node.
                if (trussNode.ElementsInHub != null && trussNode.ElementsInHub.Count > 1)
                {
                    try
                    {
                        List<FamilyInstance> websWithoutChords = new List<FamilyInstance>();
                        List<FamilyInstance> chordsFromHub = new List<FamilyInstance>();
                        ExtractWebsAndChords(truss, chordsIds, trussNode, ref websWithoutChords, ref chordsFromHub);

                        // One container per web that has a direction from this node. Each
                        // container holds the web's info and three neighbour lists.
                        List<IntersectionInfoContainer> websToProceed = new List<IntersectionInfoContainer>();

                        bool hasVerticalWebs = false;

                        // Holds a web that has no direction from this node. If several webs
                        // qualify, only the last one is kept.
                        IntersectionInfo webNotFromHub = null;

                        Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(truss);

                        foreach (var web in websWithoutChords)
                        {
                            if (IntersectionInfo.AddMissingLocationLine(web, ref memeberIdCurveDic))
                            {
                                if (chordsFromHub != null && chordsFromHub.Count > 0)
                                {
                                    // Top Slope or Bottom Slope is written only where chords meet
                                    // the web at this node.
                                    SetWebEndPointSlope(truss, web, chordsFromHub);
                                }

                                IntersectionInfo iI = new IntersectionInfo();
                                iI.Beam = web;
                                // Fills iI with the web's direction away from the node and with
                                // which end of the web sits at the node. A null direction sends
                                // the web to webNotFromHub instead of the containers.
                                IntersectionInfo.GetVectorByHubPoint(trussNode.Point, memeberIdCurveDic[web.Id.IntegerValue], ref iI, truss_CrossProduct, true);

                                // Writes the Start or End slope and flange by the end that iI
                                // reports at this node. Both are empty-safe: with no chords the
                                // flange call writes nothing.
                                SetWebEndPointSlope(web, chordsFromHub, trussLocationLinePlane, iI.StartPoint ? "Start Slope" : "End Slope");
                                SetWebEndPointFlange(web, chordsFromHub, iI.StartPoint ? "Start Flange" : "End Flange");

                                if (iI.VectorFromHubNormalized == null)
                                {
                                    webNotFromHub = iI;
                                }
                                else
                                {
                                    // A vertical web turns off vertical connection mode for its
                                    // own neighbour collection. It also limits that mode for the
                                    // whole node when the parameters are written below.
                                    if (iI.VectorFromHubNormalized.IsVertical())
                                    {
                                        iI.IsVertical = true;
                                        hasVerticalWebs = true;
                                    }

                                    IntersectionInfoContainer thisWeb = new IntersectionInfoContainer(iI);

                                    // Two passes fill the container: one against the node's chords
                                    // into neighbourChords, and one against the other webs into
                                    // neighbourWithOtherBeams. Both passes also add to
                                    // neighbourBeams.
                                    IntersectionInfo.CollectDirectionAndAngleInformation(truss_CrossProduct, trussNode.Point, iI, chordsFromHub, true, ref memeberIdCurveDic
                                             , iI.IsVertical ? false : verticalWebConnection, ref thisWeb.neighbourBeams, ref thisWeb.neighbourChords);
                                    IntersectionInfo.CollectDirectionAndAngleInformation(truss_CrossProduct, trussNode.Point, iI, websWithoutChords, false, ref memeberIdCurveDic
                                        , iI.IsVertical ? false : verticalWebConnection, ref thisWeb.neighbourBeams, ref thisWeb.neighbourWithOtherBeams);
                                    websToProceed.Add(thisWeb);
                                }
                            }
                        }

                        if (websToProceed != null && websToProceed.Count > 0)
                        {
                            // Grouping applies only at nodes with no chord, and only when a web
                            // without a direction from the node was found.
                            bool groupWebs = ((chordsFromHub == null) || ((chordsFromHub != null) && (chordsFromHub.Count == 0)));

                            bool webNotFromHubFinded = false;

                            if (groupWebs && webNotFromHub != null)
                            {
                                //groupping code
                                webNotFromHubFinded = SetMainWebs(webNotFromHub, ref websToProceed, memeberIdCurveDic, truss_CrossProduct, trussLocationLinePlane);

                            }
                            else
                            {
                                // Main web choice by count. A single web is main only if it has no
                                // other web beside it. Two webs get a main web whenever vertical
                                // connection mode is off, but when it is on only if one of them is
                                // vertical. Three or more always go to the helper, which picks the
                                // centre web of three or the most vertical web otherwise.
                                if (websToProceed.Count == 1)
                                {
                                    if (websToProceed[0].neighbourWithOtherBeams.Count == 0)
                                    {
                                        websToProceed[0].MainBeam.isMainBeam = true;
                                    }
                                }
                                else if (websToProceed.Count == 2)
                                {
                                    if (verticalWebConnection)
                                    {
                                        if (hasVerticalWebs)
                                        {
                                            SetMainWebByAngleOrCenterMember(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);
                                        }
                                    }
                                    else
                                    {
                                        SetMainWebByAngleOrCenterMember(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);
                                    }
                                }
                                else if (websToProceed.Count > 2)
                                {
                                    SetMainWebByAngleOrCenterMember(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);
                                }
                            }

                            // Every web gets its parameters written, main or not. Only main webs
                            // chosen by grouping have the web without a direction moved from
                            // neighbourBeams into neighbourChords, so it is treated like a chord
                            // on that side.
                            foreach (IntersectionInfoContainer intersectionInfoContainer in websToProceed)
                            {
                                if (intersectionInfoContainer.MainBeam.isMainBeam && webNotFromHubFinded && webNotFromHub != null)
                                {
                                    intersectionInfoContainer.neighbourChords = intersectionInfoContainer.neighbourBeams
                                        .Where(w => w.Beam.Id == webNotFromHub.Beam.Id).Select(w => w).ToList();
                                    intersectionInfoContainer.neighbourBeams.RemoveAll(w => w.Beam.Id == webNotFromHub.Beam.Id);
                                }

                                // Example: two sloped webs keep verticalWebConnection as given.
                                // Two webs with one vertical, or three or more webs, pass false.
                                AssignLeftRightBeamsAndSetComputedParameters(truss
                                    , intersectionInfoContainer.MainBeam
                                    , intersectionInfoContainer.neighbourBeams
                                    , intersectionInfoContainer.neighbourChords
                                    , ref memberCopingMembers
                                    //verticalWebConnection = false if more then 2 webs - for every web apply regular cutting
                                    , websToProceed.Count > 2 ? false : websToProceed.Count == 2 && !hasVerticalWebs ? verticalWebConnection : false);
                            }
                        }


                    }
                    catch (Exception exception)
                    {
                    }
                }
            }
        }

        #region Cuts with hubs

        /// <summary>
        /// Set left right sides for web cut. Sort information by angles variants. For main beam use no need to create 4 section webs 
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="iI"></param>
        /// <param name="neighbourBeams"></param>
        /// <param name="neighbourChords"></param>
        /// <param name="memberCopingMembers"></param>
        /// <param name="verticalWebConnection"></param>
        private void AssignLeftRightBeamsAndSetComputedParameters(Truss truss, IntersectionInfo iI
            , List<IntersectionInfo> neighbourBeams, List<IntersectionInfo> neighbourChords
            , ref Dictionary<int, List<int>> memberCopingMembers, bool verticalWebConnection)
        {
            // Picks at most one neighbour per side of this web end, ordered by IntersectionAngle.
            // A main web prefers chords and falls back to other beams. A non-main web looks only
            // at neighbourBeams. At a start end the smallest angle is left and the largest is
            // right; at an end end the order flips. With several neighbours, the ones in between
            // are ignored.
            IntersectionInfo leftItem = null;
            IntersectionInfo rightItem = null;

            if (iI.isMainBeam)
            {
                if (iI.StartPoint)
                {
                    if (neighbourChords != null && neighbourChords.Count > 0)
                    {
                        if (neighbourChords.Count > 1)
                        {
                            leftItem = neighbourChords.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourChords.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            // A single neighbour fills only one side, chosen by its angle range.
                            // The other side stays null.
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourChords[0]);
                        }
                    }
                    else if (neighbourBeams != null && neighbourBeams.Count > 0)
                    {
                        if (neighbourBeams.Count > 1)
                        {
                            leftItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourBeams[0]);
                        }
                    }
                }
                else
                {
                    if (neighbourChords != null && neighbourChords.Count > 0)
                    {
                        if (neighbourChords.Count > 1)
                        {
                            leftItem = neighbourChords.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourChords.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourChords[0]);
                        }
                    }
                    else if (neighbourBeams != null && neighbourBeams.Count > 0)
                    {
                        if (neighbourBeams.Count > 1)
                        {
                            leftItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourBeams[0]);
                        }
                    }
                }
            }
            else
            {
                // A non-main web with no neighbourBeams ends with both sides null, so its
                // parameter set stays empty.
                if (neighbourBeams != null && neighbourBeams.Count > 0)
                {
                    if (iI.StartPoint)
                    {
                        leftItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                        rightItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                    }
                    else
                    {
                        leftItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                        rightItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                    }
                }
            }

            if (leftItem != null && rightItem != null)
            {
                // When both sides resolve to the same beam, or to parallel directions from the
                // node, only one side is kept. RemoveRedundantNeighbour keeps the side with the
                // smaller RealAngle.
                if (leftItem.Beam.Id.IntegerValue == rightItem.Beam.Id.IntegerValue || VectorUtils.AreParallel(leftItem.VectorFromHub, rightItem.VectorFromHub))
                {
                    RemoveRedundantNeighbour(iI, ref leftItem, ref rightItem);
                }

            }

            ComputeAndSetParameterValues(truss, iI, leftItem, rightItem, ref memberCopingMembers, verticalWebConnection);
        }

        /// <summary>
        /// Splits the full turn at π. At a start end, angles in (π, 2π] go right and all others go
        /// left. At an end end, angles in [0, π] go right and others go left. Example: 1.0 rad is
        /// left at a start end and right at an end end. Exactly π is left at a start end and right
        /// at an end end.
        /// </summary>
        private void AssignApropriateSideByOneBeam(IntersectionInfo iI, ref IntersectionInfo leftItem, ref IntersectionInfo rightItem, IntersectionInfo otherBeamInfo)
        {
            if (iI.StartPoint)
            {
                if (otherBeamInfo.IntersectionAngle > Math.PI && otherBeamInfo.IntersectionAngle <= Math.PI * 2)
                {
                    rightItem = otherBeamInfo;
                }
                else
                {
                    leftItem = otherBeamInfo;
                }
            }
            else
            {
                if (otherBeamInfo.IntersectionAngle >= 0 && otherBeamInfo.IntersectionAngle <= Math.PI)
                {
                    rightItem = otherBeamInfo;
                }
                else
                {
                    leftItem = otherBeamInfo;
                }
            }
        }

        /// <summary>
        /// Keeps the item with the smaller RealAngle. On equal angles the left item is dropped. iI
        /// is not consulted.
        /// </summary>
        private void RemoveRedundantNeighbour(IntersectionInfo iI, ref IntersectionInfo leftItem, ref IntersectionInfo rightItem)
        {
            if (leftItem.RealAngle < rightItem.RealAngle)
            {
                rightItem = null;
            }
            else
            {
                leftItem = null;
            }
        }

        /// <summary>
        /// Turns the chosen left and right neighbours into one parameter set on the web and records
        /// each pair as handled. A perpendicular neighbour gives a plain depth. An angled neighbour
        /// gives a side depth plus a cut angle of π/2 minus RealAngle. All values are gathered
        /// first and written in a single SetParameterValues call, so a key set by the left pass can
        /// be overwritten by the right pass.
        /// </summary>
        private void ComputeAndSetParameterValues(Truss truss, IntersectionInfo iI, IntersectionInfo leftItem, IntersectionInfo rightItem
            , ref Dictionary<int, List<int>> memberCopingMembers, bool verticalWebConnection)
        {
            Dictionary<string, object> parameterValues = new Dictionary<string, object>();

            // Right_End is set whenever a non-chord neighbour requested Cut_Start_HO, and Left_End
            // whenever one requested Cut_End_HO. The final block reads them before forcing those
            // flags.
            bool Left_End = false;
            bool Right_End = false;

            if (leftItem != null)
            {
                // Computed for both the perpendicular and the angled case. An angled web neighbour
                // in vertical connection mode then replaces it with 0.
                double depth = IntersectionInfo.GetDepth(truss, iI, leftItem);
                #region Depth
                // Recorded before any value is computed, so the pair counts as handled for the
                // later cut and cope passes.
                AddCutCopeMemeberForBeam(ref memberCopingMembers, iI.Beam, leftItem.Beam);

                if (leftItem.Perpendicular)
                {
                    // Both sides perpendicular, or only this side present: one square cut depth
                    // goes on this end.
                    if (rightItem == null || (rightItem != null && rightItem.Perpendicular))
                    {
                        if (iI.StartPoint)
                        {
                            parameterValues["B_Start"] = depth;
                        }
                        else
                        {
                            parameterValues["B_End"] = depth;
                        }
                    }
                    else
                    {
                        // Mixed case, with this side perpendicular and the other angled. The depth
                        // goes to the side-specific parameter, and a web neighbour, unlike a
                        // chord, also turns on the horizontal cut flag.
                        if (iI.StartPoint)
                        {
                            if (!leftItem.isChord)
                            {
                                parameterValues["Cut_Start_HO"] = true;
                                Right_End = true;
                            }
                            parameterValues["B_Left_Start"] = depth;
                        }
                        else
                        {
                            if (!leftItem.isChord)
                            {
                                parameterValues["Cut_End_HO"] = true;
                                Left_End = true;
                            }
                            parameterValues["B_Left_End"] = depth;
                        }
                    }

                }
                #endregion
                else
                {
                    // The cut angle is the complement of RealAngle. Example: RealAngle π/3, about
                    // 1.047, gives π/6, about 0.524. A RealAngle above π/2 gives a negative value.
                    double angle = (Math.PI / 2.0) - leftItem.RealAngle;

                    // In vertical connection mode, a web neighbour uses VerticalCutAngle and a
                    // depth of 0, so only the angle shapes this end.
                    if (!leftItem.isChord && verticalWebConnection)
                    {
                        angle = (Math.PI / 2.0) - leftItem.VerticalCutAngle;
                        depth = 0;
                    }

                    if (iI.StartPoint)
                    {
                        if (!leftItem.isChord)
                        {
                            parameterValues["Cut_Start_HO"] = true;
                            Right_End = true;
                        }

                        //right and left parameters are different to left and right angles
                        if (iI.isMainBeam && rightItem == null && angle < 0.001)
                        {
                            // For a main web with only a left neighbour and an angle below 0.001,
                            // that is zero or negative, the values move to the right-side
                            // parameters with the angle made positive. Example: −0.2 is stored as
                            // Ch_RSA 0.2, while 0.3 stays in Ch_LSA.
                            parameterValues["B_Right_Start"] = depth;
                            parameterValues["Ch_RSA"] = Math.Abs(angle);
                        }
                        else
                        {
                            parameterValues["B_Left_Start"] = depth;
                            parameterValues["Ch_LSA"] = angle;
                        }
                    }
                    else
                    {
                        if (!leftItem.isChord)
                        {
                            parameterValues["Cut_End_HO"] = true;
                            Left_End = true;
                        }

                        //right and left parameters are different to left and right angles
                        if (iI.isMainBeam && rightItem == null && angle < 0.001)
                        {
                            // Same swap at the end end: B_Right_End gets the depth and Ch_REA the
                            // absolute angle.
                            parameterValues["B_Right_End"] = depth;
                            parameterValues["Ch_REA"] = Math.Abs(angle);
                        }
                        else
                        {
                            parameterValues["B_Left_End"] = depth;
                            parameterValues["Ch_LEA"] = angle;
                        }
                    }
                }
            }

            // Mirror of the left branch with the sides swapped. It runs second, so when both sides
            // are perpendicular, B_Start or B_End ends with the right neighbour's depth.
            if (rightItem != null)
            {
                double depth = IntersectionInfo.GetDepth(truss, iI, rightItem);
                #region Depth
                AddCutCopeMemeberForBeam(ref memberCopingMembers, iI.Beam, rightItem.Beam);

                if (rightItem.Perpendicular)
                {
                    if (leftItem == null || (leftItem != null && leftItem.Perpendicular))
                    {
                        if (iI.StartPoint)
                        {
                            parameterValues["B_Start"] = depth;
                        }
                        else
                        {
                            parameterValues["B_End"] = depth;
                        }
                    }
                    else
                    {
                        if (iI.StartPoint)
                        {
                            if (!rightItem.isChord)
                            {
                                parameterValues["Cut_Start_HO"] = true;
                                Right_End = true;
                            }
                            parameterValues["B_Right_Start"] = depth;
                        }
                        else
                        {
                            if (!rightItem.isChord)
                            {
                                parameterValues["Cut_End_HO"] = true;
                                Left_End = true;
                            }
                            parameterValues["B_Right_End"] = depth;
                        }
                    }
                }
                #endregion
                else
                {
                    double angle = (Math.PI / 2.0) - rightItem.RealAngle;

                    if (!rightItem.isChord && verticalWebConnection)
                    {
                        angle = (Math.PI / 2.0) - rightItem.VerticalCutAngle;
                        depth = 0;
                    }

                    if (iI.StartPoint)
                    {
                        if (!rightItem.isChord)
                        {
                            parameterValues["Cut_Start_HO"] = true;
                            Right_End = true;
                        }

                        //right and left parameters are different to left and right angles
                        if (iI.isMainBeam && leftItem == null && angle < 0.001)
                        {
                            // A main web with only a right neighbour at a non-positive angle
                            // stores its values on the left parameters. This mirrors the swap in
                            // the left branch.
                            parameterValues["B_Left_Start"] = depth;
                            parameterValues["Ch_LSA"] = Math.Abs(angle);
                        }
                        else
                        {
                            parameterValues["B_Right_Start"] = depth;
                            parameterValues["Ch_RSA"] = angle;
                        }
                    }
                    else
                    {
                        if (!rightItem.isChord)
                        {
                            parameterValues["Cut_End_HO"] = true;
                            Left_End = true;
                        }

                        //right and left parameters are different to left and right angles
                        if (iI.isMainBeam && leftItem == null && angle < 0.001)
                        {
                            parameterValues["B_Left_End"] = depth;
                            parameterValues["Ch_LEA"] = Math.Abs(angle);
                        }
                        else
                        {
                            parameterValues["B_Right_End"] = depth;
                            parameterValues["Ch_REA"] = angle;
                        }

                    }
                }
            }

            // When both sides exist and at least one is angled, the horizontal cut flag for this
            // end is forced on, unless a web neighbour already set it. Example: two chord
            // neighbours at a start end, one of them angled, leave Right_End false, so
            // Cut_Start_HO is set here.
            if (leftItem != null && rightItem != null)
            {
                if (!leftItem.Perpendicular || !rightItem.Perpendicular)
                {
                    if (iI.StartPoint)
                    {
                        if (!Right_End)
                        {
                            parameterValues["Cut_Start_HO"] = true;
                        }
                    }
                    else
                    {
                        if (!Left_End)
                        {
                            parameterValues["Cut_End_HO"] = true;
                        }
                    }
                }

            }

            // Keys absent from the set keep their current values, which are the ones
            // ResetParameters wrote when the caller is MakeCopingByParameters.
            iI.Beam.SetParameterValues(parameterValues);
        }

        /// <summary>
        /// Writes the horizontal cut flag and the left-side depth for the end of iI that sits at
        /// the node. The depth comes from GetDepth against the connected web, and the pair is
        /// recorded as handled. If either argument is null, nothing happens.
        /// </summary>
        private void ComputeAndSetParameterValuesForPerpendicularWebIntersectinWebNotFromHub(Truss truss, IntersectionInfo iI, IntersectionInfo connectedToWeb, ref Dictionary<int, List<int>> memberCopingMembers)
        {
            if (connectedToWeb != null && iI != null)
            {
                Dictionary<string, object> parameterValues = new Dictionary<string, object>();

                double depth = IntersectionInfo.GetDepth(truss, iI, connectedToWeb);

                #region Depth
                AddCutCopeMemeberForBeam(ref memberCopingMembers, iI.Beam, connectedToWeb.Beam);

                if (iI.StartPoint)
                {
                    //need cut both webs
                    parameterValues["Cut_Start_HO"] = true;

                    //and set B_Left_Start by depth value
                    parameterValues["B_Left_Start"] = depth;
                }
                else
                {
                    //need cut both webs
                    parameterValues["Cut_End_HO"] = true;
                    //and set B_Left_End by depth value
                    parameterValues["B_Left_End"] = depth;
                }
                #endregion

                iI.Beam.SetParameterValues(parameterValues);
            }
        }

        #endregion

        #region Cuts without hubs

        /// <summary>
        /// Set main web: the center one of three webs, otherwise the most vertical one
        /// </summary>
        /// <param name="websToProceed"></param>
        /// <param name="memeberIdCurveDic"></param>
        /// <returns></returns>
        private void SetMainWebByAngleOrCenterMember(ref List<IntersectionInfoContainer> websToProceed, Dictionary<int, Curve> memeberIdCurveDic, Plane trussLocationLinePlane)
        {
            // With exactly three webs, the centre one is sought and may be left unmarked. Any
            // other count reorders the list by steepness and marks its first element main. The
            // list is passed by ref, and webs missing from the curve map are dropped by the
            // reordering, so the caller's list can shrink. An exception leaves no web marked main.
            try
            {
                if (websToProceed.Count == 3)
                {
                    SetMainWebForCenterBeam(websToProceed);
                }
                else
                {
                    OrderWebsByMostVertical(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);
                    // On an empty list this index throws, and the catch leaves nothing marked.
                    websToProceed[0].MainBeam.isMainBeam = true;
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Try to divide Chords and Webs in groupping by angle. first is main, second 2 is by one side, third and fourth by another side.
        /// </summary>
        /// <param name="websToProceed"></param>
        /// <param name="memeberIdCurveDic"></param>
        /// <returns></returns>
        private bool SetMainWebs(IntersectionInfo webNotFromHub, ref List<IntersectionInfoContainer> websToProceed, Dictionary<int, Curve> memeberIdCurveDic, XYZ planeNormal, Plane trussLocationLinePlane)
        {
            // Splits the webs into two groups by whether their direction from the node turns less
            // than π about the normal from the reference direction, which puts them on one side of
            // that web's line or the other. In each group, the web closest to perpendicular to the
            // reference is marked main. Groups of four or more also have their neighbour lists
            // trimmed. Returns true once any group is processed, and false when an argument is
            // null.
            if (webNotFromHub != null)
            {
                if (websToProceed != null)
                {
                    if (planeNormal != null)
                    {
                        // The reference is the curve direction of the web without a direction from
                        // the node, not a direction measured from the node.
                        XYZ referenceVector = webNotFromHub.LocationCurve.GetVectorOfCurve();

                        // AngleOnPlaneTo gives an angle from 0 to 2π about the normal. The groups
                        // are ordered with the false key first.
                        var groupedByAngle = websToProceed
                            .GroupBy(w => referenceVector.AngleOnPlaneTo(w.MainBeam.VectorFromHubNormalized, planeNormal) < Math.PI)
                            .OrderBy(group => group.Key);

                        // A non-empty websToProceed always yields at least one group.
                        if (groupedByAngle != null && groupedByAngle.Count() > 0)
                        {
                            foreach (var groupedItem in groupedByAngle)
                            {
                                List<IntersectionInfoContainer> websToProceedFromGroup = groupedItem.ToList();

                                // Sorted by the absolute dot product with the reference direction,
                                // so the most perpendicular web comes first. Example: values of
                                // 0.1 and 0.7 put the 0.1 web first.
                                OrderWebsByMostPerpendicular(ref websToProceedFromGroup, referenceVector, planeNormal);

                                websToProceedFromGroup[0].MainBeam.isMainBeam = true;

                                IntersectionInfoContainer mainWeb = null;

                                // Marks the main web through websToProceed as well and keeps a
                                // handle to it for trimming neighbours below.
                                foreach (IntersectionInfoContainer web in websToProceed)
                                {
                                    if (web.MainBeam.Beam.Id == websToProceedFromGroup[0].MainBeam.Beam.Id)
                                    {
                                        web.MainBeam.isMainBeam = true;
                                        mainWeb = web;
                                        break;
                                    }
                                }

                                // Only groups of four or more are trimmed. In smaller groups every
                                // web keeps all neighbours collected at the node.
                                if (websToProceedFromGroup.Count > 3 && mainWeb != null)
                                {
                                    //add other to connect only with main web

                                    var websToProceedOrdered = websToProceedFromGroup.OrderBy(w => referenceVector.AngleOnPlaneTo(w.MainBeam.VectorFromHubNormalized, planeNormal)).ToList();
                                    // Position of the main web when the group is ordered by angle
                                    // about the normal.
                                    var mainItemPosition = websToProceedOrdered.FindIndex(x => x.MainBeam.isMainBeam);

                                    for (int i = 0; i < websToProceedOrdered.Count; i++)
                                    {
                                        foreach (var web in websToProceed)
                                        {
                                            if (!web.MainBeam.isMainBeam)
                                            {
                                                if (websToProceedOrdered[i].MainBeam.Beam.Id == web.MainBeam.Beam.Id)
                                                {
                                                    if (i != mainItemPosition)
                                                    {
                                                        // The outermost webs by angle keep only the main web
                                                        // and the web without a direction as neighbours.
                                                        if (i == 0 || i == websToProceedOrdered.Count - 1)
                                                        {
                                                            web.neighbourBeams = web.neighbourBeams
                                                                .Where(x => x.Beam.Id == mainWeb.MainBeam.Beam.Id || x.Beam.Id == webNotFromHub.Beam.Id)
                                                                .Select(x => x).ToList();
                                                        }
                                                        else if (i != mainItemPosition)
                                                        {
                                                            // An inner web keeps the main web plus its adjacent
                                                            // web on the side away from the main web. Example:
                                                            // with the order A, B, M, C, D and M main, B keeps M
                                                            // and A, and C keeps M and D.
                                                            if (i < mainItemPosition)
                                                            {
                                                                web.neighbourBeams = web.neighbourBeams
                                                                    .Where(x => x.Beam.Id == mainWeb.MainBeam.Beam.Id || x.Beam.Id == websToProceedOrdered[i - 1].MainBeam.Beam.Id)
                                                                    .Select(x => x).ToList();
                                                            }
                                                            else if (i > mainItemPosition)
                                                            {
                                                                web.neighbourBeams = web.neighbourBeams
                                                                    .Where(x => x.Beam.Id == mainWeb.MainBeam.Beam.Id || x.Beam.Id == websToProceedOrdered[i + 1].MainBeam.Beam.Id)
                                                                    .Select(x => x).ToList();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                            // Returning true makes the caller move the web without a direction
                            // into neighbourChords of each main web.
                            return true;
                        }
                        else
                        {
                            // Reached only when grouping produced no group. The method then still
                            // returns false.
                            SetMainWebByAngleOrCenterMember(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);
                        }
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Replaces the list with its elements sorted by ascending absolute dot product with the
        /// reference vector. The sorted pairs are rebuilt into a dictionary, and its keys become
        /// the new list.
        /// </summary>
        private void OrderWebsByMostPerpendicular(ref List<IntersectionInfoContainer> websToProceedFromGroup, XYZ referenceVector, XYZ planeNormal)
        {
            Dictionary<IntersectionInfoContainer, double> webIdByAngleFromLeftRightButtonWebDic = new Dictionary<IntersectionInfoContainer, double>();

            foreach (IntersectionInfoContainer web in websToProceedFromGroup)
            {
                //The closer the vector is to being perpendicular, the closer the dot product will be to zero.
                webIdByAngleFromLeftRightButtonWebDic.Add(web, Math.Abs(referenceVector.DotProduct(web.MainBeam.VectorFromHubNormalized)));
            }
            webIdByAngleFromLeftRightButtonWebDic = webIdByAngleFromLeftRightButtonWebDic.OrderBy(x => x.Value).ToDictionary(x => x.Key, y => y.Value);
            websToProceedFromGroup = webIdByAngleFromLeftRightButtonWebDic.Keys.ToList();
        }

        /// <summary>
        /// For each web with exactly two non-chord neighbours, records the smaller and larger
        /// RealAngle to them. The main web is the one whose smaller and larger angles both equal
        /// the minimum across all three. If fewer than three webs qualify, or no web holds both
        /// minima, none is marked. Example: pairs (0.4, 0.5), (0.4, 1.2) and (0.5, 1.2) make the
        /// first web main.
        /// </summary>
        private static void SetMainWebForCenterBeam(List<IntersectionInfoContainer> websToProceed)
        {
            List<Tuple<IntersectionInfoContainer, double, double>> beamsWithAngles = new List<Tuple<IntersectionInfoContainer, double, double>>();
            foreach (IntersectionInfoContainer iiContainer in websToProceed)
            {
                try
                {
                    // Only web neighbours count; chords at the node are excluded from the angle
                    // pair.
                    List<IntersectionInfo> neighbourSlopeWebs = iiContainer.neighbourBeams.Where(info => !info.isChord).ToList();
                    if (neighbourSlopeWebs != null && neighbourSlopeWebs.Count == 2)
                    {
                        beamsWithAngles.Add(new Tuple<IntersectionInfoContainer, double, double>(iiContainer,
                            neighbourSlopeWebs[0].RealAngle < neighbourSlopeWebs[1].RealAngle ? neighbourSlopeWebs[0].RealAngle : neighbourSlopeWebs[1].RealAngle,
                            neighbourSlopeWebs[0].RealAngle > neighbourSlopeWebs[1].RealAngle ? neighbourSlopeWebs[0].RealAngle : neighbourSlopeWebs[1].RealAngle
                            )
                            );
                    }
                }
                catch (Exception exception)
                {
                }

            }

            if (beamsWithAngles != null && beamsWithAngles.Count == 3)
            {
                IntersectionInfoContainer mainBeam = beamsWithAngles
                    .Where(t => t.Item2.IsDoublesEqual(beamsWithAngles.Min(x => x.Item2)) && t.Item3.IsDoublesEqual(beamsWithAngles.Min(x => x.Item3)))
                    .Select(t => t.Item1).FirstOrDefault();

                if (mainBeam != null)
                {
                    foreach (IntersectionInfoContainer iiContainer in websToProceed)
                    {
                        if (iiContainer.MainBeam.Beam.Id.IntegerValue == mainBeam.MainBeam.Beam.Id.IntegerValue)
                        {
                            iiContainer.MainBeam.isMainBeam = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorts by angle with the truss location plane, largest first, so the web closest to
        /// perpendicular to the plane leads. Webs whose id is not in the curve map are left out of
        /// the result, so the caller's list can shrink.
        /// </summary>
        private void OrderWebsByMostVertical(ref List<IntersectionInfoContainer> websToProceed, Dictionary<int, Curve> memeberIdCurveDic, Plane trussLocationLinePlane)
        {
            Dictionary<IntersectionInfoContainer, double> webIdByAngleFromLeftRightButtonWebDic = new Dictionary<IntersectionInfoContainer, double>();

            foreach (IntersectionInfoContainer web in websToProceed)
            {
                if (memeberIdCurveDic.ContainsKey(web.MainBeam.Beam.Id.IntegerValue))
                {
                    webIdByAngleFromLeftRightButtonWebDic.Add(web, (memeberIdCurveDic[web.MainBeam.Beam.Id.IntegerValue] as Line).GetAngleWithPlain(trussLocationLinePlane, false));
                }
            }
            webIdByAngleFromLeftRightButtonWebDic = webIdByAngleFromLeftRightButtonWebDic.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, y => y.Value);
            websToProceed = webIdByAngleFromLeftRightButtonWebDic.Keys.ToList();
        }

        /// <summary>
        /// Same ordering for plain family instances, keyed by element id, with the same dropping of
        /// unmapped webs.
        /// </summary>
        private void OrderWebsByMostVertical(ref List<FamilyInstance> webs, Dictionary<int, Curve> memeberIdCurveDic, Plane trussLocationLinePlane)
        {
            Dictionary<FamilyInstance, double> webIdByAngleFromLeftRightButtonWebDic = new Dictionary<FamilyInstance, double>();

            foreach (FamilyInstance web in webs)
            {
                if (memeberIdCurveDic.ContainsKey(web.Id.IntegerValue))
                {
                    webIdByAngleFromLeftRightButtonWebDic.Add(web, (memeberIdCurveDic[web.Id.IntegerValue] as Line).GetAngleWithPlain(trussLocationLinePlane, false));
                }
            }
            webIdByAngleFromLeftRightButtonWebDic = webIdByAngleFromLeftRightButtonWebDic.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, y => y.Value);
            webs = webIdByAngleFromLeftRightButtonWebDic.Keys.ToList();
        }

        #endregion

        /// <summary>
        /// Extract chords and webs lists from nodded elements
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="chordsIds"></param>
        /// <param name="hub"></param>
        /// <param name="webs"></param>
        /// <param name="chords"></param>
        public static void ExtractWebsAndChords(Truss truss, List<int> chordsIds, AgaHub hub, ref List<FamilyInstance> webs, ref List<FamilyInstance> chords)
        {
            // Appends to the lists passed in without clearing them. Elements in the hub that are
            // not beam family instances are ignored, and membership in chordsIds alone decides
            // chord or web.
            foreach (Element e in hub.ElementsInHub)
            {
                FamilyInstance fi = e as FamilyInstance;

                if (fi != null && Core.Core.isBeam(fi))
                {
                    if (chordsIds.Contains(fi.Id.IntegerValue))
                    {
                        chords.Add(fi);
                    }
                    else
                    {
                        webs.Add(fi);
                    }
                }
            }
        }

        /// <summary>
        /// True for angles in the closed range from 0 to π. This is the same split
        /// AssignApropriateSideByOneBeam uses at an end end.
        /// </summary>
        private static bool IsIAndIIGroup(double angle)
        {
            bool isBetween = false;
            if (angle >= 0 && angle <= Math.PI)
            {
                isBetween = true;
            }
            return isBetween;
        }

        /// <summary>
        /// True for angles in (π, 2π]. Together with the test above it covers 0 to 2π, with π only
        /// on the first side.
        /// </summary>
        private static bool IsIIIAndIVGroup(double angle)
        {
            bool isBetween = false;
            if (angle > Math.PI && angle <= Math.PI * 2)
            {
                isBetween = true;
            }
            return isBetween;
        }

        /// <summary>
        /// Cutting method
        /// </summary>
        /// <param name="selectedTrusses"></param>
        /// <param name="copingDistance"></param>
        /// <param name="cutTrussMembers"></param>
        /// <param name="copeTrussMembers"></param>
        /// <param name="cutWebsFirst"></param>
        /// <param name="removeCuts"></param>
        public void MakeCoping(List<Truss> selectedTrusses, double copingDistance, bool cutTrussMembers = false, bool copeTrussMembers = false, bool cutWebsFirst = false, bool removeCuts = true)
        {
            // Does nothing unless cutting or coping is requested. For each truss it optionally
            // removes existing cuts, then runs the web pass and the chord pass in the order
            // cutWebsFirst selects. Both passes share one record of handled pairs, so the second
            // pass skips pairs the first one cut or coped.
            if (cutTrussMembers || copeTrussMembers)
            {
                for (int k = 0; k < selectedTrusses.Count; ++k)
                {
                    List<FamilyInstance> trussMembers = new List<FamilyInstance>();
                    List<FamilyInstance> truss_Chords_notvertical = new List<FamilyInstance>();
                    List<FamilyInstance> truss_VerticalMembers = new List<FamilyInstance>();
                    List<int> chordsIds = new List<int>();
                    List<FamilyInstance> zeroVolumeMembers = new List<FamilyInstance>();

                    // The web pass below receives truss_VerticalMembers as its candidate list,
                    // while the chord pass receives every member.
                    TrussUtils.GetTrussMembers(selectedTrusses[k], out trussMembers, out truss_Chords_notvertical, out truss_VerticalMembers, out chordsIds, out zeroVolumeMembers);

                    if (removeCuts)
                    {
                        // Clears cuts between all member pairs first, so new copes and cuts do not
                        // stack on earlier ones from a previous run.
                        RemoveCutsFromAllBeams(trussMembers);
                    }

                    Dictionary<int, List<int>> memberCopingMembers = new Dictionary<int, List<int>>();
                    Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(selectedTrusses[k]);

                    if (cutWebsFirst)
                    {
                        MakeCopingMembers(ref memberCopingMembers, truss_VerticalMembers, chordsIds, copingDistance, trussLocationLinePlane, cutTrussMembers, copeTrussMembers);
                        MakeCopingCords(ref memberCopingMembers, selectedTrusses[k], truss_Chords_notvertical, chordsIds, trussMembers, copingDistance, cutTrussMembers, copeTrussMembers, true);
                    }
                    else
                    {
                        MakeCopingCords(ref memberCopingMembers, selectedTrusses[k], truss_Chords_notvertical, chordsIds, trussMembers, copingDistance, cutTrussMembers, copeTrussMembers, true);
                        MakeCopingMembers(ref memberCopingMembers, truss_VerticalMembers, chordsIds, copingDistance, trussLocationLinePlane, cutTrussMembers, copeTrussMembers);

                    }
                }
            }
        }

        /// <summary>
        /// Visits every ordered pair of distinct members. It removes a solid-solid cut if one
        /// exists between them, otherwise an instance void cut with the pair in the order it was
        /// found, each in its own SubTransaction. Both orders of a pair are visited, so a void cut
        /// in either direction is found. An exception rolls back the open SubTransaction and
        /// abandons the remaining pairs.
        /// </summary>
        private void RemoveCutsFromAllBeams(List<FamilyInstance> members)
        {
            SubTransaction st = null;
            try
            {
                foreach (FamilyInstance el1 in members)
                {
                    foreach (FamilyInstance el2 in members)
                    {
                        if (el1 != null && el2 != null && el1.Id.IntegerValue != el2.Id.IntegerValue)
                        {
                            bool cutsSeconds = false;

                            // cutsSeconds from CutExistsBetweenElements is passed on to choose the
                            // argument order of the removal.
                            if (SolidSolidCutUtils.CutExistsBetweenElements(el1, el2, out cutsSeconds))
                            {
                                st = new SubTransaction(_document);
                                st.Start();

                                RemoveCutBetweenBeams(el1, el2, cutsSeconds);
                                st.Commit();
                            }
                            else if (InstanceVoidCutUtils.InstanceVoidCutExists(el1, el2))
                            {
                                st = new SubTransaction(_document);
                                st.Start();

                                RemoveVoidCutBetweenBeams(el1, el2);
                                st.Commit();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (st != null && st.GetStatus() == TransactionStatus.Started)
                {
                    st.RollBack();
                }
            }

        }

        /// <summary>
        /// Like the overload above, but only for pairs whose first member is in zeroVolumeMembers,
        /// and only for solid-solid cuts. Void cuts are left in place.
        /// </summary>
        private void RemoveCutsFromAllBeams(List<FamilyInstance> zeroVolumeMembers, List<FamilyInstance> allMembers)
        {
            SubTransaction st = null;
            try
            {
                foreach (FamilyInstance el1 in zeroVolumeMembers)
                {
                    foreach (FamilyInstance el2 in allMembers)
                    {
                        if (el1 != null && el2 != null && el1.Id.IntegerValue != el2.Id.IntegerValue)
                        {
                            bool cutsSeconds = false;

                            if (SolidSolidCutUtils.CutExistsBetweenElements(el1, el2, out cutsSeconds))
                            {
                                st = new SubTransaction(_document);
                                st.Start();

                                RemoveCutBetweenBeams(el1, el2, cutsSeconds);
                                st.Commit();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (st != null && st.GetStatus() == TransactionStatus.Started)
                {
                    st.RollBack();
                }
            }

        }

        /// <summary>
        /// Integer ids of the non-null members, in input order. A null list gives an empty list.
        /// </summary>
        private static List<int> CollectCordsIds(List<FamilyInstance> cords)
        {
            List<int> cordsIds = new List<int>();
            if (cords != null)
            {
                foreach (FamilyInstance el in cords)
                {
                    if (el != null && el.Id != null)
                    {
                        cordsIds.Add(el.Id.IntegerValue);
                    }
                }
            }

            return cordsIds;
        }

        /// <summary>
        /// Runs MakeCoping4Selected for every member not listed in cordsIds, each in its own
        /// SubTransaction. With a null or empty id list, every member is processed.
        /// </summary>
        public void MakeCopingMembers(ref Dictionary<int, List<int>> memberCopingMembers, List<FamilyInstance> allBeams, List<int> cordsIds, double copingDistance, Plane trussLocationLinePlane, bool cutTrussMembers = false, bool copeTrussMembers = false)
        {
            foreach (FamilyInstance el in allBeams)
            {
                if (cordsIds != null && cordsIds.Count > 0 && el != null && el.Id != null && cordsIds.Contains(el.Id.IntegerValue))
                {

                }
                else
                {

                    SubTransaction st = new SubTransaction(_document);
                    st.Start();
                    MakeCoping4Selected(ref memberCopingMembers, el, copingDistance, allBeams, trussLocationLinePlane, cutTrussMembers, copeTrussMembers);
                    st.Commit();
                }
            }
        }

        /// <summary>
        /// Make coping/cut for member
        /// </summary>
        /// <param name="oBeam"></param>
        /// <param name="copingDistance"></param>
        /// <param name="lstBeams"></param>
        /// <param name="trussLocationLinePlane"></param>
        /// <param name="cutTrussMembers"></param>
        /// <param name="copeTrussMembers"></param>
        private void MakeCoping4Selected(ref Dictionary<int, List<int>> memberCopingMembers, FamilyInstance oBeam, double copingDistance, List<FamilyInstance> lstBeams, Plane trussLocationLinePlane, bool cutTrussMembers = false, bool copeTrussMembers = false)
        {
            // Only non-vertical webs act as the main member here. Each other web in the list that
            // meets it, and is at least as steep against the truss plane, is coped or cut against
            // it, unless the pair was already handled. Normally the flatter web is the one coped
            // or cut, and the steeper one is the cutter.
            if (!Core.Core.isBeam(oBeam))
                return;
            if (oBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
                return;
            if (cutTrussMembers && oBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                return;

            // A web within 0.001 rad of π/2 to the truss plane is never the main member here; it
            // is only ever the other member.
            double angle = oBeam.GetAngleWithPlain(trussLocationLinePlane);

            if (Math.Abs(Math.PI / 2 - angle) < 0.001)
            {
                return;
            }

            LocationCurve lcMainBeam = oBeam.Location as LocationCurve;
            Line oLine = null;
            if (lcMainBeam.Curve is Line)
            {
                oLine = lcMainBeam.Curve as Line;

                XYZ oBeamStart = oLine.GetEndPoint(0);
                XYZ oBeamEnd = oLine.GetEndPoint(1);
            }

            foreach (FamilyInstance oMemberBeam in lstBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(oMemberBeam))
                        continue;

                    if (oMemberBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
                        continue;

                    // The record is checked in both directions, so a pair handled by an earlier
                    // pass is skipped.
                    if (CheckIfNotAlreadyCopedCuted(memberCopingMembers, oBeam, oMemberBeam))
                    {
                        continue;
                    }

                    LocationCurve lcBeam = oMemberBeam.Location as LocationCurve;
                    if (lcBeam.Curve is Line)
                    {
                        Line oMemberLine = lcBeam.Curve as Line;

                        // Tries the intersection of the two lines, passing 9 as the second
                        // argument. When it returns null, a point from
                        // GetIntersectionPointByMinimumDistanceBetweenEndPoints is tried.
                        XYZ intersectionPoint = oMemberLine.GetLinesIntersectionPoint(oLine, 9);

                        if (intersectionPoint == null)
                        {
                            intersectionPoint = oMemberLine.GetIntersectionPointByMinimumDistanceBetweenEndPoints(oLine);
                        }

                        if (intersectionPoint != null)
                        {
                            double memberAngle = oMemberBeam.GetAngleWithPlain(trussLocationLinePlane);

                            // Skipped when the main web is steeper. The pair is then handled when
                            // the other web is the main member.
                            if (angle > memberAngle)
                            {
                                continue;
                            }

                            // True only for two perpendicular webs where the other web is vertical
                            // and the meeting point lies within 0.0001 of one of its ends. In that
                            // case the vertical web is the one coped or cut.
                            bool cutIsReversed = CheckIfReversedCopeCutNeeded(intersectionPoint, oBeam, oLine, oMemberBeam, oMemberLine);

                            if (copeTrussMembers)
                            {
                                double beamBTransformed = oMemberBeam.GetBeamBTransformed() / 2.0;

                                double aa = oMemberBeam.Angle(oBeam);

                                if (Math.Abs(aa - Math.PI / 2) > 0.001)
                                {
                                    if (aa > Math.PI / 2)
                                    {
                                        aa = Math.PI - aa;
                                    }

                                    double bb = oBeam.GetBeamBTransformed();

                                    double cc = beamBTransformed / Math.Sin(aa);
                                    double dd = bb / 2.0 / Math.Tan(aa);
                                }

                                // Only the unreversed cope is recorded in memberCopingMembers.
                                if (!cutIsReversed)
                                {
                                    oBeam.AddCoping(oMemberBeam);
                                    AddCutCopeMemeberForBeam(ref memberCopingMembers, oBeam, oMemberBeam);
                                }
                                else
                                {
                                    oMemberBeam.AddCoping(oBeam);
                                }

                                // Sets the coping distance on the main web after every cope,
                                // including reversed ones where the other web was coped.
                                Parameter cD = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (cD != null)
                                {
                                    cD.Set(copingDistance);
                                }
                            }
                            else if (cutTrussMembers)
                            {
                                // CutBeams takes the cutting member first. Normally the other web
                                // cuts the main web; when reversed, the main web cuts the other.
                                if (!cutIsReversed)
                                {
                                    CutBeams(oMemberBeam, oBeam);
                                    AddCutCopeMemeberForBeam(ref memberCopingMembers, oMemberBeam, oBeam);
                                }
                                else
                                {
                                    CutBeams(oBeam, oMemberBeam);
                                    AddCutCopeMemeberForBeam(ref memberCopingMembers, oBeam, oMemberBeam);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                }
            }
        }

        /// <summary>
        /// Here oMainBeam and oMainLine are the caller's other member. The end-point test uses a
        /// tolerance of 0.0001.
        /// </summary>
        private static bool CheckIfReversedCopeCutNeeded(XYZ intersectionPoint, FamilyInstance oBeam, Line oLine, FamilyInstance oMainBeam, Line oMainLine)
        {
            bool result = false;
            if (oBeam.StructuralUsage == StructuralInstanceUsage.TrussWeb && oMainBeam.StructuralUsage == StructuralInstanceUsage.TrussWeb)
            {
                if (oLine.IsLinesPerpendicular(oMainLine))
                {
                    if (oMainLine.IsCurveVertical())
                    {
                        if (intersectionPoint.DistanceTo(oMainLine.GetEndPoint(0)) < 0.0001 || intersectionPoint.DistanceTo(oMainLine.GetEndPoint(1)) < 0.0001)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// External copings with cut and depth for webs
        /// </summary>
        /// <param name="memberCopingMembers"></param>
        /// <param name="truss"></param>
        /// <param name="cords"></param>
        /// <param name="chordsIds"></param>
        /// <param name="allBeams"></param>
        /// <param name="copingDistance"></param>
        /// <param name="cutTrussMembers"></param>
        /// <param name="copeTrussMembers"></param>
        /// <param name="unboundWithWeb"></param>
        public void MakeCopingCords(ref Dictionary<int, List<int>> memberCopingMembers, Truss truss, List<FamilyInstance> cords, List<int> cordsIds, List<FamilyInstance> allBeams, double copingDistance,
            bool cutTrussMembers = false, bool copeTrussMembers = false, bool unboundWithWeb = true, bool onlyWithChordOrInverseWithBeams = false)
        {
            // Runs MakeCopingTrussChord for every chord in its own SubTransaction, collecting
            // copes to undo and extension parameters to reset. After all chords are done, copes
            // between two chords are removed again. Each recorded extension parameter is then set
            // to its member's beam height, not to the value recorded with it.
            List<CopingInfo> copings2Remove = new List<CopingInfo>();
            ParameterInfoList removeParameterInfoList = new ParameterInfoList();

            foreach (FamilyInstance el in cords)
            {
                SubTransaction st = new SubTransaction(_document);
                st.Start();
                MakeCopingTrussChord(ref memberCopingMembers, truss, el, cordsIds, allBeams, copingDistance, ref copings2Remove, ref removeParameterInfoList, cutTrussMembers, copeTrussMembers, onlyWithChordOrInverseWithBeams, unboundWithWeb);
                st.Commit();
            }

            // Runs after the per-chord SubTransactions are committed, so it depends on the
            // caller's transaction still being open.
            foreach (CopingInfo ci in copings2Remove)
            {
                ci.CutBeam.RemoveCoping(ci.MainBeam);
            }

            if (removeParameterInfoList != null && removeParameterInfoList.Parameters != null)
            {
                foreach (ParameterInfo pi in removeParameterInfoList.Parameters)
                {
                    double h = pi.Element.GetBeamH();
                    pi.Element.SetParameterValue(pi.ParameterName, h);
                }
            }
        }

        /// <summary>
        /// Make coping/cutting for top and bottom chords and with web elements
        /// </summary>
        /// <param name="oMainBeam"></param>
        /// <param name="truss"></param>
        /// <param name="cordsIds"></param>
        /// <param name="allBeams"></param>
        /// <param name="copingDistance"></param>
        /// <param name="copings2Remove"></param>
        /// <param name="removeParameterInfoList"></param>
        /// <param name="cutTrussMembers"></param>
        /// <param name="copeTrussMembers"></param>
        /// <param name="onlyWithChordOrInverseWithBeams"></param>
        /// <param name="unboundWithWeb"></param>
        public void MakeCopingTrussChord(ref Dictionary<int, List<int>> memberCopingMembers, Truss truss, FamilyInstance oMainBeam, List<int> cordsIds, List<FamilyInstance> allBeams
            , double copingDistance, ref List<CopingInfo> copings2Remove, ref ParameterInfoList removeParameterInfoList, bool cutTrussMembers = false, bool copeTrussMembers = false, bool onlyWithChordOrInverseWithBeams = false, bool unboundWithWeb = true)
        {
            // Uses oMainBeam as the cutting chord and walks every beam in allBeams. It skips
            // handled pairs and filters chords, then finds where the other member meets the main
            // line. It sets an end extension on the other member equal to the clearance depth,
            // then copes or cuts it against the main chord. A top chord may act on top and bottom
            // chords; other chords only act on non-chords.
            if (!Core.Core.isBeam(oMainBeam))
                return;
            LocationCurve lcMainBeam = oMainBeam.Location as LocationCurve;
            Line oMainLine = null;
            XYZ oBeamStart = null;
            XYZ oBeamEnd = null;
            // Half of the main chord's transformed width, which is the base of every depth
            // computed below.
            double beamBTransformed = oMainBeam.GetBeamBTransformed() / 2.0;
            if (lcMainBeam.Curve is Line)
            {
                oMainLine = lcMainBeam.Curve as Line;

                oBeamStart = oMainLine.GetEndPoint(0);
                oBeamEnd = oMainLine.GetEndPoint(1);
            }

            bool mainChord = false;
            try
            {
                // Only a top chord main beam may interact with other chords. If the truss lookup
                // throws, the chord is treated as not top.
                TrussMemberInfo tmi = truss.GetTrussMemberInfo(oMainBeam.Id);
                if (tmi.memberTypeKey == TrussMemberType.TopChord)
                {
                    mainChord = true;
                }
            }
            catch
            {
            }

            foreach (FamilyInstance oBeam in allBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(oBeam))
                    {
                        continue;
                    }

                    if (CheckIfNotAlreadyCopedCuted(memberCopingMembers, oMainBeam, oBeam))
                    {
                        continue;
                    }

                    bool otherChord = false;
                    bool leftRightChordSystem = false;
                    if (cordsIds != null && cordsIds.Count > 0 && oBeam != null && oBeam.Id != null)
                    {
                        // Other chords are considered only when the main beam is a top chord.
                        // Another top chord with chord usage sets leftRightChordSystem, and a
                        // bottom chord with chord usage sets otherChord. Any other member type, or
                        // a failed lookup, is skipped. Members not in cordsIds go straight to the
                        // geometry checks.
                        if (cordsIds.Contains(oBeam.Id.IntegerValue))
                        {
                            if (mainChord)
                            {
                                try
                                {
                                    TrussMemberInfo tmi2 = truss.GetTrussMemberInfo(oBeam.Id);
                                    if (tmi2.memberTypeKey != TrussMemberType.BottomChord && tmi2.memberTypeKey != TrussMemberType.TopChord)
                                    {
                                        continue;
                                    }

                                    if (tmi2.memberTypeKey == TrussMemberType.TopChord && oBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                    {
                                        if (oMainBeam.Id == oBeam.Id)
                                        {
                                            continue;
                                        }
                                        leftRightChordSystem = true;
                                    }
                                    else if (tmi2.memberTypeKey == TrussMemberType.BottomChord && oBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                    {
                                        otherChord = true;
                                    }
                                }
                                catch
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }

                        }
                    }

                    if (oBeam.Location is LocationCurve)
                    {
                        LocationCurve lcBeam = oBeam.Location as LocationCurve;
                        if (lcBeam.Curve is Line)
                        {
                            Line oLine = lcBeam.Curve as Line;

                            XYZ intersectionPoint = oMainLine.GetLinesIntersectionPoint(oLine, 9);

                            if (intersectionPoint == null)
                            {
                                intersectionPoint = oMainLine.GetIntersectionPointByMinimumDistanceBetweenEndPoints(oLine);
                            }

                            //needed for parallel chords with reverse cope and cut
                            bool cutIsReversedBecauseOfOtherLoc = false;
                            // For two top chords, a meeting at an end of the main chord, or no
                            // meeting at all, is skipped unless their solids actually intersect.
                            // That solid check marks the reversed case.
                            if (mainChord && leftRightChordSystem)
                            {
                                if (intersectionPoint == null)
                                {

                                    cutIsReversedBecauseOfOtherLoc = CheckIfChordsIntersectByElementIntersectionFilter(oMainBeam, oBeam);
                                }

                                if (intersectionPoint == null
                                    || (intersectionPoint != null && (PointUtils.IsTwoPointsEqual(oBeamStart, intersectionPoint) || PointUtils.IsTwoPointsEqual(oBeamEnd, intersectionPoint)))
                                    || (intersectionPoint != null && !(oBeamStart.DistanceTo(intersectionPoint) > 0.0001) && !(oBeamEnd.DistanceTo(intersectionPoint) > 0.0001)))
                                {
                                    if (!cutIsReversedBecauseOfOtherLoc)
                                    {
                                        continue;
                                    }
                                }
                            }

                            // A web whose line misses the main chord still gets a point when one
                            // of its end points lies within 0.001 of the main chord's line
                            // extended without bounds.
                            if (unboundWithWeb)
                            {
                                if (intersectionPoint == null && oBeam.StructuralUsage == StructuralInstanceUsage.TrussWeb)
                                {
                                    intersectionPoint = GetIntersectionPointByLenghteningLinesByMinimalDistance(oMainLine, oLine);
                                }
                            }

                            bool hasCopingParameters = false;
                            // A top and a bottom chord whose lines do not meet count only when
                            // both carry the same Left or Right flag set to Yes and their solids
                            // intersect.
                            if (intersectionPoint == null && mainChord && otherChord)
                            {
                                hasCopingParameters = CheckForLeftRightChords(oMainBeam, oBeam);
                                if (hasCopingParameters)
                                {
                                    hasCopingParameters = CheckIfChordsIntersectByElementIntersectionFilter(oMainBeam, oBeam);
                                }
                            }

                            if ((intersectionPoint != null)
                                || (intersectionPoint == null && hasCopingParameters)
                                || (intersectionPoint == null && cutIsReversedBecauseOfOtherLoc))
                            {
                                string paramNameStart = null;
                                double paramValueStart = 0;
                                // Reads the other member's current start and end extension names
                                // and values, so that they can be queued for resetting when the
                                // member is a chord.
                                SortCopeUtilities.GetStartExtension(oBeam, ref paramNameStart, ref paramValueStart);

                                string paramNameEnd = null;
                                double paramValueEnd = 0;
                                SortCopeUtilities.GetEndExtension(oBeam, ref paramNameEnd, ref paramValueEnd);

                                double depth = 0;
                                double angle = oMainBeam.Angle(oBeam);

                                if (Math.Abs(angle - Math.PI / 2) > 0.001)
                                {
                                    if (angle > Math.PI / 2)
                                    {
                                        angle = Math.PI - angle;
                                    }

                                    double beamBwidth = oBeam.GetBeamBTransformed();

                                    // Depth along the other member needed to clear the main chord:
                                    // half the main width over sin of the folded angle, plus half
                                    // the other width over tan of it. Example: half width 0.25,
                                    // other width 0.5 and angle π/6 give 0.25/0.5 + 0.25/0.577,
                                    // which is about 0.933. At a right angle the depth is just the
                                    // half width.
                                    depth = beamBTransformed / Math.Sin(angle) + beamBwidth / 2.0 / Math.Tan(angle);
                                }
                                else
                                {
                                    depth = beamBTransformed;
                                }

                                //Found Line start/end point
                                if (Math.Abs(oMainLine.Project(oLine.GetEndPoint(0)).Distance) < 0.001)
                                {
                                    // The extension goes on whichever end of the other member lies
                                    // within 0.001 of the main chord's line. If neither does,
                                    // coping skips the member but cutting continues.
                                    SortCopeUtilities.SetStartExtension(oBeam, depth);
                                }
                                else if (Math.Abs(oMainLine.Project(oLine.GetEndPoint(1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(oBeam, depth);
                                }
                                else if (!cutTrussMembers)
                                {
                                    continue;//Skip, because of some projection problem
                                }

                                //COPE OR CUT!
                                if (copeTrussMembers)
                                {
                                    // The other member is coped by the main chord. When that
                                    // member is itself a chord, the cope is queued for removal and
                                    // its extensions are queued for reset after every chord has
                                    // run.
                                    oBeam.AddCoping(oMainBeam);
                                    AddCutCopeMemeberForBeam(ref memberCopingMembers, oBeam, oMainBeam);

                                    if (oBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                    {
                                        copings2Remove.Add(new CopingInfo(oBeam, oMainBeam));

                                        removeParameterInfoList.AddParameter(oBeam, paramNameStart, paramValueStart);
                                        removeParameterInfoList.AddParameter(oBeam, paramNameEnd, paramValueEnd);
                                    }

                                    Parameter cD = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                    if (cD != null)
                                    {
                                        cD.Set(copingDistance);
                                    }
                                }
                                else if (cutTrussMembers)
                                {
                                    // CheckForReverseCutting is true when the other member passes
                                    // through the crossing with both ends at least half its height
                                    // away; then the other member cuts the main chord. Otherwise
                                    // the main chord cuts, and only chords are cut when
                                    // onlyWithChordOrInverseWithBeams is set.
                                    if (!CheckForReverseCutting(oMainLine, oLine, oBeam))
                                    {
                                        if (!onlyWithChordOrInverseWithBeams || cordsIds.Contains(oBeam.Id.IntegerValue))
                                        {
                                            CutBeams(oMainBeam, oBeam);
                                            AddCutCopeMemeberForBeam(ref memberCopingMembers, oMainBeam, oBeam);
                                        }
                                    }
                                    else
                                    {
                                        CutBeams(oBeam, oMainBeam);
                                        AddCutCopeMemeberForBeam(ref memberCopingMembers, oBeam, oMainBeam);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {

                }
            }
        }

        /// <summary>
        /// True when either solid intersects the other under Revit's element intersection filter,
        /// tested in both directions. Any exception gives false.
        /// </summary>
        private static bool CheckIfChordsIntersectByElementIntersectionFilter(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool result = false;

            try
            {
                if (new ElementIntersectsElementFilter(oBeam).PassesFilter(oMainBeam))
                {
                    result = true;
                }
                else if (new ElementIntersectsElementFilter(oMainBeam).PassesFilter(oBeam))
                {
                    result = true;
                }


            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// True when both members have a Left Yes/No parameter set to Yes, or failing that both
        /// have Right set to Yes. A parameter that is missing or of another type on either member
        /// counts as not set, and exceptions give false.
        /// </summary>
        private bool CheckForLeftRightChords(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool result = false;

            try
            {
                bool otherChordLeft = false;
                Parameter paramBeamLeftOther = oBeam.GetParameter(ParameterName_Left);

                Parameter paramBeamLeftOMainBeam = oMainBeam.GetParameter(ParameterName_Left);
                if (paramBeamLeftOther != null && paramBeamLeftOther.Definition.ParameterType == ParameterType.YesNo)
                {
                    if (paramBeamLeftOMainBeam != null && paramBeamLeftOMainBeam.Definition.ParameterType == ParameterType.YesNo)
                    {
                        if (paramBeamLeftOther.AsInteger() == 1 && paramBeamLeftOMainBeam.AsInteger() == 1)
                        {
                            otherChordLeft = true;
                        }
                    }
                }

                if (!otherChordLeft)
                {
                    bool otherChordRight = false;
                    Parameter paramBeamRightOther = oBeam.GetParameter(ParameterName_Right);

                    Parameter paramBeamRightOMainBeam = oMainBeam.GetParameter(ParameterName_Right);
                    if (paramBeamRightOther != null && paramBeamRightOther.Definition.ParameterType == ParameterType.YesNo)
                    {
                        if (paramBeamRightOMainBeam != null && paramBeamRightOMainBeam.Definition.ParameterType == ParameterType.YesNo)
                        {
                            if (paramBeamRightOther.AsInteger() == 1 && paramBeamRightOMainBeam.AsInteger() == 1)
                            {
                                otherChordRight = true;
                            }
                        }
                    }

                    if (otherChordRight)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the other line's start point, or failing that its end point, if it lies within
        /// 0.001 of the main line extended without bounds; otherwise null. The other line itself is
        /// not extended.
        /// </summary>
        private XYZ GetIntersectionPointByLenghteningLinesByMinimalDistance(Line oMainLine, Line oLine)
        {
            XYZ intersectionPoint = null;

            try
            {
                Line l1 = oMainLine.MakeLineUnbound();

                XYZ start1 = oLine.GetEndPoint(0);
                XYZ end1 = oLine.GetEndPoint(1);

                XYZ pt1Projected = l1.GetPointProjectedPerpendicular(start1);
                XYZ pt2Projected = l1.GetPointProjectedPerpendicular(end1);

                if (pt1Projected != null && pt2Projected != null)
                {
                    if (start1.DistanceTo(pt1Projected) < 0.001)
                    {
                        intersectionPoint = start1;
                    }
                    else if (end1.DistanceTo(pt2Projected) < 0.001)
                    {
                        intersectionPoint = end1;
                    }
                }
            }
            catch (Exception exception)
            {
                intersectionPoint = null;
            }

            return intersectionPoint;
        }

        /// <summary>
        /// Checks the pair in both directions, so recording A against B also blocks B against A.
        /// </summary>
        private bool CheckIfNotAlreadyCopedCuted(Dictionary<int, List<int>> memberCopingMembers, FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool result = false;

            try
            {
                if (memberCopingMembers != null && memberCopingMembers.ContainsKey(oMainBeam.Id.IntegerValue) && memberCopingMembers[oMainBeam.Id.IntegerValue] != null && memberCopingMembers[oMainBeam.Id.IntegerValue].Count > 0 && memberCopingMembers[oMainBeam.Id.IntegerValue].Contains(oBeam.Id.IntegerValue))
                {
                    result = true;
                }
                if (!result)
                {
                    if (memberCopingMembers != null && memberCopingMembers.ContainsKey(oBeam.Id.IntegerValue) && memberCopingMembers[oBeam.Id.IntegerValue] != null && memberCopingMembers[oBeam.Id.IntegerValue].Count > 0 && memberCopingMembers[oBeam.Id.IntegerValue].Contains(oMainBeam.Id.IntegerValue))
                    {
                        result = true;
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Records oBeam under oMainBeam's id without duplicates. The direction only affects
        /// storage, because the check reads both directions. A null dictionary is replaced by a new
        /// one through the ref.
        /// </summary>
        private void AddCutCopeMemeberForBeam(ref Dictionary<int, List<int>> memberCopingMembers, FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            try
            {
                if (memberCopingMembers == null)
                {
                    memberCopingMembers = new Dictionary<int, List<int>>();
                }
                if (!memberCopingMembers.ContainsKey(oMainBeam.Id.IntegerValue))
                {
                    memberCopingMembers.Add(oMainBeam.Id.IntegerValue, new List<int>());
                }
                if (!memberCopingMembers[oMainBeam.Id.IntegerValue].Contains(oBeam.Id.IntegerValue))
                {
                    memberCopingMembers[oMainBeam.Id.IntegerValue].Add(oBeam.Id.IntegerValue);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// True when the other member's location is a line that overlaps the main line according to
        /// Curve.Intersect.
        /// </summary>
        private static bool CheckIfChordsOvelap(Line oMainLine, FamilyInstance oBeam)
        {
            if (oBeam.Location is LocationCurve)
            {
                LocationCurve lcBeam = oBeam.Location as LocationCurve;
                if (lcBeam.Curve is Line)
                {
                    Line oLine = lcBeam.Curve as Line;

                    if (oMainLine.Intersect(oLine) == SetComparisonResult.Overlap)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds where the other line meets the main line, extending the main line without bounds
        /// when needed. Returns true when both ends of the other line are at least half its beam
        /// height from that point. Example: height 1.0 with ends 0.6 and 0.8 away gives true, while
        /// an end 0.3 away gives false. With no point, or on an exception, the result is false.
        /// </summary>
        private bool CheckForReverseCutting(Line oMainLine, Line oLine, FamilyInstance oBeam)
        {
            bool check = false;

            try
            {
                double oBeamH = oBeam.GetBeamH();
                oBeamH = oBeamH / 2.0;

                XYZ intersectionPointForth = oMainLine.GetLinesIntersectionPoint(oLine, 9);
                if (intersectionPointForth == null)
                {
                    intersectionPointForth = oMainLine.MakeLineUnbound().GetLinesIntersectionPoint(oLine, 9);
                }

                if (intersectionPointForth != null)
                {
                    XYZ oLineStart = oLine.GetEndPoint(0);
                    XYZ oLineEnd = oLine.GetEndPoint(1);

                    if (oLineStart.DistanceTo(intersectionPointForth) > oBeamH || oLineStart.DistanceTo(intersectionPointForth).IsDoublesEqual(oBeamH))
                    {
                        if (oLineEnd.DistanceTo(intersectionPointForth) > oBeamH || oLineEnd.DistanceTo(intersectionPointForth).IsDoublesEqual(oBeamH))
                        {
                            check = true;
                        }
                    }
                }


            }
            catch
            {
            }
            return check;
        }

        /// <summary>
        /// oMainBeam is the cutter and oBeam is the member being cut. An instance void cut is tried
        /// first. If that is not possible or throws, a solid-solid cut is added when Revit reports
        /// that the main beam can cut the other. Failures of that second attempt are swallowed.
        /// </summary>
        private void CutBeams(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool insVoidFailed = false;

            try
            {
                if (oBeam.CanCutVoids(oMainBeam))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(_document, oBeam, oMainBeam);
                }
                else
                {
                    insVoidFailed = true;
                }
            }
            catch (Exception exception)
            {
                insVoidFailed = true;
            }

            if (insVoidFailed)
            {
                try
                {
                    CutFailureReason reason = 0;

                    if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oBeam, out reason))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(_document, oBeam, oMainBeam, false);
                    }
                }
                catch (Exception exception)
                {
                }
            }
        }

        /// <summary>
        /// firstCutsSecond chooses the argument order for RemoveCutBetweenSolids. Errors are
        /// swallowed.
        /// </summary>
        private void RemoveCutBetweenBeams(FamilyInstance oMainBeam, FamilyInstance oBeam, bool firstCutsSecond)
        {
            try
            {
                if (firstCutsSecond)
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oMainBeam, oBeam);
                }
                else
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oBeam, oMainBeam);
                }
            }
            catch (Exception exception)
            {

            }
        }

        /// <summary>
        /// Removes the instance void cut with oBeam as the cutting instance. Errors are swallowed.
        /// </summary>
        private void RemoveVoidCutBetweenBeams(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            try
            {
                InstanceVoidCutUtils.RemoveInstanceVoidCut(_document, oMainBeam, oBeam);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Checks whether a solid-solid cut exists and removes it using the argument order the
        /// check reports. When no cut exists, nothing changes.
        /// </summary>
        private void RemoveCutBetweenBeamsWithCheck(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            try
            {
                bool cutsSeconds = false;
                if (SolidSolidCutUtils.CutExistsBetweenElements(oMainBeam, oBeam, out cutsSeconds))
                {
                    if (cutsSeconds)
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oMainBeam, oBeam);
                    }
                    else
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oBeam, oMainBeam);
                    }
                }
            }
            catch (Exception exception)
            {
            }
        }
    }
}
