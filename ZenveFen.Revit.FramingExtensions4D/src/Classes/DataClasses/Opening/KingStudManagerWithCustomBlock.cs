/*
 * King stud manager that also stores the custom king type, which CustomJoinKingStudManager uses to
 * measure custom king blocks on both sides.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class KingStudManagerWithCustomBlock : KingStudManager
    {

        private CustomKingType _customKingType;
        public CustomKingType CustomKingType
        {
            get => _customKingType;
            set
            {
                _customKingType = value;

            }
        }


        public KingStudManagerWithCustomBlock()
        {

        }
        public KingStudManagerWithCustomBlock(int count, CustomKingType customKingType) : base(count)
        {
            this.CustomKingType = customKingType;
        }
    }
}
