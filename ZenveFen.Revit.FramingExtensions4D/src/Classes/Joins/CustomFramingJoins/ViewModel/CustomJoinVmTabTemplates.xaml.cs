/*
 * A ResourceDictionary subclass for tab templates, with an empty constructor.
 */
using System.Windows;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmTabTemplates : ResourceDictionary
    {
        public CustomJoinVmTabTemplates()
        {
        }
    }
}
