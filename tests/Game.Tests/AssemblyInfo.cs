using Xunit;

// The Unity stand-in is one static engine, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
