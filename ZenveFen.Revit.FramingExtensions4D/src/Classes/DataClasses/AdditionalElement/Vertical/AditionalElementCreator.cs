using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>Forms the create data of added vertical elements placed by the tools themselves.</summary>
    public static class AditionalElementCreator
    {
        /// <summary>
        /// The create data of a support stud that stands on the start member (at the point, taken
        /// onto that member's line) and carries the end member (picked at endPoint): both members
        /// set as its start and end, its place measured from the selected start member.
        /// </summary>
        public static void GetCreateDataSupportStud(FamilyInstance startBeam, ref XYZ point, ref AdditionalVerticalCreateData createData,
            FamilyInstance endBeam, XYZ endPoint, TotalFrame frame, Document doc)
        {
            var startLine = startBeam.GetLocationCurveLine();
            point = startLine.Project(point)?.XYZPoint ?? point;
            if (createData.StartSegment == null)
            {
                createData.StartSegment = new LineBeamAndSegmentUID(startLine, "-1", startBeam, StudType.INVALID) { PickedSegmentPoint = point };
            }
            createData.EndSegment = new LineBeamAndSegmentUID(endBeam.GetLocationCurveLine(), "-1", endBeam, StudType.INVALID)
            {
                PickedSegmentPoint = endPoint
            };
            createData.Settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromSelected;
        }

        /// <summary>
        /// The support stud create data for the element at the index of the group: a copy of the
        /// data (its settings copied too) in the group of the uid, picked at the point.
        /// </summary>
        public static AdditionalVerticalCreateData FormCreateByNumber(AdditionalVerticalCreateData createData, FamilyInstance startBeam,
            XYZ point, string groupUid, int index)
        {
            var result = new AdditionalVerticalAdditionalStudCreateData();
            createData.CopyBaseClassValuesToDerivedClass(result);
            if (createData.Settings != null)
            {
                result.Settings = new AdditionalVerticalBlockSettings(createData.Settings);
            }
            result.GroupUid = groupUid;
            result.NumberInGroup = index + 1;
            result.StartSegment = new LineBeamAndSegmentUID(startBeam.GetLocationCurveLine(), createData.StartSegment?.SegmentUID ?? "-1",
                startBeam, StudType.INVALID)
            {
                PickedSegmentPoint = point
            };
            result.CreatedSegment = null;
            return result;
        }
    }
}
