using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing
{
    /// <summary>
    /// Works out the cuts found on an element before (its InitialCutouts) through a chain of cut
    /// parsers: each cut goes to the parsers in turn, and the first that makes it out gives its
    /// cuts; a cut that no parser makes out gives none.
    /// </summary>
    public abstract class ChainedCutsParser : IChainedCutsParser
    {
        private readonly List<ICutParser> _parsers;

        protected ChainedCutsParser(List<ICutParser> parsers)
        {
            _parsers = parsers;
        }

        public List<ICut> AnalyzeElementForCuts(IParsedElement element)
        {
            return AnalyzeCuts(element, (element as IParsedBeam)?.InitialCutouts);
        }

        /// <summary>The cuts that the parsers work out of the possible cuts found on the element, the first parser that gives any for each.</summary>
        public List<ICut> AnalyzeCuts(IParsedElement element, List<CutInfo> cutInfos)
        {
            var cuts = new List<ICut>();
            foreach (CutInfo cutInfo in cutInfos ?? new List<CutInfo>())
            {
                List<ICut> parsed = _parsers.Select(p => p.Calculate(element, cutInfo)).FirstOrDefault(c => c?.Count > 0);
                if (parsed != null)
                {
                    cuts.AddRange(parsed);
                }
            }
            return cuts;
        }
    }
}
