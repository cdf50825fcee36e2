/*
 * Keeps three static string fields naming the CNC type, CNC nailing and build-in-place parameters.
 */
using System;

namespace ZenveFen.CncUtils
{
    public static class CNC_Constanst
    {
        public static string Parameter_CNC_Type = "CNC Type";
        public static string Parameter_CNC_Nailing = "CNC Nailing";
        public static string Parameter_Build_in_Place = "Build in Place";
    }
}
