using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Writes the framing mark on a frame's members: the mark values that the mark configuration
    /// of the frame's kind gives each kind of member, the host and layer they frame, the host's
    /// mark, and each member's cut length and volume.
    /// </summary>
    public class FrameMarker
    {
        private const string HostMarkParameter = "FM HostMemberSortMark";

        private readonly MarkConfig _markConfig;
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly string _hostMark;

        public FrameMarker(TotalFrame frame, FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            _frame = frame;
            _doc = frameHost?.Document;
            _markConfig = MarkConfig.GetConfig(frame.GetConfigurationType(), frameHost, layer);
            _hostMark = frameHost?.DirectFrameHost?.GetMark() ?? string.Empty;
        }

        public FrameMarker(ConfigurationType configurationType, FramingHost frameHost, string hostMark)
        {
            _doc = frameHost?.Document;
            _markConfig = MarkConfig.GetConfig(configurationType, frameHost);
            _hostMark = hostMark ?? string.Empty;
        }

        /// <summary>The marker of the frame's kind and layer on its host.</summary>
        public static FrameMarker GetFrameMarker(TotalFrame frame, FramingHost frameHost)
        {
            return new FrameMarker(frame, frameHost, frame?.LayerInfo?.MainLayer);
        }

        #region One element

        /// <summary>Marks the element as a member of the given kind (nothing when the configuration has no mark for it).</summary>
        public void SetFramingMark(Element element, StudType studType)
        {
            StudMarkParameters parameters = _markConfig?.GetMarkParameters(studType);
            if (element == null || parameters == null)
            {
                return;
            }
            SetFramingMark(element, parameters, _hostMark);
        }

        /// <summary>Writes the mark values on the element, with the host's mark, its extra values, and its cut length and volume.</summary>
        public void SetFramingMark(Element element, StudMarkParameters parameters, string hostMark)
        {
            if (element == null || parameters == null)
            {
                return;
            }
            parameters.Apply(element, true);
            FramingParameterUtils.SetParameterValue(element, "Framing", parameters.Framing ?? string.Empty);
            FramingParameterUtils.SetParameterValue(element, "Framing Layer", parameters.FramingLayer ?? string.Empty);
            FramingParameterUtils.SetParameterValue(element, HostMarkParameter, hostMark ?? string.Empty);
            if (parameters.AdditionalData != null)
            {
                foreach (KeyValuePair<string, object> item in parameters.AdditionalData)
                {
                    FramingParameterUtils.SetParameterValue(element, item.Key, item.Value);
                }
            }
            SetSortMarkCutAndVolumeForFrameElement(element);
        }

        public void SetFramingMark(FramingBeam frameElement, StudType studType)
        {
            SetFramingMark(frameElement?.GetBeam(_doc), studType);
        }

        public void SetFramingMark(IEnumerable<FamilyInstance> beams, StudType studType)
        {
            foreach (FamilyInstance beam in beams ?? Enumerable.Empty<FamilyInstance>())
            {
                SetFramingMark(beam, studType);
            }
        }

        /// <summary>The member's cut length (its location line) and its volume (its solids), written on it.</summary>
        public static void SetSortMarkCutAndVolumeForFrameElement(Element element)
        {
            if (element == null)
            {
                return;
            }
            if (element.Location is LocationCurve location && location.Curve != null)
            {
                FramingParameterUtils.SetParameterValue(element, "Framing Member Cut Length", location.Curve.Length);
            }
            double volume = 0;
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry != null)
            {
                foreach (GeometryObject item in geometry)
                {
                    if (item is Solid solid)
                    {
                        volume += solid.Volume;
                    }
                }
            }
            if (volume > 0)
            {
                FramingParameterUtils.SetParameterValue(element, "Framing Member Volume", volume);
            }
        }

        #endregion

        #region Parts of a frame

        /// <summary>The kind of member the frame holds the beam as (its openings' members included).</summary>
        private static StudType KindOf(TotalFrame frame, FamilyInstance beam)
        {
            return frame.GetStudTypeOfElement(beam);
        }

        /// <summary>Marks every member of the frame by the kind the frame holds it as.</summary>
        public void SetFramingMark(TotalFrame frame, bool includeSplittedBeams = true)
        {
            foreach (FamilyInstance beam in frame.GetAllFrameBeams(_doc, includeSplittedBeams))
            {
                SetFramingMark(beam, KindOf(frame, beam));
            }
        }

        /// <summary>Marks the members of the openings by the kind the frame holds them as.</summary>
        public void SetFramingMark(List<FrameOpening> frameOpenings, TotalFrame frame)
        {
            foreach (FamilyInstance beam in (frameOpenings ?? new List<FrameOpening>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(_doc)))
            {
                SetFramingMark(beam, KindOf(frame, beam));
            }
        }

        public void SetFramingMark(NoggingsManager manager, StudType studType)
        {
            SetFramingMark(manager?.GetAllBeams(_doc), studType);
        }

        public void SetFramingMark(BracingManager manager, StudType studType)
        {
            SetFramingMark((manager?.Braces ?? new List<DiagonalFrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(_doc)), studType);
        }

        public void SetFramingMark(AdditionalVerticalBlock block)
        {
            SetFramingMark(block?.CreatedSegment?.GetAllBeams(_doc), StudType.AdditionalVerticalBlock);
        }

        public void SetTJoinsMarks(TotalFrame frame)
        {
            SetFramingMark(frame?.TJoinsManger?.GetAllBeams(_doc), StudType.TJoinStud);
        }

        /// <summary>Marks the beams of the frame's ends by the kind the frame holds them as (an L or F end, or a plain end).</summary>
        public void SetFrameSideSegmentsMarks(TotalFrame frame)
        {
            foreach (FamilyInstance beam in frame?.GetAllSideSegmentsBeams(_doc) ?? new List<FamilyInstance>())
            {
                StudType studType = KindOf(frame, beam);
                SetFramingMark(beam, studType == StudType.INVALID ? StudType.WallEndStud : studType);
            }
        }

        public void SetBraceGroupsMarks(TotalFrame frame)
        {
            var groups = frame?.BracingGroupManager?.Groups ?? new List<Bracing.BraceGroups.BraceGroup>();
            SetFramingMark(groups.Where(x => x != null).SelectMany(x => x.GetAllBeams(_doc)), StudType.BracingGroupStud);
        }

        /// <summary>Marks the frame's details: holes, details on studs and joists, and details on horizontal members.</summary>
        public void WriteFramingMarkForDetails(TotalFrame frame)
        {
            SetFramingMark(frame?.VerticalHoleManager?.GetAllBeams(_doc), StudType.VerHoleElement);
            SetFramingMark(frame?.DetailsOnStudsJoistsManager?.GetAllBeams(_doc), StudType.DetailsOnStud);
            SetFramingMark(frame?.DetailsOnHorizontalManager?.GetAllBeams(_doc), StudType.DetailsOnHorizontal);
        }

        #endregion
    }
}
