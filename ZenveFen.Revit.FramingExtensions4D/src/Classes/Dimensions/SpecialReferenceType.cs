/*
 * Nine reference positions in three triples: left/center/right, front/center/back and
 * bottom/center/top.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
   public enum SpecialReferenceType
   {
       Left,
       CenterLR,
       Right,
       Front,
       CenterFB,
       Back,
       Bottom,
       CenterElevation,
       Top,
   }
}
