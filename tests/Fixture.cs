using Xunit;

// The engine stand-in keeps its state in statics: every test boots the host anew, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
