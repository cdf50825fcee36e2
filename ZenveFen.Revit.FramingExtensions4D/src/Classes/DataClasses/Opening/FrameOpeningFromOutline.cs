using System;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public partial class FrameOpening
    {
        /// <summary>
        /// An opening found as a hole of the host's profile: its location is the middle of the
        /// outline's bottom, its size that of the outline found in the layer, and its uid is made
        /// from the host edges that bound it (or, without them, from where it stands), so that it
        /// is found again at the next update.
        /// </summary>
        public FrameOpening(ExtendedOutline outline, FamilySymbol framingSymbol, TotalFrame frame, FramingHost frameHost, HostObjectProfileInLayer hostProfile, ProfileCurveModel profileOfOpening)
        {
            OpeningOutline = outline;
            IsProfileOpening = true;
            var fv = frame.CommonWallFrameInfo.FrameV;
            XYZ location = outline.GetLocationPoint(fv.BottomToTop, fv.LeftToRight);
            OpeningInfo = new FrameOpeningInfo
            {
                OpeningUID = outline.StableReferences.Any()
                    ? "ProfileOpening_" + string.Join("_", outline.StableReferences.OrderBy(x => x, StringComparer.Ordinal))
                    : string.Format(CultureInfo.InvariantCulture, "ProfileOpening_{0:F4}_{1:F4}_{2:F4}", location.X, location.Y, location.Z),
                LocationPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(location),
                ProfileOfOpening = profileOfOpening,
                ExtendeOutline = outline,
                IsOpeningFromProfile = true,
                CategoryOfOpening = outline.IsDoor ? BuiltInCategory.OST_Doors : BuiltInCategory.OST_GenericModel,
            };
            Line bottom = OpeningInfo.GetBottomLine(fv);
            Line top = OpeningInfo.GetTopLine(fv);
            OpeningInfo.Width = System.Math.Max(bottom?.Length ?? 0, top?.Length ?? 0);
            double height = 0;
            if (top != null)
            {
                height = System.Math.Max((top.GetEndPoint(0) - location).DotProduct(fv.BottomToTop), (top.GetEndPoint(1) - location).DotProduct(fv.BottomToTop));
            }
            OpeningInfo.Height = height;
            OpeningInfo.SetTopPoint(fv.BottomToTop);
            InitManagers(frame);
        }
    }
}
