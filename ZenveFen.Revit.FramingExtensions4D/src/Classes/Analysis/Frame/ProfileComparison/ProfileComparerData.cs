/*
 * Holds the inputs ProfileComparer needs for one framing host. The datum plane and the profile
 * curves with openings are read eagerly in the constructor. The transform to zero, the two
 * uniqueness flags, the group type id and the opening data are computed on first access and
 * cached, so they cost nothing for hosts never compared that far. OpeningComparerData pairs an
 * opening element id, or InvalidElementId, with its edge loop. FrameHostComaringOptions carries
 * the flag that turns on the uniqueness check.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison
{
    public class ProfileComparerData
    {
        private FrameDatumPlane _profilePlane;
        private List<Curve> _profile;
        /// <summary>
        /// Null means not yet computed. It also stays null when GetFinalTransform fails, so the
        /// next read tries again.
        /// </summary>
        private Transform _transformToZero;
        private List<EdgeArray> _openingEdgeArrays;
        private CoreConnectionInfo _endConnectionInfo;
        private FramingHost _host;
        private List<OpeningComparerData> _openingsData;
        /// <summary>
        /// Nullable so that null marks "not yet asked"; the filter result is cached after the first
        /// read.
        /// </summary>
        private bool? _isUniqueFrame;
        private bool? _isUniqueFrameInGroup;
        /// <summary>
        /// Null means not yet computed. Once read, it holds InvalidElementId for an ungrouped host,
        /// never null.
        /// </summary>
        private ElementId _groupTypeId;
        public FrameDatumPlane ProfilePlane { get { return _profilePlane; } set { _profilePlane = value; } }
        public List<Curve> Profile { get { return _profile; } set { _profile = value; } }
        public Transform TransformToZero
        {
            get
            {
                // Lazily uses the same bottom-left anchoring as the comparer, so a cached value
                // matches what IsProfilesEqual computes for this host.
                if (_transformToZero == null) _transformToZero = ProfileComparer.GetFinalTransform(this);
                return _transformToZero;
            }
            set { _transformToZero = value; }
        }
        public FramingHost Host { get { return _host; } set { _host = value; } }
        public bool IsUniqueFrame
        {
            get
            {
                if (!_isUniqueFrame.HasValue || (_isUniqueFrame.HasValue && !_isUniqueFrame.HasValue))
                    _isUniqueFrame = UniqueFrameFilter.IsUniqueFrame(Host);
                return _isUniqueFrame.Value;
            }
        }
        public bool IsUniqueFrameInGroup
        {
            get
            {
                // Uses the parent host element, unlike IsUniqueFrame, which passes the framing
                // host itself.
                if (!_isUniqueFrameInGroup.HasValue || (_isUniqueFrameInGroup.HasValue && !_isUniqueFrameInGroup.HasValue))
                    _isUniqueFrameInGroup = UniqueFrameFilter.IsUniqueFrameInGroup(Host.ParentHost);
                return _isUniqueFrameInGroup.Value;
            }
        }
        public ProfileComparerData(FramingHost frameHost)
        {
            _host = frameHost;
            ProfilePlane = new FrameDatumPlane(frameHost, HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost));
            // The profile already includes openings and is converted to a list here, because the
            // comparer enumerates it several times.
            this.Profile = FrameHostProfileReader.CalculateProfileWithOpenings(frameHost).ConvertCurveArrayToList();
        }

        public ElementId GroupTypeId
        {
            get
            {
                if (_groupTypeId == null)
                {
                    // A group that exists but has no GroupType is treated the same as no group.
                    var group = _host.ParentHost.GetGroup();
                    if (group != null && group.GroupType != null) _groupTypeId = group.GroupType.Id;
                    else _groupTypeId = ElementId.InvalidElementId;
                }
                return _groupTypeId;
            }
        }

        public List<OpeningComparerData> OpeningsData
        {
            get
            {
                // GetOpeningsData never returns null, so the face analysis runs at most once per
                // instance.
                if(_openingsData == null) _openingsData = ProfileComparer.GetOpeningsData(ProfilePlane);
                return _openingsData;
            }
            set { _openingsData = value; }
        }

        public bool IsInGroup()
        {
            return (Host.ParentHost.GroupId != ElementId.InvalidElementId);
        }
    }

    public class OpeningComparerData
    {
        private ElementId _openingId = ElementId.InvalidElementId;
        public ElementId OpeningId { get { return _openingId; } set { _openingId = value; } }
        public EdgeArray OpeningEdgeArray { get; set; }

        public OpeningComparerData(ElementId openingId, EdgeArray openingEdgeArray)
        {
            OpeningId = openingId;
            OpeningEdgeArray = openingEdgeArray;
        }
        /// <summary>
        /// One-way match of this opening's curves against another opening's curves, each
        /// transformed by its own host's final transform, with a 0.0001 tolerance. It gives false
        /// if anything throws.
        /// </summary>
        public bool IsEqual(OpeningComparerData destOpeningData, Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {            
            try
            {
                List<Curve> openingProfilesProfile0 = OpeningEdgeArray.GetEdgesAsCurves();
                List<Curve>  openingProfilesProfile1 = destOpeningData.OpeningEdgeArray.GetEdgesAsCurves();
                bool isOpeningEdgeLoopsEqual = openingProfilesProfile0.All(profile0Curve =>
                       openingProfilesProfile1.Any(profile1Curve => profile0Curve.CreateTransformed(finalTransformToProfile0).IsCurvesEqual(profile1Curve.CreateTransformed(finalTransformToProfile1), 0.0001)));
                return isOpeningEdgeLoopsEqual;
            }
            catch { }
            return false;
        }
    }

    public class FrameHostComaringOptions
    {
        public bool CheckIsUniqueParameter { get; set; }
        public FrameHostComaringOptions() { }
        /// <summary>
        /// The options used when searching for identical hosts: uniqueness flags must match. A new
        /// instance defaults CheckIsUniqueParameter to false.
        /// </summary>
        public static FrameHostComaringOptions GetFindIdenticalOptions()
        {
            return new FrameHostComaringOptions() { CheckIsUniqueParameter = true };
        }
    }
}
