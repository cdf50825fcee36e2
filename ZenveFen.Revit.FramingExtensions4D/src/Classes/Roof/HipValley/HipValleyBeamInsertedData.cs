/*
 * Records one inserted beam, so the rest of this code can later match or check it. It keeps the
 * beam's uid, roof beam type and insert position, plus the Guid strings of the left and right
 * faces of the source RoofBeamM.
 */
using System;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
  public class HipValleyBeamInsertedData
  {
    public string BeamUid { get; set; }
    public RoofBeamType BeamType { get; set; }



    public HipValleyBeamInsertedData()
    { }

    public string LeftFaceGuid { get; set; }
    public string RightFaceGuid { get; set; }
    public HipValleyBeamInsertedPossition InsertPossition { get; set; }

    /// <summary>
    /// If the source beam has no left or right face, that face Guid stays null.
    /// </summary>
    public HipValleyBeamInsertedData(string beamUid, RoofBeamM beam, HipValleyBeamInsertedPossition insertPossition)
    {
      BeamUid = beamUid;
      BeamType = beam.RoofbeamType;
      InsertPossition = insertPossition;
      if (beam.LeftFace != null)
      {
        LeftFaceGuid = beam.LeftFace.Guid;
      }
      if (beam.RightFace != null)
      {
        RightFaceGuid = beam.RightFace.Guid;
      }
    }
  }
}
