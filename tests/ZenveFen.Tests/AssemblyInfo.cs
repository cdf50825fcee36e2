using Xunit;

// The tests share app-domain settings and stand-in documents, and Mono's test host is not steady
// with many of them running at once: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
