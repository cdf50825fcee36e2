using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Connection;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// A detail placed at a point: where the layout put it, where and how its face is searched, and the
    /// element it connects to.
    /// </summary>
    public class PointDetailInsertion : DetailInsertion<XYZ>
    {
        public PointDetailInsertion(XYZ layoutLocation, bool doNotPlaceDetailInPointIfAnotherDetailExists) : base(layoutLocation)
        {
            DoNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
        }

        public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

        /// <summary>
        /// Rotation from the layout rule, in degrees.
        /// </summary>
        public double Rotation { get; set; }

        /// <summary>
        /// How far the point was moved from its layout point when it was arrayed.
        /// </summary>
        public XYZ Translation { get; set; }

        public bool TopByProject { get; set; }

        public Location? SearchingDirection { get; set; }

        /// <summary>
        /// When set, the face is searched along this direction only (a zero vector: not searched).
        /// </summary>
        public XYZ DefaultSearchingDirection { get; set; }

        public double DefaultSearchingDistance { get; set; }

        public XYZ ConnectedElementDirectionFromConnection { get; set; }

        public ConnectionToElement ConnectToElement { get; set; }

        public IPlaceOnHostSideValidator PlaceOnHostSideValidator { get; set; }

        public DetailsHostEndPointConnectionData HostConnectionEndData { get; set; }

        /// <summary>
        /// The line through the layout point along the default searching direction, reaching the default
        /// searching distance (1 when none is set) to both sides.
        /// </summary>
        public Line GetDefaultFaceSearchingLine()
        {
            double distance = DefaultSearchingDistance > 0 ? DefaultSearchingDistance : 1;
            XYZ d = DefaultSearchingDirection.Normalize() * distance;
            return Line.CreateBound(LayoutLocation - d, LayoutLocation + d);
        }

        /// <summary>
        /// The element connected by the layout and its end data are written to the detail unless others
        /// are given.
        /// </summary>
        public override void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, XYZ insertionLocation,
                                               Face face, Line faceSearchingLine, Element connectedElement = null, Location? locationDeterminedFromSearchDirection = null,
                                               DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            base.SetInsertedDetail(detail, host, rule, insertionLocation, face, faceSearchingLine,
                connectedElement ?? ConnectToElement?.ConnectTo, locationDeterminedFromSearchDirection,
                hostConnectionData ?? HostConnectionEndData);
        }

        /// <summary>
        /// The after-insert work: flips the detail as the rule asks, cuts the host, and records the
        /// attachment to the connected element with its distance parameters.
        /// </summary>
        public void ConnectToElements(ElementHost host, ConnTypeSettings connectionSettings, bool cutGeometry, SDRule rule)
        {
            FlipDetailIfNeeded();

            if (cutGeometry)
            {
                CutHost(host, Detail, rule);
            }

            if (ConnectToElement?.ConnectTo != null)
            {
                ConnectToElement.InitializeConnectionToElement(host, this, connectionSettings.ConnectionType);
            }
        }

        public override DetailInsertion<XYZ> GetCopy()
        {
            return new PointDetailInsertion(LayoutLocation, DoNotPlaceDetailInPointIfAnotherDetailExists)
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
                HostElementId = HostElementId,
                WorkPlaneIsAlreadyInCorrectPossition = WorkPlaneIsAlreadyInCorrectPossition,
                _hasBeenFlipped = _hasBeenFlipped,
                _isFacesInsideHost = _isFacesInsideHost,
                _isBottomFace = _isBottomFace,
                _hostCategory = _hostCategory,
                Rotation = Rotation,
                Translation = Translation,
                TopByProject = TopByProject,
                SearchingDirection = SearchingDirection,
                DefaultSearchingDirection = DefaultSearchingDirection,
                DefaultSearchingDistance = DefaultSearchingDistance,
                ConnectedElementDirectionFromConnection = ConnectedElementDirectionFromConnection,
                ConnectToElement = ConnectToElement,
                PlaceOnHostSideValidator = PlaceOnHostSideValidator,
                HostConnectionEndData = HostConnectionEndData,
            };
        }
    }
}
