// The engine stand-in keeps one world per process (objects, frame loop, PlayerPrefs), so the tests
// run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
