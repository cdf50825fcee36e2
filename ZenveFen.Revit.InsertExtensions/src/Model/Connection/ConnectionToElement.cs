/*
 * Models the link between an inserted detail and the element it connects to, together with a
 * transform that maps the element's coordinates into those of the query points. It decides whether
 * a found point really sits against that element by building an unbound line through the point
 * along a connection direction and intersecting it with all of the element's faces. Several
 * settings-driven shortcuts accept the point without any geometry test. After insertion,
 * InitializeConnectionToElement writes the nearest face-hit distance into "Distance To" parameters
 * and registers the attachment. Set Transform before the geometry methods run, since each of them
 * applies its inverse.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.MEP.Common;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common;
using ZenveFen.Revit.InsertExtensions.Insertion;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;

#nullable enable
namespace ZenveFen.Revit.InsertExtensions.Model.Connection
{
    public class ConnectionToElement
    {
        /// <summary>
        /// Parameter names looked up on the detail family. A detail may have any subset of them,
        /// and a missing one is simply not written.
        /// </summary>
        const string _distanceToName = "Distance To";
        const string _distanceToWall = "Distance To Wall";
        const string _distanceToDeck = "Distance To Deck";

        /// <summary>
        /// Transform starts as identity, so the point and the element are treated as sharing one
        /// coordinate system until a caller assigns another.
        /// </summary>
        public ConnectionToElement(Element connectTo, 
                                ElementConnectionType connection)
        {
            ConnectTo = connectTo;
            Connection = connection;
            Transform = Transform.Identity;
        }

        public Element? ConnectTo { get; private set; }

        public ElementConnectionType Connection { get; private set; }

        /// <summary>
        /// Maps the element's coordinates into the point's coordinates. The intersection code
        /// applies Inverse to the incoming point and direction so the search line lies in the
        /// element's own frame.
        /// </summary>
        public Transform Transform { get; set; }

        /// <summary>
        /// Derives the search direction from the host and the connection type. The shortcuts are
        /// checked in order: checking disabled, then no element (false), then point-based elements
        /// treated like line-based ones, then a top/bottom-full connection on a sloped host, then a
        /// vertical MEP host. Only after all of these does it fall through to the face
        /// intersection.
        /// </summary>
        public bool IsOnConnectionElement(XYZ? location,
                                          ElementHostBase host,
                                          ConnTypeSettings connectionSettings,
                                          XYZ? hostLengthVector)
        {
            if (connectionSettings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection)
            {
                return true;
            }

            if (ConnectTo is null)
            {
                return false;
            }

            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(ConnectTo))
            {
                return true;
            }

            // hostLengthVector must be non-null whenever the connection direction is
            // top/bottom-full, because it is dereferenced here without a check.
            if (connectionSettings.ConnectionDirection.IsTopBottomFull() &&
                hostLengthVector!.IsSlopedButNotVertical())
            {
                return true;
            }

            if (host is MepHost mepHost && mepHost.IsVertical())
                return true;

            ConnectionType type = connectionSettings.ConnectionType;

            var standardConnectionDir = GetStandardConnectionDirection(host, type);
            // location must be non-null once execution reaches this point, because the shortcuts
            // above do not guard it.
            var intersections = GetIntersectionsWithElementFacesByFaceSearchingLine(location!,
                                                                                    standardConnectionDir!, 
                                                                                    ConnectTo);
            // A hit on any face counts, at any distance and on either side of the point, because
            // the search line is unbound.
            if (intersections.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does the same test with a caller-supplied direction. It also returns true when
        /// face-intersection checking is switched off globally, and it has no vertical MEP
        /// shortcut.
        /// </summary>
        public bool IsOnConnectionElement(XYZ location,
                                          XYZ direction,
                                          ConnTypeSettings connectionSettings,
                                          XYZ? hostLengthVector)
        {
            if (connectionSettings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection)
            {
                return true;
            }

            if (ConnectTo is null)
            {
                return false;
            }

            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(ConnectTo) ||
                SmartDetailsGlobalSettings.EnableConnectToCheckingWithIntersectingFaces is false)
            {
                return true;
            }

            if (connectionSettings.ConnectionDirection.IsTopBottomFull() &&
                hostLengthVector!.IsSlopedButNotVertical())
            {
                return true;
            }

            var intersections = GetIntersectionsWithElementFacesByFaceSearchingLine(location!,
                                                                                    direction!,
                                                                                    ConnectTo);
            if (intersections.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Distances are written before the attachment is registered. ConnectTo and
        /// insertion.Detail must be non-null, and the attachment is keyed by the connection type's
        /// name.
        /// </summary>
        public void InitializeConnectionToElement(ElementHostBase host,
                                                  PointDetailInsertion insertion,
                                                  ConnectionType connectionType)
        {
            SetDistancToParameters(host, insertion, connectionType);

            HangersManager.AddNewAttachment(insertion.Detail!, ConnectTo!, connectionType.ToString());
        }

        /// <summary>
        /// Does nothing when the insert location or the direction is null, or when none of the
        /// three parameters exist. When the distance is -1, meaning no face was hit, the parameters
        /// keep their old values. Example: for a left/right connection on a detail that has all
        /// three parameters and a nearest hit of 0.5, "Distance To" and "Distance To Wall" get 0.5
        /// and "Distance To Deck" is untouched.
        /// </summary>
        private void SetDistancToParameters(ElementHostBase host,
                                            PointDetailInsertion insertion, 
                                            ConnectionType connectionType)
        {
            var connectionDir = GetConnectionDirection(host, insertion, connectionType);

            if (insertion.InsertLocation is not null && connectionDir is not null)
            {
                var distanceTo = ParameterUtils.GetParameter(insertion.Detail, _distanceToName);
                var distanceToWall = ParameterUtils.GetParameter(insertion.Detail, _distanceToWall);
                var distanceToDeck = ParameterUtils.GetParameter(insertion.Detail, _distanceToDeck);

                if (distanceTo is not null ||
                    distanceToWall is not null ||
                    distanceToDeck is not null)
                {
                    var insertPoint = insertion.InsertLocation;
                    var distance = GetClosestToPointFace(insertPoint,
                                                         connectionDir!,
                                                         ConnectTo!,
                                                         insertion.Detail.Document);

                    if (distance != -1)
                    {
                        if (distanceTo is not null)
                        {
                            ParameterUtils.SetParameterValue(distanceTo, distance);
                        }

                        if (distanceToWall is not null && connectionType.IsLeftRigt())
                        {
                            ParameterUtils.SetParameterValue(distanceToWall, distance);
                        }

                        if (distanceToDeck is not null && connectionType.IsTopBottom())
                        {
                            ParameterUtils.SetParameterValue(distanceToDeck, distance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the connected element's Data-group and Geometry-group parameters onto the detail,
        /// with the same flag values for both groups.
        /// </summary>
        public static void CopyParametersFromConnectToElement(Element connectTo,
                                                              Element detail)
        {
            ParameterCopier.CopyParametersFromConnectsToInsertedElement(connectTo,
                                                                        detail,
                                                                        BuiltInParameterGroup.PG_DATA,
                                                                        true,
                                                                        false);

            ParameterCopier.CopyParametersFromConnectsToInsertedElement(connectTo,
                                                                        detail,
                                                                        BuiltInParameterGroup.PG_GEOMETRY,
                                                                        true,
                                                                        false);
        }

        /// <summary>
        /// The host returns two directions: the return value is used for vertical connection types
        /// and the out value for horizontal ones. Any type that is neither yields null.
        /// </summary>
        public static XYZ? GetStandardConnectionDirection(ElementHostBase host,
                                                          ConnectionType connectionType)
        {
            var standardConnectionDir = host.GetTopLeftDirectionConnectionLogic(out var wallCon);

            if (connectionType.IsVertical())
                return standardConnectionDir;
            else if (connectionType.IsHorizontal())
                return wallCon;

            return null;
        }

        /// <summary>
        /// Instance shortcut that uses this connection's Transform.
        /// </summary>
        private double GetClosestToPointFace(XYZ point,
                                             XYZ searchDirection,
                                             Element element,
                                             Document? currentDocument)
        {
            return GetClosestDistanceToFace(point, searchDirection, element, Transform, currentDocument);
        }

        /// <summary>
        /// Returns the smallest distance from the point to any face intersection along the search
        /// line, or -1 when there is none. Example: hits at 3.0 and 1.2 give 1.2. Point-based
        /// elements configured to act like line-based ones skip faces and the transform, and
        /// measure to their location point instead.
        /// </summary>
        public static double GetClosestDistanceToFace(XYZ point,
                                                      XYZ searchDirection,
                                                      Element element,
                                                      Transform transform,
                                                      Document? currentDocument = null)
        {
            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(element))
            {
                return PointUtils.GetDistance(point, LocationUtils.GetLocationPointPoint(element)!, searchDirection);
            }

            // The intersection points come back in the element's frame, so the query point is
            // moved into that frame before distances are taken.
            var resultPoint = transform.Inverse.OfPoint(point);

            var intersections = GetIntersectionsWithElementFaces(point, searchDirection, element, transform);

            double distance = -1;

            foreach (var intersection in intersections)
            {

                var newDistance = (intersection.XYZPoint - resultPoint).GetLength();

                // -1 doubles as "nothing found yet", so the first hit always replaces it.
                if (distance == -1 || newDistance < distance)
                {
                    distance = newDistance;
                }
            }

            return distance;
        }

        /// <summary>
        /// Projects the point onto every face of the element and keeps only the faces where a
        /// projection exists. The result can therefore have fewer entries than the element has
        /// faces.
        /// </summary>
        private IList<XYZ> GetIntersectionsWithElementFaces(XYZ point,
                                                            Element element)
        {
            var faces = FaceUtils.GetFacesAll(element);

            var resultList = new List<XYZ>();

            foreach (var face in faces)
            {
                var projPoint = ProjectionUtils.GetPointProjected(face!,
                                                                  point);

                if(projPoint is not null)
                    resultList.Add(projPoint);
            }

            return resultList;
        }

        /// <summary>
        /// Instance shortcut that uses this connection's Transform.
        /// </summary>
        private ICollection<IntersectionResult> GetIntersectionsWithElementFacesByFaceSearchingLine(XYZ point,
                                                                                                    XYZ direction,
                                                                                                    Element element)
        {
            return GetIntersectionsWithElementFaces(point, direction, element, Transform);
        }

        /// <summary>
        /// The line is unbound, so it extends in both directions from the point, and faces behind
        /// the point also produce hits.
        /// </summary>
        public static ICollection<IntersectionResult> GetIntersectionsWithElementFaces(XYZ point,
                                                                                       XYZ direction,
                                                                                       Element element,
                                                                                       Transform transform)
        {
            var faces = FaceUtils.GetFacesAll(element);

            var line = Line.CreateUnbound(transform.Inverse.OfPoint(point),
                                          transform.Inverse.OfVector(direction));

            return IntersectionsWithElementFacesByFaceSearchingLine(faces, line);
        }

        /// <summary>
        /// Gathers every intersection from every face into one flat list, since one face can report
        /// several hits. A face that returns no result array is skipped, and null entries are
        /// dropped.
        /// </summary>
        public static ICollection<IntersectionResult> IntersectionsWithElementFacesByFaceSearchingLine(IEnumerable<Face> elementFaces, 
                                                                                                       Line searchingLine)
        {
            var resultList = new List<IntersectionResult>();

            foreach (var face in elementFaces)
            {
                face!.Intersect(searchingLine!,
                               out var intersectionResultArray);

                if (intersectionResultArray is not null)
                {
                    var intersectionResultsList = intersectionResultArray.Cast<IntersectionResult>()
                                                                         .WhereNotNullExt();

                    foreach (var intersection in intersectionResultsList)
                    {
                        resultList.Add(intersection);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// For a vertical MEP host with a side validator, the validator's vector to the connected
        /// element wins. Otherwise, including when insertion is null, it falls back to the standard
        /// direction for the connection type.
        /// </summary>
        public static XYZ? GetConnectionDirection(ElementHostBase host,
                                                  PointDetailInsertion insertion,
                                                  ConnectionType connectionType)
        {

            if (host is MepHost mepHost && mepHost.IsVertical())
            {
                if (insertion?.PlaceOnHostSideValidator is not null)
                {
                    return insertion.PlaceOnHostSideValidator.GetVectorToConnectedElement();
                }
            }

            return GetStandardConnectionDirection(host, connectionType);

        }
    }
}
