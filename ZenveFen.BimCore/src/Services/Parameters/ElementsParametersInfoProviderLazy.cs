/*
 * Turns a set of BIM elements into a lazy stream of ParamInfo objects, one per parameter found,
 * each tagged with where it came from. For each element it walks calculated infos, then instance,
 * type and family parameters and, when enabled, host instance and host type parameters. Each stage
 * gets its parameter list from an injected IElementParametersProvider and converts it through the
 * shared IParamInfoProvider. ParamInfoProviderArgs carries each parameter with its ParameterSource
 * into that conversion. Nothing is deduplicated, so a parameter shared by several elements appears
 * once per element.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.BimCore.Enums;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.BimCore.Models.BimElement;

namespace ZenveFen.BimCore.Services.Parameters
{
    public class ElementsParametersInfoProviderLazy : IIBimElementsParamInfosProvider
    {
        private IParamInfoProvider _paramInfoProvider;
        /// <summary>
        /// The instance and type providers are each reused for the host and the host's type, so
        /// swapping one also changes the HostInstance or HostType output.
        /// </summary>
        private IElementParametersProvider _instanceParametersProvider;
        private IElementParametersProvider _typeParametersProvider;
        private IElementParametersProvider _familyParametersProvider;
        private IPredefinedParametersProvider _hostParametersProvider;
        private IValueProvider<Element, IEnumerable<ParamInfo>> _instanceCalculatedParametersProvider;

        /// <summary>
        /// When false, the host lookup and both host stages are skipped entirely.
        /// </summary>
        private bool _addHostParameters;
        public ElementsParametersInfoProviderLazy(
            IParamInfoProvider paramInfoProvider,
            IElementParametersProvider instanceParametersProvider,
            IElementParametersProvider typeParametersProvider,
            IElementParametersProvider familyParametersProvider,
            bool addHostParameters)
        {
            _paramInfoProvider = paramInfoProvider;
            _instanceParametersProvider = instanceParametersProvider;
            _typeParametersProvider = typeParametersProvider;
            _familyParametersProvider = familyParametersProvider;
            // Not injected: calculated infos always come from
            // ElementInstanceCalculatedParametersProvider, which returns an empty sequence.
            _instanceCalculatedParametersProvider = new ElementInstanceCalculatedParametersProvider();
            _addHostParameters = addHostParameters;
        }
        /// <summary>
        /// Being an iterator, Provide does no work until enumerated, and each new enumeration
        /// queries the Revit elements again; a null collection yields nothing, and null elements or
        /// elements with a null E are skipped.
        /// </summary>
        public IEnumerable<ParamInfo> Provide(IEnumerable<IBimElement> elements)
        {
            if (elements != null)
            {
                foreach (var bimElement in elements)
                {
                    if (bimElement?.E != null)
                    {
                        var calculatedParamInfos = _instanceCalculatedParametersProvider.Provide(bimElement.E);
                        if (calculatedParamInfos != null)
                        {
                            // Calculated infos pass through only if at least one is non-null, and
                            // then all of them are yielded, nulls included; the sequence is
                            // enumerated twice.
                            if (calculatedParamInfos.Any(x => x != null))
                            {
                                foreach (var p in calculatedParamInfos)
                                {
                                    yield return p;
                                }
                            }
                        }
             
                        // instance
                        foreach (Parameter par in _instanceParametersProvider.Provide(bimElement.E))
                        {
                            yield return _paramInfoProvider.Provide(new ParamInfoProviderArgs(par, ParameterSource.Instance));
                        }
                        // The type is resolved through the element's own document; if the lookup
                        // gives null, the type stage is skipped.
                        Element elementType = bimElement?.E?.Document.GetElement(bimElement?.E?.GetTypeId());
                        if (elementType != null)
                        {
                            // type
                            foreach (Parameter par in _typeParametersProvider.Provide(elementType))
                            {
                                yield return _paramInfoProvider.Provide(new ParamInfoProviderArgs(par, ParameterSource.Type));
                            }
                        }
                        // Family parameters come only from family instances whose symbol, family
                        // and family parameter collection are all present.
                        if (bimElement?.E is FamilyInstance)
                        {
                            if ((bimElement?.E as FamilyInstance).Symbol?.Family?.Parameters != null)
                            {
                                var fam = (bimElement.E as FamilyInstance).Symbol.Family;
                                // family
                                foreach (Parameter par in _familyParametersProvider.Provide(fam))
                                {
                                    yield return _paramInfoProvider.Provide(new ParamInfoProviderArgs(par, ParameterSource.Family));
                                }
                            }
                        }
                        if (_addHostParameters)
                        {
                            // HostUtils decides what a host is; a null result skips both host
                            // stages.
                            var host = HostUtils.GetHost(bimElement.E);
                            if (host != null)
                            {
                                // instance
                                foreach (Parameter par in _instanceParametersProvider.Provide(host))
                                {
                                    yield return _paramInfoProvider.Provide(new ParamInfoProviderArgs(par, ParameterSource.HostInstance));
                                }
                                Element hostType = host.Document.GetElement(host.GetTypeId());
                                if (hostType != null)
                                { 
                                    // type
                                    foreach (Parameter par in _typeParametersProvider.Provide(hostType))
                                    {
                                        yield return _paramInfoProvider.Provide(new ParamInfoProviderArgs(par, ParameterSource.HostType));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Immutable pair of a parameter and its source tag, handed to IParamInfoProvider so one
    /// converter can label results per stage.
    /// </summary>
    public class ParamInfoProviderArgs
    {
        public Parameter P { get; private set; }
        public ParameterSource Source { get; private set; }
        public ParamInfoProviderArgs(Parameter p, ParameterSource source)
        {
            P = p;
            Source = source;
        }
    }
}
