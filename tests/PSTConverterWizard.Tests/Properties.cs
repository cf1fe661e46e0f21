using Xunit;

// The tests share one display and the dialogs it shows, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
