using Xunit;

// The engine keeps its stage, managers and loggers in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
