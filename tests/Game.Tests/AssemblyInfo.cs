// The engine stand-in, PlayerPrefs and the game's statics are global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
