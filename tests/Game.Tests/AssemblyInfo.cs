using Xunit;

// The engine stand-in's state is static, as Unity's is: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
