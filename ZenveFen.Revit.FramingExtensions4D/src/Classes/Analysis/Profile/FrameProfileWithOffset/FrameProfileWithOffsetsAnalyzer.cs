/*
 * Declares a class with a framing host and a compound-structure layer as read-only fields, a
 * parameterless constructor, and no other members.
 */
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset
{
  public class FrameProfileWithOffsetsAnalyzer
  {
    private readonly FramingHost _frameHost;
    private readonly CompoundStructureLayerInfo _layer;

    public FrameProfileWithOffsetsAnalyzer()
    {
    }
  }
}
