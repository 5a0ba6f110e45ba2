using Xunit;

// The stand-in engine's scene and clock are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
