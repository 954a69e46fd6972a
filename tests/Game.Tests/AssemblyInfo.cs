using Xunit;

// The engine stand-in is one scene per process: tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]
