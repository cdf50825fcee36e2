/*
 * Adds the host element's overall horizontal extent to every measurement of an info. The
 * directions come from the first measurement. The host comes from the first measurable that is a
 * family instance with a host, and it is built from the host's outside faces in the view with
 * revolved faces dropped. If no measurable yields a host, the measurements are left as they are.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementJoinerToHost
    {
        private View _view;

        public MeasurementJoinerToHost(View view)
        {
            _view = view;
        }

        public void JoinToHost(MeasurementInfo measurementInfo)
        {
            // Needs at least one measurement; its order direction serves as right and its
            // direction as up.
            var measure = measurementInfo.Measurements.FirstOrDefault();
            var rightDirection = measure.OrderDirection;
            var upDirection = measure.Direction;
            // Lazy: GetHost runs only until FirstOrDefault finds a host, so later measurables are
            // never examined.
            var measurablesFaces = measurementInfo.Measurables.Select(e => GetHost(e, rightDirection, upDirection)).Where(e=>e!= null);
            var hostFacesMeasure = measurablesFaces.FirstOrDefault();
            if (hostFacesMeasure == null)
            {
                return;
            }
            var hostTotal = hostFacesMeasure.GetHorizontalTotal();
            foreach (var measurement in measurementInfo.Measurements)
            {
                measurement.Add(hostTotal);
            }
        }

        private ElementWithFaceMeasure GetHost(ElementWithFaceMeasure elementMeasure, XYZ rightDirection, XYZ upDirection)
        {
            var familyInstance = elementMeasure.Element as FamilyInstance;
            if (familyInstance == null)
            {
                return null;
            }
            if (familyInstance.Host == null)
            {
                return null;
            }
            var faces = familyInstance.Host.OutsideFaces(_view).Where(f => !(f.Face is RevolvedFace)).ToList();
            return new ElementWithFaceMeasure(familyInstance.Host,e=>faces, rightDirection, upDirection);

        }
    }
}
