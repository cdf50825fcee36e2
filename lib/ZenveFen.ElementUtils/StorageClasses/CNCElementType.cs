/*
 * Fifteen element kinds. None is zero and so is the value of an unset field; the others count up
 * in order.
 */
namespace ZenveFen.ElementUtils.StorageClasses
{
    public enum CNCElementType
    {
        None,
        Element,
        Plate,
        Stud,
        Detail,
        CLTPanel,
        Log,
        Generic,
        NotDefined,
        CalculatedMapped,
        CalculatedStud,
        CalculatedPlate,
        GEOMETRY,
        TRUSS,
        No
    }
}
