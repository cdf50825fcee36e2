/*
 * Groups one frame GUID with a list of stud elements and a StudInfo record; the list starts empty.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class StudInfo_Info
    {
        public string FrameGUID;

        public List<Element> Studs = new List<Element>();

        public StudInfo studsInfo;

        public StudInfo_Info()
        {

        }
    }
}
