using Xunit;

// The tests share the process's environment, the registry, Lang and the Windows stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
