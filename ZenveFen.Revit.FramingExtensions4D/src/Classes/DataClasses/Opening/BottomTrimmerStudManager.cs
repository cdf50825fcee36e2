/*
 * Trimmer stud manager that adds a single IsPreassembled flag to TrimmerStudManager; the count
 * constructor just forwards to the base class.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.CollectionExtensions;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Ac.Mui;
using ZenveFen.Geometry;
using System.Xml.Serialization;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Registers the custom-block subclass with XmlSerializer so that a property typed as
    /// BottomTrimmerStudManager can hold that subclass and read it back.
    /// </summary>
    [XmlInclude(typeof(BottomTrimmerStudManagerWithCustomBlock))]
    public class BottomTrimmerStudManager : TrimmerStudManager
    {
        public bool IsPreassembled { get; set; }

        public BottomTrimmerStudManager() { }
        public BottomTrimmerStudManager(int count) : base(count) { }



    }
}
