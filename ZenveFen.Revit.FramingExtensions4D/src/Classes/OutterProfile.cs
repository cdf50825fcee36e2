/*
 * Holds the segment lists that describe a framed element's outer profile: top-and-bottom, top-only
 * and bottom-only segments, end-frame side segments, and vertical frame segments paired with
 * strings. Each member is a plain property over a backing list, with no checks or derived state.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

#endregion

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
  public class OutterProfile
  { // Data structure for the profiles of framed frames

    #region Properties

    /// <summary>
    /// Setters store the given list reference itself, so later changes made through the caller's
    /// list show up here.
    /// </summary>
    public List<ProfileSegment> TopBottomProfile
    {
      get { return _topBottomProfile; }
      set { _topBottomProfile = value; }
    }

    public List<ProfileSegment> TopProfile
    {
      get { return _topProfile; }
      set { _topProfile = value; }
    }

    public List<ProfileSegment> BottomProfile
    {
      get { return _bottomProfile; }
      set { _bottomProfile = value; }
    }

    public List<EndFrameSegment> SideProfile
    {
      get { return _sideProfile; }
      set { _sideProfile = value; }
    }

    /// <summary>
    /// Each backing list starts empty, so a new instance returns empty lists rather than null until
    /// a setter assigns null.
    /// </summary>
    private List<ProfileSegment> _topBottomProfile = new List<ProfileSegment>();
    private List<ProfileSegment> _topProfile = new List<ProfileSegment>();
    private List<ProfileSegment> _bottomProfile = new List<ProfileSegment>();
    private List<EndFrameSegment> _sideProfile = new List<EndFrameSegment>();
    /// <summary>
    /// Each entry pairs a vertical segment with two strings; the horizontal list below pairs the
    /// same segment type with one string.
    /// </summary>
    private List<Tuple<VerticalFrameSegment, string, string>> _verticalsAndOpenings = new List<Tuple<VerticalFrameSegment, string, string>>();
    private List<Tuple<VerticalFrameSegment, string>> _horizontalsAndOpenings = new List<Tuple<VerticalFrameSegment, string>>();
    #endregion

    #region XMLProperties

    public List<Tuple<VerticalFrameSegment, string, string>> VerticalsAndOpenings
    {
      get { return _verticalsAndOpenings; }
      set { _verticalsAndOpenings = value; }
    }
    public List<Tuple<VerticalFrameSegment, string>> HorizontalsAndOpenings
    {
      get { return _horizontalsAndOpenings; }
      set { _horizontalsAndOpenings = value; }
    }
    #endregion
  }
}
