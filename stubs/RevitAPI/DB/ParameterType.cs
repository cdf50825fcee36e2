// Stand-in for Autodesk.Revit.DB.ParameterType (Revit API): the data type of a parameter.
namespace Autodesk.Revit.DB
{
    public enum ParameterType
    {
        Undefined = -1,
        Invalid = 0,
        Text = 1,
        /// <summary>A length in the project's length units.</summary>
        ProjectLength = 4,
        Angle = 7,
        YesNo = 10
    }
}
