using Xunit;

// The XPO stand-in keeps one in-memory store for the whole process, as the database would be
// shared: the tests run one at a time so that none sees another's half-done work.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
