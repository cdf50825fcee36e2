/*
 * Places detail family instances on a host element according to a smart-detail rule, and adds a
 * validator wrapper that can bypass validation for chosen rules. InsertDetails is the entry point.
 * It stores the rule and resolves its family symbol through SetRule. For point-based rules it asks
 * the layouter for points, searches the host's faces along one or more directions, groups the hits
 * by direction, validates each group, creates the instances and then connects them to nearby
 * elements. Line-based rules get lines from the layouter and hand each one to the abstract
 * per-line insert. Every insert path reads the rule and symbol fields, so SetRule must run before
 * any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.CreateElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.EqualityComparers;
using ZenveFen.Revit.InsertExtensions.Insertion.SmartRotateFlip;
using ZenveFen.Revit.InsertExtensions.Insertion.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.Revit.InsertExtensions.Model.Interfaces;
using ZenveFen.Revit.InsertExtensions.Spliting;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Inserters
{
        /// <summary>
        /// Shared insertion pipeline; subclasses supply the per-line insert and the host lookup for
        /// a given point.
        /// </summary>
        public abstract class DetailInserterBase : IDetailInserter
        {
            protected ElementHostBase _elementHostBase;
            /// <summary>
            /// The current rule, assigned only in SetRule; layout, face search and creation all
            /// read it, so it is null until SetRule runs.
            /// </summary>
            protected SDRule fu;
            protected FamilySymbol _familySymbol;
            protected Document _doc;
            protected IDetailsLayouter _layouter;
            /// <summary>
            /// Filters candidate positions per face direction before instances are created; starts
            /// as EmptyValidator and can be replaced through PointInsertionValidator.
            /// </summary>
            protected IInsertionValidator _pointInsertionValidator;
            /// <summary>
            /// Used as the key comparer of the per-direction dictionary, so directions it judges
            /// equal share one group of candidates.
            /// </summary>
            protected IEqualityComparer<XYZ> _pointEqualityComparer;
            public abstract IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol,
                IEnumerable<XYZ> faceSearchingDirections);

            /// <summary>
            /// Resolves the host at a given point; used for the reference direction, for
            /// SetInsertedDetail and for post-insert connection.
            /// </summary>
            protected abstract ElementHost GetElementHost(XYZ insertionPoint);

            /// <summary>
            /// Sum of the three host curve lengths, which is never shorter than the box diagonal;
            /// for lengths 2, 1 and 0.5 it gives 3.5, while the diagonal is about 2.29.
            /// </summary>
            protected double _faceSearchingDistance
            {
                get
                {
                    return _elementHostBase.HeightCurve.Length + _elementHostBase.WidthCurve.Length +
                           _elementHostBase.LengthCurve.Length;
                }
            }

            /// <summary>
            /// Only the host is null-checked; doc and layouter are stored as given, and the
            /// validator goes through the property setter, which rejects null.
            /// </summary>
            public DetailInserterBase(ElementHostBase elementHostBase, Document doc, IDetailsLayouter layouter)
            {
                if (elementHostBase == null)
                {
                    throw new ArgumentNullException(nameof(elementHostBase), "ElementHostBase connot be null"); 
                }
                _elementHostBase = elementHostBase;
                _layouter = layouter;
                _doc = doc;
                PointInsertionValidator = new EmptyValidator();
                _pointEqualityComparer = new PointEqualityComparer();
            }

            /// <summary>
            /// MainEntry point
            /// </summary>
            /// <returns> Реально вставленные детали. Возможно и не будут вставлены из-за Duplicata checking</returns>
            public IEnumerable<DetailInsertion> InsertDetails(SDRule rule)
            {
                if (rule == null)
                {
                    throw new ArgumentNullException(nameof(rule), "SDRule connot be null");
                }

                // For the MEP hanger tool, a top/bottom connection on a vertical MEP host yields
                // nothing; this return happens before SetRule, so fu and _familySymbol keep
                // whatever the previous call left.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() &&
                    rule.ConnTypeSettings.ConnectionType.IsTopBottom())
                {
                    if (_elementHostBase is MepHost mepHost && mepHost.IsVertical())
                    {
                        return new List<DetailInsertion>();
                    }
                }

                // Must precede the layout calls, because GetLayoutLine, GetArrayLine and every
                // InsertDetail overload read fu and _familySymbol.
                SetRule(rule);

                var insertions = new List<DetailInsertion>();
                if (rule is PointBasedRule)
                {
                    IEnumerable<PointDetailInsertion> insertionPoints = null;

                    // Butt connections lay points out on a face (length curve against width curve)
                    // instead of along a layout line and array line.
                    if(rule.ConnTypeSettings.ConnectionType.IsValidConnection() && 
                        rule.ConnTypeSettings.ConnectionType == ConnectionType.phButt)
                    {
                        // LeftAndRight runs the face layout twice, and each batch gets an explicit
                        // Location so it searches only its own side; without this both batches
                        // would use the rule's single X-axis location.
                        if (rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.LeftAndRight)
                        {
                            insertionPoints = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve,
                                _elementHostBase.WidthCurve, Location.Left);
                            // AddRange enumerates the lazy iterator, which is what actually
                            // creates the instances.
                            insertions.AddRange(InsertDetail(insertionPoints, Location.Left));
                            insertionPoints = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve,
                                _elementHostBase.WidthCurve, Location.Right);
                            insertions.AddRange(InsertDetail(insertionPoints, Location.Right));
                        }
                        else
                        {
                            insertionPoints = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve,
                                _elementHostBase.WidthCurve, rule.XAxis.Location);
                            insertions.AddRange(InsertDetail(insertionPoints));
                        }
                    }
                    else
                    {
                        // The line pair depends on the rule kind; see GetLayoutLine and
                        // GetArrayLine.
                        insertionPoints = _layouter
                            .LayoutPoints(GetLayoutLine(), GetArrayLine()).ToList();
                        insertions.AddRange(InsertDetail(insertionPoints));
                    }
                }
                else if (rule is LineBasedRule)
                {
                    // Each laid-out line is placed by the abstract per-line InsertDetail with
                    // directions derived from the rule's X-axis location.
                    var insertionLines = _layouter.LayoutLines(GetLayoutLine(),
                        GetArrayLine()).ToList();
                    insertions.AddRange(InsertDetail(insertionLines));
                }

                // A rule that is neither point-based nor line-based produces an empty list.
                return insertions;
            }

            public IEnumerable<PointDetailInsertion> InsertDetail(
                IEnumerable<PointDetailInsertion> detailInsertions)
            {
                // Convenience overload that searches on the side named by the rule's X axis.
                return InsertDetail(detailInsertions, fu.XAxis.Location);
            }

            /// <summary>
            /// An iterator: nothing is created until the result is enumerated, and callers that
            /// never enumerate it place nothing.
            /// </summary>
            public virtual IEnumerable<PointDetailInsertion> InsertDetail(
                IEnumerable<PointDetailInsertion> detailInsertions, Location searchingDirection)
            {
                // Groups insert positions by face direction, so the validator sees all candidates
                // for one side together.
                var insertInfos = new Dictionary<XYZ, HostInsertInfo>(_pointEqualityComparer);
                List<PointDetailInsertion> insertions = new List<PointDetailInsertion>();
                
                // Split rules do not search faces. The MEP curve is cut at every layout location
                // and union fittings are inserted at the cuts, and each fitting is wrapped as an
                // insertion without validation or AfterInsertDetails.
                if (fu.IsSplitRule)
                {
                    foreach (FamilyInstance familyInstance in
                        new MepSplitter(_doc, _familySymbol)
                            .SplitAndInsertUnionFittingsBetween(
                                (_elementHostBase as ElementHost).Element as MEPCurve,
                                detailInsertions.Select(x => x.LayoutLocation).ToList()))
                    {
                        // The duplicate-check flag is carried from the rule onto each wrapper.
                        PointDetailInsertion pointDetailInsertion =
                            new PointDetailInsertion(familyInstance.GetLocationPointPoint(),
                                fu.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists);

                        // The face is null, and the search line is a placeholder vertical unit
                        // line from the origin, because no face search happened.
                        pointDetailInsertion.SetInsertedDetail(familyInstance,
                            _elementHostBase as ElementHost, 
                            fu, familyInstance.GetLocationPointPoint(),
                            null, LineUtils.NewLineBound(XYZ.Zero, XYZ.Zero + XYZ.BasisZ*1),null);
                        
                        if (pointDetailInsertion != null)
                        {
                            insertions.Add(pointDetailInsertion);
                        }
                    }

                    foreach (var insertion in insertions)
                    {
                        yield return insertion;
                    }
                    yield break;
                }
                
                foreach (var detailInsertion in detailInsertions)
                {
                    // Reverse-beam rules force the project-based top/bottom reading for every
                    // point; the same flag later skips the host-side validator.
                    var topByProject = fu.DetailSettings.ReverseBeam || detailInsertion.TopByProject;

                    //faceSearchingDirection определяет место поиска грани
                    var faceSearchingDirections =
                        _elementHostBase.GetFaceSearchingDirections(searchingDirection, topByProject).ToList();

                    // Direction choice has a set precedence. This case comes first: a structural
                    // framing host with a side or height rule and a known connected-element
                    // direction. The next case is an explicit default direction, then a per-point
                    // searching direction, and otherwise the direction derived from
                    // searchingDirection is kept.
                    if (detailInsertion.ConnectedElementDirectionFromConnection != null &&
                        _elementHostBase is StructuralFramingHost &&
                        (fu.IsSideRule() || fu.IsHeightRule()))
                    {
                        if (detailInsertion.SearchingDirection != null)
                        {
                            faceSearchingDirections =
                                _elementHostBase
                                    .GetFaceSearchingDirections(detailInsertion.SearchingDirection.Value, fu)
                                    .ToList();
                        }

                        // Each direction is replaced by the connected element's direction or its
                        // negation, depending on which way it already points. The count of
                        // directions stays the same, but the directions become aligned with the
                        // connected element.
                        var tempFaceSearchingDirections = new List<XYZ>();
                        foreach (var faceSearchingDirection in faceSearchingDirections)
                        {
                            if (faceSearchingDirection.IsVectorPointingToSide(detailInsertion
                                .ConnectedElementDirectionFromConnection))
                            {
                                tempFaceSearchingDirections.Add(detailInsertion
                                    .ConnectedElementDirectionFromConnection);
                            }
                            else
                            {
                                tempFaceSearchingDirections.Add(detailInsertion
                                    .ConnectedElementDirectionFromConnection.Negate());
                            }
                        }

                        faceSearchingDirections = tempFaceSearchingDirections;
                    }
                    else if (detailInsertion.DefaultSearchingDirection != null)
                    {
                        // A zero default direction means no search at all, so this point yields no
                        // insertion.
                        faceSearchingDirections =
                            detailInsertion.DefaultSearchingDirection.IsAlmostEqualTo(XYZ.Zero)
                                ? new List<XYZ>()
                                : new List<XYZ> {detailInsertion.DefaultSearchingDirection};
                    }
                    else if (detailInsertion.SearchingDirection != null)
                    {
                        faceSearchingDirections =
                            _elementHostBase
                                .GetFaceSearchingDirections(detailInsertion.SearchingDirection.Value, fu)
                                .ToList();
                    }

                    foreach (var faceSearchingDirection in faceSearchingDirections)
                    {
                        // A point is tried on a side when it has no side validator, when that
                        // validator allows the side, or when topByProject is set.
                        if (detailInsertion.PlaceOnHostSideValidator == null ||
                            detailInsertion.PlaceOnHostSideValidator.IsAllowedToPlaceOnHostSide(faceSearchingDirection) ||
                            topByProject)
                        {
                            
                            var insertInfo = FindInsertPosition(detailInsertion, faceSearchingDirection,
                                topByProject);

                            // Null means no face was found along the search line, so the side is
                            // skipped for this point.
                            if (insertInfo != null)
                            {
                                if (!insertInfos.ContainsKey(faceSearchingDirection))
                                {
                                    insertInfos.Add(faceSearchingDirection,
                                        new HostInsertInfo(_elementHostBase, fu, faceSearchingDirection));
                                }

                                insertInfos[faceSearchingDirection].InsertInfos.Add(insertInfo);
                            }
                        }
                    }
                }

                // Validation runs per direction group; only surviving positions are placed, and
                // failed creations (null) are dropped.
                foreach (var insertInfo in insertInfos.Values)
                {
                    var validInsertions =
                        _pointInsertionValidator.GetValidInsertions(insertInfo.Host, insertInfo.Rule,
                            insertInfo.FaceSearchingDirection, insertInfo.InsertInfos);
                    foreach (var validInsertion in validInsertions)
                    {
                        var pointDetailInsertion = InsertPointDetail(validInsertion, _familySymbol);
                        if (pointDetailInsertion != null)
                        {
                            insertions.Add(pointDetailInsertion);
                        }
                    }
                }

                // Connection post-processing runs as the caller enumerates, one insertion at a
                // time.
                foreach (var insertion in AfterInsertDetails(insertions))
                {
                    yield return insertion;
                }
            }

            /// <summary>
            /// Looks up each insertion's host at its insert location and connects it using the
            /// rule's connection settings and cut-geometry flag. Exceptions are swallowed, so an
            /// insertion whose connection fails is still returned.
            /// </summary>
            protected IEnumerable<PointDetailInsertion> AfterInsertDetails(List<PointDetailInsertion> insertions)
            {
                foreach (var insertion in insertions)
                {
                    //Если все удачно, сообщаем деталям, что их вставили и нужно выполнить пост обработку
                    var host = GetElementHost(insertion.InsertLocation);
                    try
                    {
                        insertion.ConnectToElements(host, fu.ConnTypeSettings, fu.DetailSettings.CutGeometry, fu);
                    }
                    catch 
                    {
                        // ignored
                    }

                    yield return insertion;
                }
            }

            /// <summary>
            /// The face directions are computed once from the rule's X-axis location and shared by
            /// every line.
            /// </summary>
            public IEnumerable<LineDetailInsertion> InsertDetail(IEnumerable<Line> lines)
            {
                var lineDetailInstances = new List<LineDetailInsertion>();

                var faceSearchingDirections = _elementHostBase.GetFaceSearchingDirections(fu.XAxis.Location, fu);

                foreach (var insertionLine in lines)
                {
                    lineDetailInstances.AddRange(
                        InsertDetail(insertionLine, _familySymbol, faceSearchingDirections));
                }

                return lineDetailInstances;
            }

            /// <summary>
            /// Stores the rule and resolves its family symbol by id; the as-cast gives null when
            /// the id does not refer to a FamilySymbol.
            /// </summary>
            public void SetRule(SDRule rule)
            {
                if (rule == null)
                {
                    throw new ArgumentNullException(nameof(rule), "rule cannot be null");
                }

                fu = rule;
                _familySymbol = _doc.GetElement(fu.DetailSettings.FamilySymbolId) as FamilySymbol;

                _familySymbol.ActivateSymbolIfNeeded();
            }

            #region LayoutUtils

            /// <summary>
            /// Side and height rules, points or lines, lay out along the length curve. End rules
            /// and vertical side lines use the height curve. Any other rule kind returns null.
            /// </summary>
            public Line GetLayoutLine()
            {
                if (fu.IsSidePointRule() ||
                    fu.IsHeightPointRule() ||
                    fu.IsHorizontalSideLineRule() ||
                    fu.IsHeightLineRule() ||
                    fu.IsHeightLineRuleCopy())
                {
                    return _elementHostBase.LengthCurve;
                }

                if (fu.IsEndPointRule() ||
                    fu.IsVerticalSideLineRule() ||
                    fu.IsEndLineRule())
                {
                    return _elementHostBase.HeightCurve;
                }

                return null;
            }

            /// <summary>
            /// With ReverseBeam, the array line is taken from the host's defining lines, choosing
            /// the one parallel in either sense to a project direction picked by rule kind; the
            /// vertical-side check comes last, so it overrides the earlier picks. Without a match
            /// it falls back to the fixed mapping below.
            /// </summary>
            public Line GetArrayLine()
            {
                if (fu.DetailSettings.ReverseBeam)
                {
                    XYZ tempDirection = null;
                    if (fu.IsSidePointRule() ||
                        fu.IsHorizontalSideLineRule())
                    {
                        tempDirection = _elementHostBase.GetDirectionByProject(Location.Bottom);
                    }

                    if (fu.IsEndPointRule() ||
                        fu.IsHeightPointRule() ||
                        fu.IsHeightLineRule() ||
                        fu.IsHeightLineRuleCopy() ||
                        fu.IsEndLineRule())
                    {
                        tempDirection = _elementHostBase.GetDirectionByProject(Location.Top);
                    }

                    if (fu.IsVerticalSideLineRule())
                    {
                        tempDirection = _elementHostBase.GetDirectionByProject(Location.Side);
                    }

                    // A null direction, null defining lines or no parallel line all fall through
                    // to the fixed mapping.
                    if (tempDirection != null)
                    {
                        var tempLine = _elementHostBase.GetDefiningLines()?.FirstOrDefault(x =>
                            x.Direction.IsVectorsEqualAnySide(tempDirection));

                        if (tempLine != null)
                        {
                            return tempLine;
                        }
                    }
                }

                if (fu.IsSidePointRule() ||
                    fu.IsHorizontalSideLineRule())
                {
                    return _elementHostBase.HeightCurve;
                }

                if (fu.IsEndPointRule() ||
                    fu.IsHeightPointRule() ||
                    fu.IsHeightLineRule() ||
                    fu.IsHeightLineRuleCopy() ||
                    fu.IsEndLineRule())
                {
                    return _elementHostBase.WidthCurve;
                }

                if (fu.IsVerticalSideLineRule())
                {
                    return _elementHostBase.LengthCurve;
                }

                return null;
            }

            #endregion

            #region IMPLEMENTATION

            /// <summary>
            /// Null is rejected, so the pipeline always has a validator to call.
            /// </summary>
            public IInsertionValidator PointInsertionValidator
            {
                get { return _pointInsertionValidator; }
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException(nameof(PointInsertionValidator));
                    }

                    _pointInsertionValidator = value;
                }
            }
            /// <summary>
            /// Finds the farthest host face along the search line; if none is found, the point
            /// cannot be placed and null is returned. The final lambda repeats the same face
            /// search, which RefreshFace relies on when creation fails against a stale face.
            /// </summary>
            protected InsertInfo FindInsertPosition(PointDetailInsertion detailInsertion,
                XYZ faceSearchingDirection, bool topByProject)
            {
                XYZ insertionLocation;

                var faceSearchingLine = GetFaceSearchingLine(detailInsertion, faceSearchingDirection);

                var face = _elementHostBase.GetFarestFace(faceSearchingLine, out insertionLocation);

                if (face == null)
                {
                    return null;
                }

                Line line = faceSearchingLine;
                // For reverse beams the search line is rebuilt from the found location along the
                // normal of the side plane. That plane is taken from the second half of the
                // original line, from its center to its end.
                if (fu.DetailSettings.ReverseBeam)
                {
                    var plane = _elementHostBase.GetSidePlane(Line.CreateBound(faceSearchingLine.GetCenter(),
                        faceSearchingLine.GetEndPoint(1)));
                    line = _elementHostBase.GetFaceSearchingLine(insertionLocation, plane.Normal);
                }

                return new InsertInfo(detailInsertion, face, insertionLocation, line,
                    _elementHostBase.GetSingleLocationFormDoubleLocationAndSearchingDirection(faceSearchingDirection,
                        topByProject, detailInsertion.SearchingDirection),
                    () => _elementHostBase.GetFarestFace(faceSearchingLine, out insertionLocation));
            }


            /// <summary>
            /// A point's own default direction overrides the direction passed in.
            /// </summary>
            private Line GetFaceSearchingLine(PointDetailInsertion detailInsertion, XYZ faceSearchingDirection)
            {
                if (detailInsertion.DefaultSearchingDirection != null)
                {
                    return detailInsertion.GetDefaultFaceSearchingLine();
                }

                return _elementHostBase.GetFaceSearchingLine(detailInsertion.LayoutLocation, faceSearchingDirection);
            }

            /// <summary>
            /// Creates the instance on the found face, or returns null when creation fails or a
            /// detail already occupies the point. The caller drops that null.
            /// </summary>
            protected PointDetailInsertion InsertPointDetail(InsertInfo insertInfo, FamilySymbol familySymbol)
            {
                var host = GetElementHost(insertInfo.InsertLocation);
                FamilyInstance instance = null;


                var referenceDirection = host.GetReferenceDirection(
                    insertInfo.FaceSearchingLine.Direction, fu.XAxis.Location,
                    insertInfo.Insertion.PlaceOnHostSideValidator,
                    fu.DetailSettings.ReverseBeam);
                // GetReferenceDirection already receives the ReverseBeam flag, and the result is
                // negated again here for reverse beams.
                if (fu.DetailSettings.ReverseBeam)
                {
                    referenceDirection = -referenceDirection;
                }


                // The model is queried for an existing detail only when this insertion asks for
                // that check. When one is found, instance stays null and the method returns null.
                if (!insertInfo.Insertion.DoNotPlaceDetailInPointIfAnotherDetailExists ||
                    !CheckIfModelAlreadyHasPointBasedDetailsInPoint(insertInfo.InsertLocation, _doc))
                {
                    try
                    {
                        instance = _doc.Create.NewFamilyInstance(insertInfo.InsertFace?.Face,
                            insertInfo.InsertLocation, referenceDirection, familySymbol);
                    }
                    catch
                    {
                        // The first failure re-runs the face search and retries once; a second
                        // failure, or a failed refresh, gives null.
                        if (insertInfo.RefreshFace())
                        {
                            try
                            {
                                instance = _doc.Create.NewFamilyInstance(insertInfo.InsertFace?.Face,
                                    insertInfo.InsertLocation, referenceDirection, familySymbol);
                            }
                            catch
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                PointDetailInsertion detailInsertion = null;
                if (instance != null)
                {
                    // Rule-specific flips and rotations are applied before the reference-direction
                    // correction below.
                    new AdditionalFliperOnLTAndButtAndOtherConnections().FlipRotateIfNeeded(fu, instance, insertInfo,
                        host);

                    if (insertInfo.InsertDetailReferenceDirectionIsBuged())
                    {
                        // Regeneration comes before reading HandOrientation, so the measured angle
                        // uses the instance's current geometry.
                        _doc.RegenerateDocument();

                        //на случай если деталь равноплечная
                        var planeNormal = insertInfo.FaceSearchingLine.Direction;
                        if (insertInfo.UseDetailPlaneForRotate())
                        {
                            planeNormal =
                                instance.HandOrientation.CrossProduct(instance.FacingOrientation);
                        }


                        // Measures the signed angle from the instance's hand direction to the
                        // intended reference direction. It rotates only when that angle is neither
                        // 0 nor 360, about an axis through the location point along the plane
                        // normal.
                        var angle =
                            instance.HandOrientation.AngleOnPlaneTo(referenceDirection, planeNormal);


                        if (!angle.Is0Or360Angle())
                        {
                            var axis = LineUtils.NewLineUnbound(instance.GetLocationPointPoint(), planeNormal);

                            instance.RotateElement(axis, angle, true);
                        }
                    }

                    // A copy of the planned insertion records the created instance, so the planned
                    // object itself is not modified.
                    detailInsertion = insertInfo.Insertion.GetCopy() as PointDetailInsertion;

                    // сообщаем детали какой папой она была вставлена
                    detailInsertion.SetInsertedDetail(instance, host, fu,
                        insertInfo.InsertLocation, insertInfo.InsertFace?.Face,
                        insertInfo.FaceSearchingLine, null, insertInfo.LocationDeterminedFromSearchDirection);
                }

                return detailInsertion;
            }
            /// <summary>
            /// Searches a cube around the location whose side is ShortCurveTolerance plus 1e-6;
            /// halving it gives the offset applied to each axis, for example 0.001 per axis when
            /// the sum is 0.002. Candidates from the categories in SelectCategory.All then count
            /// only if their location point matches within 0.0001.
            /// </summary>
            protected bool CheckIfModelAlreadyHasPointBasedDetailsInPoint(XYZ location, Document doc)
            {
                var toler = doc.Application.ShortCurveTolerance + 1e-06;

                toler = toler / 2;
                var elementsNearLocation = new FilteredElementCollector(doc)
                    .WherePasses(new ElementMulticategoryFilter(SelectCategory.All
                        .ToBuiltinCategories()))
                    .WherePasses(new BoundingBoxIntersectsFilter(new Outline(location
                        + new XYZ(-toler, -toler, -toler),
                        location
                        + new XYZ(toler, toler, toler))));
                return elementsNearLocation.Any(x => location.IsTwoPointsEqualByDoubleComparison(x.GetLocationPointPoint(), 0.0001));
            }

            /// <summary>
            /// Creation exceptions are swallowed and give null. After a successful creation the
            /// document is regenerated before the insertion records the instance, and the host is
            /// looked up at the line's start point.
            /// </summary>
            protected LineDetailInsertion InsertLineDetail(FamilySymbol familySymbol, FaceAndTransfom insertFace,
                Line insertionLine, Line faceSearchingLine)
            {
                FamilyInstance instance = null;

                try
                {
                    instance = _doc.Create.NewFamilyInstance(insertFace?.Face, insertionLine, familySymbol);
                }
                catch
                {
                    // ignored
                }

                if (instance != null)
                {
                    _doc.RegenerateDocument();

                    var host = GetElementHost(insertionLine.GetEndPoint(0));

                    var detailInsertion = new LineDetailInsertion(insertionLine);

                    // сообщаем детали какой папой она была вставлена
                    detailInsertion.SetInsertedDetail(instance, host, fu,
                        insertionLine, insertFace?.Face, faceSearchingLine);

                    return detailInsertion;
                }

                return null;
            }


            #endregion
        }
        
    /// <summary>
    /// Wraps another validator: when the predicate is true for the rule, every candidate passes
    /// unchanged; otherwise the wrapped validator decides.
    /// </summary>
    public class IgnoreByRuleValidator : IInsertionValidator
    {
        private IInsertionValidator _validator;
        private Func<SDRule, bool> _ignoreRule;

        public IgnoreByRuleValidator(IInsertionValidator validator, Func<SDRule, bool> ignoreRule)
        {
            // Both arguments are required, so GetValidInsertions can call them without null
            // checks.
            if (validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }

            if (ignoreRule == null)
            {
                throw new ArgumentNullException(nameof(ignoreRule));
            }

            _ignoreRule = ignoreRule;
            _validator = validator;
        }

        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule,
            XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            if (_ignoreRule(rule))
            {
                return insertInfos;
            }

            return _validator.GetValidInsertions(host, rule, faceSearchingDirection, insertInfos);
        }
    }
      
}
