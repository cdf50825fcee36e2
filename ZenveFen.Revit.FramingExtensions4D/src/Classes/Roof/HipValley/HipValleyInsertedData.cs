/*
 * Tracks the beams inserted for one host element and compound structure layer, and is stored as
 * XML in a DataStorage through HipValleyPeristance. Its methods keep those beams in step with the
 * model. Records whose host is gone lose their beams and storage, and matching records lose beams
 * by roof beam type. Single beams are deleted when they equal a new RoofBeamM or when their saved
 * face reference no longer resolves.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
  public class HipValleyInsertedData
  {
    /// <summary>
    /// Compared in IsEqual; when the query is FrameLayerType.Frame, a blank value here matches any
    /// layer.
    /// </summary>
    public string CompoundStructureLayerGuid { get; set; }
    [XmlIgnore]
    public DataStorage Ds { get; set; }

    public string HostGuid
    {
      get { return _hostGuid; }
      set { _hostGuid = value; }
    }

    private string _hostGuid = string.Empty;

    /// <summary>
    /// Holds beam ids without type or face data; within this class only ObsoletedDelete reads it.
    /// </summary>
    public List<string> InsertedBeams
    {
      get { return _insertedBeams; }
      set { _insertedBeams = value; }
    }

    private List<string> _insertedBeams = new List<string>();
    /// <summary>
    /// DeleteBeamsWithInvalidFaceInfo and DeleteEqualBeam remove entries in place; DeleteAllBeams
    /// deletes the elements but leaves the entries listed.
    /// </summary>
    public List<HipValleyBeamInsertedData> InsertedHipValleyBeams { get; set; } = new List<HipValleyBeamInsertedData>();

    public HipValleyInsertedData()
    { }
    /// <summary>
    /// Deletes every id in InsertedBeams whatever the type filter, and does nothing when the
    /// document or the list is null.
    /// </summary>
    public void ObsoletedDelete(Document doc)
    {
      if (doc != null && _insertedBeams != null)
      {
        foreach (string item in _insertedBeams)
        {
          DocumentUtils.DeleteElement(doc, item);
        }
      }
    }


    public void Persist(Document doc, DataStorage dataStorage)
    {
      HipValleyPeristance.Persist(doc, this, dataStorage);
    }

    /// <summary>
    /// Walks backwards so RemoveAt keeps unvisited indices valid. Each record whose host no longer
    /// resolves loses its beams and its DataStorage. A record whose XML could not be read has a
    /// null Value; the exception this raises is caught and the record is left in place.
    /// </summary>
    public static void DeleteWithInvalidHostUid(Document doc)
    {
      var existings = HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(doc);
      try
      {
        for (int i = existings.Count - 1; i >= 0; i--)
        {
          DataStorageAndEntityAndValue<HipValleyInsertedData> existing = existings[i];
          try
          {
            if (!existing.Value.HostStillExists(doc))
            {
              DeleteFromProject(doc, existing);
              existings.RemoveAt(i);
            }
          }
          catch { }
        }
      }
      catch { }
    }

    /// <summary>
    /// DeleteAllBeams with a null filter targets beams of every type and catches its own errors, so
    /// the storage is deleted even if some beams were not.
    /// </summary>
    private static void DeleteFromProject(Document doc, DataStorageAndEntityAndValue<HipValleyInsertedData> existing)
    {
      try
      {
        //Deletion of added beams
        existing.Value.DeleteAllBeams(doc, null);
        //Deletion of datastorage
        doc.DeleteElement(existing.StorageAndEntity.DataStorage);
      }
      catch { }
    }



    /// <summary>
    /// Finds stored records by this object's HostGuid and the given layer, then deletes their beams
    /// that pass the filter; the records themselves stay stored and unchanged.
    /// </summary>
    public void DeleteAlreadyExisting(Document doc, Predicate<RoofBeamType> roofBeamTypeFilter, string compoundStructureLayerGuid,  FrameLayerType frameLayerType)
    {
      var _storages = HipValleyPeristance.GetAllPersisted<HipValleyInsertedData>(doc);
      foreach (HipValleyInsertedData present in _storages)
      {
        if (present.IsEqual(this.HostGuid, 
          compoundStructureLayerGuid, 
          frameLayerType))
        {
          present.DeleteAllBeams(doc, roofBeamTypeFilter);
        }
      }
    }

    /// <summary>
    /// A null filter matches every type. One try covers both steps, so any exception silently stops
    /// all later deletions.
    /// </summary>
    public void DeleteAllBeams(Document doc, Predicate<RoofBeamType> roofBeamTypeFilter)
    {
      try
      {
        ObsoletedDelete(doc);
        foreach (HipValleyBeamInsertedData value in InsertedHipValleyBeams)
        {

          var matchesFilter = roofBeamTypeFilter == null || roofBeamTypeFilter(value.BeamType);
          if (matchesFilter)
          {
            DocumentUtils.DeleteElement(doc, value.BeamUid);
          }
        }
      }
      catch
      { }
    }

    /// <summary>
    /// Runs from the end so RemoveAt skips nothing. Beams that pass the filter and whose face
    /// reference no longer resolves are deleted and dropped from the list; an exception ends the
    /// loop early.
    /// </summary>
    public void DeleteBeamsWithInvalidFaceInfo(Document doc, Predicate<RoofBeamType> roofBeamTypeFilter)
    {
      try
      {
        for (int index = InsertedHipValleyBeams.Count - 1; index >= 0; index--)
        {
          var value = InsertedHipValleyBeams[index];

          var matchesFilter = roofBeamTypeFilter == null || roofBeamTypeFilter(value.BeamType);
          if (matchesFilter)
          {
            bool isValid = IsFaceInfoValid(doc, value);
            if (isValid == false)
            {
              DocumentUtils.DeleteElement(doc, value.BeamUid);
              InsertedHipValleyBeams.RemoveAt(index);
            }
          }
        }
      }
      catch
      { }
    }

    /// <summary>
    /// A blank face string is not checked, so a beam with no faces counts as valid; a string that
    /// fails to parse or resolve to an element makes the beam invalid.
    /// </summary>
    private static bool IsFaceInfoValid(Document doc, HipValleyBeamInsertedData insertedBeam)
    {
      bool result = true;

      //left
      if (!string.IsNullOrWhiteSpace(insertedBeam.LeftFaceGuid))
      {
        Reference leftReference = ParseReference(doc, insertedBeam.LeftFaceGuid);

        if (leftReference == null || CollectorUtils.GetElement(doc, leftReference) == null)
        {
          result = false;
        }
      }

      //right
      if (!string.IsNullOrWhiteSpace(insertedBeam.RightFaceGuid))
      {
        Reference rightReference = ParseReference(doc, insertedBeam.RightFaceGuid);

        if (rightReference == null || CollectorUtils.GetElement(doc, rightReference) == null)
        {
          result = false;
        }
      }

      return result;
    }

    /// <summary>
    /// Parse failures become null, which IsFaceInfoValid treats as an invalid face.
    /// </summary>
    private static Reference ParseReference(Document doc, string stableRepresentation)
    {
      Reference result = null;
      try
      {
        result = Reference.ParseFromStableRepresentation(doc, stableRepresentation);
      }
      catch { }
      return result;
    }

    /// <summary>
    /// Walks backwards and deletes and unlists every stored beam that IsFaceInfoEqual pairs with
    /// the given beam. With deletePinned false and a document, pinned elements are kept. An element
    /// that no longer exists gives a null pin state, so its entry is still removed.
    /// </summary>
    public void DeleteEqualBeam(RoofBeamM beam, Document doc, HipValleyBeamInsertedPossition insertPossition, bool deletePinned = true)
    {
      try
      {
        if (beam != null)
        {
          for (int index = InsertedHipValleyBeams.Count - 1; index >= 0; index--)
          {
            var insertedBeam = InsertedHipValleyBeams[index];
            bool isEqual = IsFaceInfoEqual(beam, insertedBeam, insertPossition);

            if (isEqual)
            {
              bool delAble = true;
              if (!deletePinned && doc != null)
              {
                bool? isEleemntPined = (doc.GetElement(insertedBeam.BeamUid)?.Pinned);
                if (isEleemntPined == true)
                {
                  delAble = false;
                }
              }

              if (delAble)
              {
                DocumentUtils.DeleteElement(doc, insertedBeam.BeamUid);
                InsertedHipValleyBeams.RemoveAt(index);
              }
            }
          }
        }
      }
      catch { }

    }

    /// <summary>
    /// Needs the same beam type and the same two faces in either order, so left A/right B matches
    /// left B/right A. A missing face on the new beam compares as an empty string, and an insert
    /// position equal to zero accepts any stored position.
    /// </summary>
    private static bool IsFaceInfoEqual(RoofBeamM beam, HipValleyBeamInsertedData insertedBeam, HipValleyBeamInsertedPossition insertPossition)
    {
      bool result = false;

      if (insertedBeam.BeamType == beam.RoofbeamType)
      {
        string leftFace = "";
        if (beam.LeftFace != null)
        {
          leftFace = beam.LeftFace.Guid;
        }

        string rightFace = "";
        if (beam.RightFace != null)
        {
          rightFace = beam.RightFace.Guid;
        }

        result = ((insertedBeam.LeftFaceGuid == leftFace && insertedBeam.RightFaceGuid == rightFace) ||
          (insertedBeam.RightFaceGuid == leftFace && insertedBeam.LeftFaceGuid == rightFace));

        result = result && (insertPossition == 0 || insertPossition == insertedBeam.InsertPossition);
      }

      return result;
    }


    /// <summary>
    /// Host ids must match. Then the layer ids must match exactly, or, for FrameLayerType.Frame,
    /// the stored id may be blank. For example, stored (H, "") matches (H, "L1", Frame) but not (H,
    /// "L1") with another layer type.
    /// </summary>
    public bool IsEqual(string hostUid,  string compoundStructureLayerGuid, FrameLayerType frameLayerType)
    {
      if (HostGuid == hostUid)
      {
        if (CompoundStructureLayerGuid == compoundStructureLayerGuid)
        {
          return true;
        }
        else if (frameLayerType == FrameLayerType.Frame &&
          string.IsNullOrWhiteSpace(CompoundStructureLayerGuid))
        {
          return true;
        }
      }

      return false;
    }

    public bool HostStillExists(Document doc)
    {
      return CollectorUtils.GetElement(doc, HostGuid) != null;
    }
  }
}
