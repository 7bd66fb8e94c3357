// The engine stand-in keeps one static scene: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
