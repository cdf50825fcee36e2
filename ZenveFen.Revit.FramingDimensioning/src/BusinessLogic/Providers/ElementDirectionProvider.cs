using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// Gives the direction an element points to in the view: the direction of its location line
    /// (a member's axis, which tells whether it stands, lies, slopes or is seen end-on), else where
    /// a family instance faces; null for an element with neither.
    /// </summary>
    public class ElementDirectionProvider : IValueProvider<Element, XYZ>
    {
        /// <summary>
        /// The direction of the view that the elements are seen in, towards the viewer.
        /// </summary>
        public readonly XYZ _viewDirection;

        public ElementDirectionProvider(XYZ viewDirection)
        {
            _viewDirection = viewDirection;
        }

        public XYZ Provide(Element element)
        {
            XYZ lineDirection = ((element?.Location as LocationCurve)?.Curve as Line)?.Direction;
            if (lineDirection == null && element is FamilyInstance familyInstance)
            {
                return familyInstance.FacingOrientation;
            }

            return lineDirection;
        }
    }
}
