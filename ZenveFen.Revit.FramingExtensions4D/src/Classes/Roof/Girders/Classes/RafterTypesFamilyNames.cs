/*
 * Holds family names for each framing member kind, from common, roof, hip, valley, ridge, girder,
 * collar and batten beams to sleepers, trimmers, dormer frame parts and a sort tag; the class has
 * no logic, so any name left unassigned stays null.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;

public class RafterTypesFamilyNames
{
    public string FAMILY_COMMON_BEAM { get; set; }
    public string FAMILY_ROOF_BEAM { get; set; }
    public string FAMILY_COMMON_RAFTER { get; set; }
    public string FAMILY_HIP_BEAM { get; set; }
    public string FAMILY_VALLEY_BEAM { get; set; }
    public string FAMILY_RIDGE_BEAM { get; set; }
    public string FAMILY_GIRDER_BEAM { get; set; }
    public string FAMILY_COLLAR_BEAM { get; set; }
    public string FAMILY_COLLAR_DOUBLE_BEAM { get; set; }
    public string FAMILY_BATTEN_BEAM { get; set; }
    public string FAMILY_FRAMING_SORT_TAG { get; set; }
    public string FAMILY_SLEEPER { get; set; }
    public string FAMILY_TRIMMER { get; set; }
    public string FAMILY_DORMER_FRAME_FRONT_DOUBLE { get; set; }
    public string FAMILY_DORMER_FRAME_SIDE_MONO { get; set; }
    public string FAMILY_DORMER_FRAME_SIDE_DOUBLE { get; set; }
}
