/*
 * Builds lists of oriented bounding boxes around framing beams, with one box for each beam, so
 * that callers can test other members against them. Each box is aligned to the frame's normal,
 * left-to-right and bottom-to-top axes. The methods differ only in which stud types they collect,
 * whether siding configurations yield nothing, and whether the axes come from the framing host or
 * from the frame's common wall info.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits
{
    public static class LimiitingFrameBoxesUtils
    {

        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantOverlapPlates(TotalFrame frame, FramingHost frameHost)
        {
            // This method returns a new empty list whatever arguments it receives.
            return new List<OrientedBoundingBoxFromElements>();
        }

        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantSecondaryVerticalStud(NoggingsManager nm, TotalFrame frame, FramingHost frameHost, List<StudType> additionalVerticalStuds = null)
        {
            // The defaults apply only when no list is passed: top and bottom cripple studs, plus
            // wall end studs when GLOBAL_STATE reports a roof. A list the caller passes is used as
            // given, even if it is empty, and is never extended with wall end studs.
            if (additionalVerticalStuds == null)
            {
                additionalVerticalStuds = (new List<StudType> { StudType.TopCrippleStud, StudType.BottomCripleStud }).ToList();
                if (GLOBAL_STATE.IsRoof())
                {
                    additionalVerticalStuds.Add(StudType.WallEndStud);
                }
            }
            // For a siding configuration of this frame, no boxes are produced at all, including
            // the stud boxes.
            if (ConfigurationTypeUtils.IsSidingConfiguration(nm.Settings.Settings.GetConfigurationType(frame)))
            {
                return new List<OrientedBoundingBoxFromElements>() { };
            }
            var protectionBoxes = new List<OrientedBoundingBoxFromElements>();
            // Stud beams get their boxes first, and the beams of the additional types follow.
            IEnumerable<FamilyInstance> beams = frame.GetStudBeams(frameHost.Document);
            foreach (var beam in beams)
            {
                var d = new OrientedBoundingBoxFromElements(frameHost.Fv.Normal, frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop);
                d.Add(new List<FamilyInstance>() { beam }, true);
                protectionBoxes.Add(d);
            }



            // The options argument is null here, unlike GetBoxes, which passes the limiting-frame
            // options.
            List<FamilyInstance> additionalBeams = frame.GetBeams(frameHost.Document, additionalVerticalStuds, null);
            foreach (var beam in additionalBeams)
            {
                var d = new OrientedBoundingBoxFromElements(frameHost.Fv.Normal, frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop);
                d.Add(new List<FamilyInstance>() { beam }, true);
                protectionBoxes.Add(d);
            }
            return protectionBoxes;
        }


        public static List<OrientedBoundingBoxFromElements> GetBoxes(TotalFrame frame, Document doc, List<StudType> studTypes)
        {
            List<OrientedBoundingBoxFromElements> protectionBoxes = new List<OrientedBoundingBoxFromElements>();
            // The limiting-frame box options filter the beams that are collected, and the box axes
            // come from CommonWallFrameInfo.FrameV instead of a framing host.
            var eles = frame.GetBeams(doc, studTypes, FrameBeamsOptions.GetLimitingFrameBoxesOptions());
            foreach (var ele in eles)
            {
                var d = new OrientedBoundingBoxFromElements(frame.CommonWallFrameInfo.FrameV.Normal, frame.CommonWallFrameInfo.FrameV.LeftToRight, frame.CommonWallFrameInfo.FrameV.BottomToTop);
                d.Add(new List<FamilyInstance>() { ele }, true);
                protectionBoxes.Add(d);
            }
            return protectionBoxes;
        }

        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantAddCripples(TotalFrame frame, FramingHost frameHost, List<StudType> additionalVerticalStuds = null)
        {
            // The defaults are the same two cripple types, but without the roof check and without
            // the siding check of the method above.
            if (additionalVerticalStuds == null)
            {
                additionalVerticalStuds = (new List<StudType> { StudType.TopCrippleStud, StudType.BottomCripleStud }).ToList();
            }
            var protectionBoxes = new List<OrientedBoundingBoxFromElements>();

            List<FamilyInstance> beams = frame.GetBeams(frameHost.Document, additionalVerticalStuds, null);
            foreach (FamilyInstance beam in beams)
            {
                var d = new OrientedBoundingBoxFromElements(frameHost.Fv.Normal, frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop);
                d.Add(new List<FamilyInstance>() { beam }, true);
                protectionBoxes.Add(d);
            }

            return protectionBoxes;
        }

    }
}
