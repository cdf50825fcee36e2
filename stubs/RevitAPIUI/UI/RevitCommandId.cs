// Stand-in for Autodesk.Revit.UI.RevitCommandId (Revit API): the id of a host command.
namespace Autodesk.Revit.UI
{
    public class RevitCommandId
    {
        private RevitCommandId(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) =>
            new RevitCommandId((int)postableCommand, "ID_" + postableCommand);
    }
}
