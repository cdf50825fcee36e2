using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Copies parameter values from one element to another: those named by the columns of a
    /// table of elements (each row holding its element in "ElementObject"), or those of a group.
    /// A value goes only to a parameter of the same name on the target.
    /// </summary>
    public class ParameterChanger
    {
        private const string ElementColumn = "ElementObject";
        private readonly DataTable _table;

        public ParameterChanger(DataTable table)
        {
            _table = table;
        }

        /// <summary>
        /// The parameter names that the table's columns give.
        /// </summary>
        public List<string> GetParametersNames()
        {
            return _table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => n != ElementColumn).ToList();
        }

        /// <summary>
        /// Copies the named parameters. With addNew false, a target parameter that holds a value
        /// already keeps it.
        /// </summary>
        public void Change(Element source, Element target, bool addNew)
        {
            foreach (string name in GetParametersNames())
            {
                Copy(source.LookupParameter(name), target, addNew);
            }
        }

        /// <summary>
        /// Copies the parameters of the group, except the names given. With addNew false, a target
        /// parameter that holds a value already keeps it.
        /// </summary>
        public void Change(Element source, Element target, BuiltInParameterGroup group, bool addNew, List<string> exceptParametersNames = null)
        {
            foreach (Parameter parameter in source.Parameters.Cast<Parameter>().ToList())
            {
                if (parameter.Definition.ParameterGroup != group) continue;
                if (exceptParametersNames != null && exceptParametersNames.Contains(parameter.Definition.Name)) continue;
                Copy(parameter, target, addNew);
            }
        }

        /// <summary>
        /// Copies the parameters of the group from the source's type.
        /// </summary>
        public void Change_(Element source, Element target, BuiltInParameterGroup group)
        {
            Element type = source.Document.GetElement(source.GetTypeId());
            if (type != null) Change(type, target, group, true);
        }

        private static void Copy(Parameter from, Element target, bool addNew)
        {
            if (from == null || !from.HasValue) return;
            Parameter to = target.LookupParameter(from.Definition.Name);
            if (to == null || to.IsReadOnly || (!addNew && to.HasValue)) return;
            to.SetParameterValue(from.GetParameterValue());
        }
    }
}
