/*
 * Holds a main assembly instance and the list of instances of its type. Every constructor except
 * the parameterless one goes through Init, which subclasses call too, and the properties allow
 * both values to be read or replaced.
 */
using System.Collections.Generic;
using AssemblyInstance = Autodesk.Revit.DB.AssemblyInstance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    public class MainAssemblyBase
    {
        private AssemblyInstance _mainAssemblie;
        protected List<AssemblyInstance> _allAssembliesOfMainType;

        public MainAssemblyBase()
        {   
        }
        /// <summary>
        /// Builds the list from the main instance through FramingAssemblyManagerUtils.
        /// </summary>
        public MainAssemblyBase(AssemblyInstance mainAssembly)
        {
            Init(mainAssembly, FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(mainAssembly));
        }

        public MainAssemblyBase(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType)
        {
            Init(mainAssemblie, allAssembliesOfSameType);
        }

        public Autodesk.Revit.DB.AssemblyInstance MainAssemblie { get { return _mainAssemblie; } set { _mainAssemblie = value; } }
        public List<AssemblyInstance> AllAssembliesOfMainType { get { return _allAssembliesOfMainType; } set { _allAssembliesOfMainType = value; } }

        /// <summary>
        /// Stores both references as given, without copying or null checks, so a caller's later
        /// changes to the list show through AllAssembliesOfMainType.
        /// </summary>
        protected void Init(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType)
        {
            _mainAssemblie = mainAssemblie;
            _allAssembliesOfMainType = allAssembliesOfSameType;
               
        }

    }
}
