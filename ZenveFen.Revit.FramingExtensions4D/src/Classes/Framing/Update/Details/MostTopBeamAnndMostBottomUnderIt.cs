/*
 * Holds one beam instance in a public field alongside a public list of beam instances; it is data
 * only and runs no logic.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
   public class MostTopBeamAnndMostBottomUnderIt
      {

      public FamilyInstance MostTopBeam;
      public List<FamilyInstance> MostBottomBeamsUnder;

      }
   }
