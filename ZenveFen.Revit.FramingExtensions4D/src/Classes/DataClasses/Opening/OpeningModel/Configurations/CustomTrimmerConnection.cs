using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The trimmers of one side of an opening, with how they meet a header or sill that is
    /// extended past them.
    /// </summary>
    public class CustomTrimmerConnection : CustomConnectionBase
    {
        /// <summary>
        /// Whether a header or sill is extended over the trimmers when the opening allows it.
        /// </summary>
        public bool ExtendSillAndHeaderIfAvailable { get; set; }

        public bool ExtendHeader { get; set; } = true;

        public bool ExtendSill { get; set; } = true;

        public bool InsertSupportStudIfExtended { get; set; }

        public bool InsertAdditionalStudIfExtended { get; set; }

        public bool ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints { get; set; } = true;

        /// <summary>
        /// Whether the element of this stud type (the sill, else a header) is extended over the
        /// trimmers.
        /// </summary>
        public bool GetExtend(StudType studType)
        {
            if (!ExtendSillAndHeaderIfAvailable)
            {
                return false;
            }

            return studType == StudType.SillStud ? ExtendSill : ExtendHeader;
        }
    }
}
