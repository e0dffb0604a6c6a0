using Xunit;

// The engine stand-in is one static scene: tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
