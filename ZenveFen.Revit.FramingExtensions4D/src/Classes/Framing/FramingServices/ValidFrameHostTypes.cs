using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The kinds of host object that the framing frames: walls, floors and roofs.
    /// </summary>
    public static class ValidFrameHostTypes
    {
        public static List<Type> GetValidFrameHostTypes()
        {
            return new List<Type> { typeof(Wall), typeof(Floor), typeof(RoofBase) };
        }
    }
}
