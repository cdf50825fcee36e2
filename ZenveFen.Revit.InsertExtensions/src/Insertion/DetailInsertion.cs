/*
 * Configures a detail element after it has been placed on a host. The constructor stores the
 * planned layout location. SetInsertedDetail records state from the host or the connected element:
 * bottom-face test, category, flip flags and whether faces lie inside the host. It then copies
 * parameters from host and connected element, optionally joins geometry, and calls SetParatemeters
 * to write the location flags, offsets, level, Start/End markers, masked parameter copies and
 * rotation. FlipDetailIfNeeded later uses the stored state to set the work-plane flip and flip
 * facing/hand, at most once. The line subclass adds a void cut, and GetCopy clones all recorded
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.Extentions.VB;
using ZenveFen.Revit.InsertExtensions.Insertion.Fabrication;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Connection;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Insertion
{
    public abstract partial class DetailInsertion<T> : DetailInsertion
    {
        /// <summary>
        /// InsertLocation stays unset until SetInsertedDetail runs, which is what SetLayoutLocation
        /// checks before allowing a change.
        /// </summary>
        public DetailInsertion(T layoutItem)
        {
            LayoutLocation = layoutItem;
            _hasBeenFlipped = false;
        }

        #region Public Properties

        public T InsertLocation { get; protected set; }
        public T LayoutLocation { get; protected set; }

        public virtual void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, T insertionLocation,
                                              Face face, Line faceSearchingLine, Element connectedElement = null, Location? locationDeterminedFromSearchDirection = null,
                                              DetailsHostEndPointConnectionData hostConnectionData = null
                                              )
        {
            try
            {
                var detailSettings = rule.DetailSettings;

                try
                {
                    // True when the face search runs opposite to the host's height curve. If the
                    // host has no usable height curve, the empty catch keeps the previous value.
                    _isBottomFace = (-host.HeightCurve.Direction).IsAlmostEqualTo(faceSearchingLine.Direction);
                }
                catch 
                { }

                // A host with no category leaves the earlier category value in place.
                _hostCategory = host.Element.Category?.Id.IntegerValue ?? _hostCategory;

                HostElementId = host.Element.Id;
                InsertLocation = insertionLocation;
                Detail = detail;
                Face = face;
                FaceSearchingLine = faceSearchingLine;


                // Recorded so CutHost can later require that the detail actually carries a cutting
                // void.
                CanCutHost = InstanceVoidCutUtils.IsVoidInstanceCuttingElement(detail);
                // When connection data supplies a direction to the connected element, or the rule
                // is a side or height rule, GetFlipWorkPlaneValue keeps the detail's current
                // work-plane flip instead of recomputing it.
                WorkPlaneIsAlreadyInCorrectPossition = hostConnectionData?.DirectionFromIntersectionToConnectedElement != null || rule.IsSideRule() || rule.IsHeightRule() ;

                // For an own nested connection the flip state is read from the connected element
                // rather than from the host.
                if (connectedElement != null && rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection())
                {
                    HasToFlipByProject = detailSettings.FlipByProject && (FacingUtils.IsFacingFliped(connectedElement) || FacingUtils.IsHandFliped(connectedElement));
                }
                else
                {
                    HasToFlipByProject = detailSettings.FlipByProject && (host.IsFacingFlipped() || host.IsHandFlipped());
                }

                // These settings only hold when FlipByProject is off. With it on, they are
                // replaced by the source element's real flip state. Example: FlipFacing false and
                // a facing-flipped host gives HasToFlipFace true.
                HasToFlipFace = detailSettings.FlipFacing;
                HasToFlipHand = detailSettings.FlipHand;
                if (detailSettings.FlipByProject)
                {
                    if (connectedElement != null && rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection())
                    {
                        HasToFlipFace = FacingUtils.IsFacingFliped(connectedElement);
                        HasToFlipHand = FacingUtils.IsHandFliped(connectedElement);
                    }
                    else
                    {
                        HasToFlipFace = host.IsFacingFlipped();
                        HasToFlipHand = host.IsHandFlipped();
                    }
                }

                // FlipWorkPlane inverts the computed work-plane value when this is set.
                HasToFlipWorkPlane = detailSettings.FlipWorkPlane;
                
                _isFacesInsideHost = host.IsFacesInsideHost;
                // Host parameters are copied first and connected-element parameters after, so the
                // connected element's values are applied last.
                ChangeParameters(host.Element, rule, detail);

                if (connectedElement != null)
                {
                    ConnectionToElement.CopyParametersFromConnectToElement(connectedElement, detail);
                }

                if (rule.DetailSettings.JoinGeometry)
                {
                    JoinToHost(host);
                }
            }
            catch { }

            // Called outside the outer try, so parameters are still written if an earlier step
            // threw; it has its own catch.
            SetParatemeters(detail, rule, locationDeterminedFromSearchDirection, hostConnectionData, host.Element, connectedElement);
        }

        /// <summary>
        /// Writes the detail's parameters in a fixed order. It chooses one Location and clears the
        /// others, then writes offsets, level and fabrication values, then Start/End flags with
        /// masked copies, and finally the rotation. A null detail or rule writes nothing.
        /// </summary>
        private void SetParatemeters(Element detailElement, SDRule rule,
                                     Location? locationDeterminedFromSearchDirection,
                                     DetailsHostEndPointConnectionData hostConnectionData,
                                     Element host, Element connectedElement)
        {
            try
            {
                var detail = detailElement;

                if (detail == null || rule == null)
                {
                    return;
                }

                // Regenerates before any writes so the detail reflects the earlier parameter
                // copies and join.
                detail.Document.RegenerateDocument();



                var location = rule.XAxis.Location;

                // A double-sided rule location is resolved by the side the search came from.
                // Without that value the rule's own location is written as is.
                if (rule.XAxis.Location.IsDoubleSidedLocation() && locationDeterminedFromSearchDirection != null)
                {
                    location = locationDeterminedFromSearchDirection.Value;
                }

                // Clears the other locations first, so the chosen one ends up as the only one set
                // to true, apart from endpoints left for Start/End writing.
                SetOtherLocationsFalse(detail, rule, location, hostConnectionData);

                // The enum member's name doubles as the name of a yes/no parameter.
                detail.SetParameterValue(location.ToString() , true);                                                 // Location
                detail.SetParameterValue("Start Offset", rule.XAxis.StartOffset);
                detail.SetParameterValue("End Offset", rule.XAxis.EndOffset);
                detail.SetParameterValue((BuiltInParameter)(-1001365), host.GetLevel(false));          // Уровень
                
                new FabricationParameterSetter().SetParameters( detail);

                // Start/End flags and masked copies are written only for a FamilyInstance that has
                // connection data.
                if (hostConnectionData != null && detail is FamilyInstance detailFamilyInst)
                {
                    
                    // Index 0 marks the Start end and 1 the End end. The default -1 writes
                    // neither.
                    if (hostConnectionData.ConnectedEndIndexForWritingStartEnd == 0)
                    {
                        detailFamilyInst.SetParameterValue("Start", true);                                                 // Договорились что это стартовый конец
                        detailFamilyInst.SetParameterValue("End", false);  
                        CopyParametersFromDetailToHost(detailFamilyInst, host, "Start");
                        CopyParametersFromDetailToConnectedElement(detailFamilyInst, connectedElement, "Start");
                    }
                    else if (hostConnectionData.ConnectedEndIndexForWritingStartEnd == 1)
                    {
                        detail.SetParameterValue("Start", false);
                        detail.SetParameterValue("End", true);
                        CopyParametersFromDetailToHost(detailFamilyInst, host, "End");
                        CopyParametersFromDetailToConnectedElement(detailFamilyInst, connectedElement, "End");
                    }

                    // Runs after the first check. When OtherConnectedElementEndIndex is 0 or 1,
                    // its values overwrite the earlier ones. Example: indices 0 and 1 leave Start
                    // false and End true, and masked parameters are copied under both "Start" and
                    // "End".
                    if (hostConnectionData.OtherConnectedElementEndIndex == 0)
                    {
                        detail.SetParameterValue("Start", true);                                                 // Договорились что это стартовый конец
                        detail.SetParameterValue("End", false);
                        CopyParametersFromDetailToHost(detailFamilyInst, host, "Start");
                        CopyParametersFromDetailToConnectedElement(detailFamilyInst, connectedElement, "Start");
                    }
                    else if (hostConnectionData.OtherConnectedElementEndIndex == 1)
                    {
                        detail.SetParameterValue("Start", false);
                        detail.SetParameterValue("End", true);
                        CopyParametersFromDetailToHost(detailFamilyInst, host, "End");
                        CopyParametersFromDetailToConnectedElement(detailFamilyInst, connectedElement, "End");
                    }

                    // Masked parameters are also copied under the location name. For example,
                    // "#Host#Width" with LeftPoint targets "LeftPointWidth".
                    CopyParametersFromDetailToHost(detailFamilyInst, host, location.ToString());
                    CopyParametersFromDetailToConnectedElement(detailFamilyInst, connectedElement, location.ToString());
                }

                // The rule holds the rotation in degrees and it is written in radians. Example: 90
                // becomes about 1.5708.
                detail.SetParameterValue ("Rotate", rule.XAxis.StartLayoutRotate.DegreesToRadians());        // Поворот
            }
            catch { }
        }

        /// <summary>
        /// Type parameters and instance parameters are combined, so a "#Host#" name can come from
        /// either one.
        /// </summary>
        private void CopyParametersFromDetailToHost(FamilyInstance detail, Element host, string locationString)
        {
            try 
            {


                CopyParametersWihtReplaceMask(detail.Symbol.GetOrderedParameters()
                                                                .Concat(detail.GetOrderedParameters()),
                                              host,
                                              "#Host#", locationString);
            }
            catch { }

        }

        private void CopyParametersFromDetailToConnectedElement(FamilyInstance detail, Element connectedElement, string locationString)
        {
            try
            {
                CopyParametersWihtReplaceMask(detail.Symbol.GetOrderedParameters()
                                                                .Concat(detail.GetOrderedParameters()),
                                              connectedElement,
                                              "#Conn#", locationString);
            }
            catch { }
        }

        /// <summary>
        /// Only parameters whose names start with the mask are copied, and the mask is replaced to
        /// form the target name. Example: "#Conn#Offset" with "End" becomes "EndOffset". An
        /// exception on any parameter stops the rest of the loop.
        /// </summary>
        private void CopyParametersWihtReplaceMask(IEnumerable<Parameter> detailParameters, Element otherElement, string mask, string locationString)
        {
            try 
            {
                var parametersWhereMask = detailParameters.Where(p => p.Definition.Name.StartsWith(mask));
                parametersWhereMask.ForEachExt(p =>
                {
                    string replacedParameterName = p.Definition.Name.Replace(mask, locationString);

                    otherElement.SetParameterValue(replacedParameterName, p.GetParameterValue());
                });
            }
            catch { }
        }

        /// <summary>
        /// Sets every Location flag other than the chosen one to false. Endpoint locations that
        /// connection data will write as Start/End are skipped. With no connection data, all of
        /// them are cleared.
        /// </summary>
        private static void SetOtherLocationsFalse(Element detail, SDRule rule, Location location, DetailsHostEndPointConnectionData hostConnectionData)
        {
            foreach (var item in Enum.GetValues(typeof(Location)))
                if ((Location)item != location)
                {
                    // The comparison "!= true" treats missing connection data as "not written
                    // elsewhere".
                    if (hostConnectionData?.IsStartEndGonnaBeWrittenElsware((Location)item) != true)
                    {
                        detail.SetParameterValue(item.ToString(), false);
                    }
                }
        }
        #endregion

        #region Method


        public abstract DetailInsertion<T> GetCopy();

        /// <summary>
        /// Throws once InsertLocation is set, so the layout location can only change before
        /// insertion.
        /// </summary>
        public void SetLayoutLocation(T layoutLocation)
        {
            if (InsertLocation != null) 
                throw new Exception("Cannot set layout location if detail was inserted");

            LayoutLocation = layoutLocation;
        }

        /// <summary>
        /// Uses a ParameterChanger built on an empty table. If it reports no parameter names, the
        /// call passes the electrical-circuiting group and the exclusion list from
        /// GetParameterToExclude. Otherwise it changes parameters with no exclusions. Neither path
        /// adds new parameters.
        /// </summary>
        public static void ChangeParameters(Element host, SDRule rule, Element detail)
        {
            ParameterChanger parameterChanger = new ParameterChanger(new System.Data.DataTable());

            var parametersForRemove = GetParameterToExclude(host, rule);

            var parametersNames = parameterChanger.GetParametersNames();
            if (parametersNames == null || parametersNames.Count == 0)
            {
                parameterChanger.Change(host, detail, BuiltInParameterGroup.PG_ELECTRICAL_CIRCUITING,
                    exceptParametersNames: parametersForRemove, addNew: false);
            }
            else
            {
                parameterChanger.Change(host, detail, addNew: false);
            }
        }

        /// <summary>
        /// Only Revit's ArgumentException is swallowed here; other exceptions reach the caller.
        /// </summary>
        protected void JoinToHost(ElementHost host)
        {
            try { Autodesk.Revit.DB.JoinGeometryUtils.JoinGeometry(host.Element.Document, host.Element, Detail); }
            catch (Autodesk.Revit.Exceptions.ArgumentException) { }
        }

        /// <summary>
        /// Adds the void cut only if the host can be cut, the detail has a cutting void, and the
        /// rule enables cutting. Errors are ignored.
        /// </summary>
        protected void CutHost(ElementHost host, Element detail, SDRule rule)
        {
            if (host.CanBeCut && CanCutHost && rule.DetailSettings.CutGeometry)
            {
                try { InstanceVoidCutUtils.AddInstanceVoidCut(host.Element.Document, host.Element, detail); }
                catch { }
            }
        }

        #endregion
    }

    /// <summary>
    /// Non-generic base that holds the flip and host state, so flipping works without knowing the
    /// location type.
    /// </summary>
    public abstract class DetailInsertion
    {
        #region Uninterest Fields

        /// <summary>
        /// Set only after FlipDetail runs on a FamilyInstance. It stops any second flip.
        /// </summary>
        protected bool _hasBeenFlipped;
        protected bool _isFacesInsideHost;
        protected bool _isBottomFace;
        protected int _hostCategory;

        #endregion

        public Element Detail { get; protected set; }
        private FamilyInstance _detailAsFamilyInstance;
        /// <summary>
        /// Caches the first successful cast. A detail that is not a FamilyInstance returns null
        /// each time.
        /// </summary>
        public FamilyInstance DetailAsFamilyInstance
        {
            get
            {
                if (_detailAsFamilyInstance == null)
                {
                    _detailAsFamilyInstance = Detail as FamilyInstance;
                }
                return _detailAsFamilyInstance;
            }
        }
        public Face Face { get; protected set; }
        public Line FaceSearchingLine { get; protected set; }

        public bool HasToFlipWorkPlane { get; protected set; }
        public bool HasToFlipFace { get; protected set; }
        public bool HasToFlipHand { get; protected set; }
        public bool HasToFlipByProject { get; protected set; }

        public bool CanCutHost { get; protected set; }

        public ElementId HostElementId {  get; protected set; }
        public bool WorkPlaneIsAlreadyInCorrectPossition { get; protected set; }

        /// <summary>
        /// Sets the work plane before facing and hand, and does nothing once the detail has been
        /// flipped.
        /// </summary>
        public void FlipDetailIfNeeded()
        {
            if (_hasBeenFlipped) return;

            FlipWorkPlane();

            FlipDetail();
        }

        /// <summary>
        /// The computed value may be inverted by HasToFlipWorkPlane before it is assigned. Details
        /// that cannot flip their work plane are left untouched.
        /// </summary>
        private void FlipWorkPlane()
        {
            try
            {
                if (DetailAsFamilyInstance?.CanFlipWorkPlane == true)
                {
                    var flipWorkPlaneVal = GetFlipWorkPlaneValue(DetailAsFamilyInstance, FaceSearchingLine);

                    if (HasToFlipWorkPlane && DetailAsFamilyInstance.CanFlipWorkPlane)
                    {
                        flipWorkPlaneVal = !flipWorkPlaneVal;
                    }
                    DetailAsFamilyInstance.IsWorkPlaneFlipped = flipWorkPlaneVal;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Compares the detail's normal, facing × hand, with the search direction, reversed when
        /// faces lie inside the host. If the work plane is not already correct and the two match,
        /// the current flip is toggled. For a bottom face on structural framing it is toggled back,
        /// leaving it unchanged. Example: current false and vectors matching gives true, or false
        /// on a framing bottom face.
        /// </summary>
        public bool GetFlipWorkPlaneValue(FamilyInstance detail, Line faceSearchingLine)
        {


            try
            {
                XYZ crossProduct = detail.FacingOrientation.CrossProduct(detail.HandOrientation);

                XYZ vecForCompare = _isFacesInsideHost ? -faceSearchingLine.Direction : faceSearchingLine.Direction;

                bool flipWorkPlane = detail.IsWorkPlaneFlipped;
                if (!WorkPlaneIsAlreadyInCorrectPossition)
                {
                    try
                    {
                                      
                        if (crossProduct.IsAlmostEqualTo(vecForCompare) && detail.CanFlipWorkPlane)
                        {
                            flipWorkPlane = !flipWorkPlane;

                            if (_isBottomFace && _hostCategory == (int)BuiltInCategory.OST_StructuralFraming)
                            {
                                flipWorkPlane = !flipWorkPlane;
                            }
                        }
                    }
                    catch
                    {
                        // A failure in the comparison toggles the flip as a fallback.
                        flipWorkPlane = !flipWorkPlane;
                    }
                }

                return flipWorkPlane;
            }
            catch { }

            // Reached only when reading the detail's orientation throws.
            return false;
        }

        /// <summary>
        /// Each flip happens only when it is requested and Revit allows it. The flipped mark is set
        /// for any FamilyInstance, even if no flip was applied.
        /// </summary>
        private void FlipDetail()
        {
            if (DetailAsFamilyInstance != null)
            {
                if (HasToFlipFace && DetailAsFamilyInstance.CanFlipFacing)
                {
                    DetailAsFamilyInstance.flipFacing();
                }

                if (HasToFlipHand && DetailAsFamilyInstance.CanFlipHand)
                {
                    DetailAsFamilyInstance.flipHand();
                }
                _hasBeenFlipped = true;
            }
        }
    }

    /// <summary>
    /// Line-based detail insertion that adds a host void cut after the base setup.
    /// </summary>
    public class LineDetailInsertion : DetailInsertion<Line>
    {

        public LineDetailInsertion(Line layoutLine) : base(layoutLine) { }

        public override void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, Line insertionLine,
                                               Face face, Line faceSearchingLine, Element connectedElement = null, Location? locationDeterminedFromSearchDirection = null,
                                               DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            base.SetInsertedDetail(detail, host, rule, insertionLine, face, faceSearchingLine, connectedElement, locationDeterminedFromSearchDirection, hostConnectionData);
            // The cut is added after all parameters are written and the geometry is joined.
            CutHost(host, detail, rule);
        }

        /// <summary>
        /// The copy shares the same Detail, Face and Line objects. The cached FamilyInstance cast
        /// is rebuilt on first use.
        /// </summary>
        public override DetailInsertion<Line> GetCopy()
        {
           // The copy carries over the host, work-plane and face state of the original.
           return new LineDetailInsertion(LayoutLocation)
            {
                Detail = Detail,
                FaceSearchingLine = FaceSearchingLine,
                InsertLocation = InsertLocation,
                Face = Face,
                CanCutHost = CanCutHost,
                HasToFlipWorkPlane = HasToFlipWorkPlane,
                HasToFlipByProject = HasToFlipByProject,
                HasToFlipFace = HasToFlipFace,
                HasToFlipHand = HasToFlipHand,
                _hasBeenFlipped = _hasBeenFlipped,
                _isFacesInsideHost = _isFacesInsideHost,
                HostElementId = HostElementId,
                WorkPlaneIsAlreadyInCorrectPossition = WorkPlaneIsAlreadyInCorrectPossition,
                _isBottomFace = _isBottomFace,
                _hostCategory = _hostCategory,
            };
        }
    }
}
