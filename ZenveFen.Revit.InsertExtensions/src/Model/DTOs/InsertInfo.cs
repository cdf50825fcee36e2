/*
 * Carries one point insertion on a host: the insertion, the chosen face with its transform, the
 * insert point, the search line and the side derived from the search direction. An optional
 * callback lets the face be fetched again later through RefreshFace. The helpers classify the face
 * type so callers can choose how to orient the detail.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;
using System;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.DTOs
{
    public class InsertInfo
    {
        public InsertInfo(PointDetailInsertion insertion, FaceAndTransfom insertFace, XYZ insertLocation, Line faceSearchingLine, Location? locationDeterminedFromSearchDirection, Func<FaceAndTransfom> refreshFaceCallback = null) : this()
        {
            _refreshFaceCallback = refreshFaceCallback;

            Insertion = insertion;

            InsertFace = insertFace;
            InsertLocation = insertLocation;
            FaceSearchingLine = faceSearchingLine;
            LocationDeterminedFromSearchDirection = locationDeterminedFromSearchDirection;
        }

        public InsertInfo()
        { }

        /// <summary>
        /// Optional; when null, RefreshFace does nothing and returns false.
        /// </summary>
        Func<FaceAndTransfom> _refreshFaceCallback;

        public Location? LocationDeterminedFromSearchDirection { get; private set; }

        public PointDetailInsertion Insertion { get; set; }

        public FaceAndTransfom InsertFace { get; set; }

        public XYZ InsertLocation { get; set; }

        public Line FaceSearchingLine { get; set; }

        public Line LayoutLine { get; set; }

        /// <summary>
        /// True for cylindrical and ruled faces; a null InsertFace or Face makes both checks false.
        /// </summary>
        public bool InsertDetailReferenceDirectionIsBuged()
        {
            //явна ошибка отрисовки Dimension
            return InsertFace?.Face is CylindricalFace || InsertFace?.Face is RuledFace;
        }

        public bool UseDetailPlaneForRotate() => UseDetailPlaneForRotate(InsertFace);

        /// <summary>
        /// Static so callers can test a face before an InsertInfo exists; only ruled faces qualify,
        /// and null gives false.
        /// </summary>
        public static bool UseDetailPlaneForRotate(FaceAndTransfom face) => face?.Face is RuledFace;

        /// <summary>
        /// The callback result is assigned even when it is null, so a failed refresh clears the
        /// previous face; true means a non-null face was set.
        /// </summary>
        public bool RefreshFace()
        {
            if (_refreshFaceCallback != null)
            {
                InsertFace = _refreshFaceCallback();
                if (InsertFace != null)
                    return true;
            }
            return false;
        }
    }
}
