/*
 * Pairs an input assembly instance with a chosen main instance and the list of instances of its
 * type. The first constructor fetches all same-type instances, picks the main one with the given
 * selector or GetMainAssemblie, and uses the input if the selector returns null. The second
 * constructor takes the list as given and uses the input as main.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using AssemblyInstance = Autodesk.Revit.DB.AssemblyInstance;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    public class MainAssemblyAndCopies : MainAssemblyBase
    {
        private readonly AssemblyInstance _inputAssemblie;

        /// <summary>
        /// A null selector falls back to the virtual GetMainAssemblie, so a subclass override runs
        /// here, before the subclass constructor body.
        /// </summary>
        public MainAssemblyAndCopies(AssemblyInstance inputAssembly, Func<List<AssemblyInstance>, AssemblyInstance> getMainAssemblie)

        {
            if (getMainAssemblie == null)
            {
                getMainAssemblie = GetMainAssemblie;
            }
            _inputAssemblie = inputAssembly;
            var allAssembliesOfSameType = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(_inputAssemblie);
            var mainAssemblie = getMainAssemblie.Invoke(allAssembliesOfSameType);
            // This fallback leaves MainAssemblie null only when inputAssembly is null.
            if (mainAssemblie == null)
            {
                mainAssemblie = inputAssembly;
            }
            Init(mainAssemblie, allAssembliesOfSameType);
        }

        public MainAssemblyAndCopies(AssemblyInstance inputAssembly, List<AssemblyInstance> assembliesOfSameType)
        {
            _inputAssemblie = inputAssembly;
            Init(inputAssembly, assembliesOfSameType);
        }

        public virtual AssemblyInstance GetMainAssemblie(List<AssemblyInstance> assembliesOfSameType)
        {
            return FramingAssemblyManagerUtils.GetMainAssemblie(assembliesOfSameType);
        }

        /// <summary>
        /// After either constructor this is false only for a null input, unless MainAssemblie is
        /// later set to null.
        /// </summary>
        public bool IsValid()
        {

            return MainAssemblie != null;

        }
    }
}
