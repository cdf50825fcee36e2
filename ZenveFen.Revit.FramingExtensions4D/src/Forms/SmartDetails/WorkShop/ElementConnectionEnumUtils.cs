/*
 * Decides which EndConnections values a rule may use, depending on its ShowLaterVersion setting.
 * When the setting is on, eight listed values pass; when it is off, only Free and TB pass. Any
 * other value returns false.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ElementConnectionEnumUtils
    {
        public static bool IsConnectionAllowed(EndConnections endConnectionEnum, SDRule rule)
        {
            if (rule.DetailSettings.ShowLaterVersion)
            {
                switch (endConnectionEnum)
                {
                    case EndConnections.Free:
                    case EndConnections.T:
                    case EndConnections.TB:
                    case EndConnections.V:
                    case EndConnections.LI:
                    case EndConnections.LBI:
                    case EndConnections.LO:
                    case EndConnections.LBO:
                        return true;
                }
            }
            else if (endConnectionEnum == EndConnections.Free || endConnectionEnum == EndConnections.TB)
                return true;

            return false;
        }
    }
}
