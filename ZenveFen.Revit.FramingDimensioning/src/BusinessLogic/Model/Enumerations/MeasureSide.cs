/*
 * Each value is a distinct power of two, so a side and several reference kinds can be combined in
 * one value.
 */
using System;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
  [Flags]
  public enum MeasureSide
  {
    Left = 1,
    Right = 2,
    LocationLine = 4,
    SolidFaceSide = 8,
    OpenFaceSide = 16,
    ReferenceLines = 32,
    MostOutsideReferencePlanes = 64,
    CenterReferencePlanes = 128
  }
}
